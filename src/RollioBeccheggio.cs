/*
 * Rocks the object about its x and z axes in two independent cycles while keeping its y rotation.
 * Each cycle eases the angle up over its first half and back down over its second, then draws a
 * new length and peak from the base values plus or minus their variations. It also flips the sign,
 * so successive swings alternate sides.
 */
using UnityEngine;

public class RollioBeccheggio : MonoBehaviour {

	//variables
	public float RollTime = 10;
	public float RollTimeVariation = 0;
	public float RollAngle = 10;
	public float RollAngleVariation = 0;
	public float BeccTime = 7;
	public float BeccTimeVariation = 2;
	public float BeccAngle = 3;
	public float BeccAngleVariation = 1;


	private float elapsedRollTime;
	private float currentRollTime = 10;
	private float currentRollAngle = 10;
	private float zAngle;
	private float zAngleMult = 1;


	private float currentBeccTime;
	private float currentBeccAngle;
	private float elapsedBeccTime;
	private float xAngle;
	private float xAngleMult = 1;

	// Use this for initialization
	void Start () {
		elapsedRollTime = 0.0f;

		// With a variation of 0, Range(-0, 0) returns 0, so the base values are used as they
		// stand.
		currentRollTime = RollTime + UnityEngine.Random.Range(-RollTimeVariation, RollTimeVariation);
		currentRollAngle = RollAngle + UnityEngine.Random.Range(-RollAngleVariation, RollAngleVariation);

		currentBeccTime = 0.0f;

		currentBeccTime = BeccTime + UnityEngine.Random.Range(-BeccTimeVariation, BeccTimeVariation);
		currentBeccAngle = BeccAngle + UnityEngine.Random.Range(-BeccAngleVariation, BeccAngleVariation);
	}
	
	void FixedUpdate () {

		elapsedRollTime = elapsedRollTime + Time.deltaTime;
		elapsedBeccTime = elapsedBeccTime + Time.deltaTime;

		// Example: length 10 and angle 10: at 2.5 s the ratio is 0.5; at 7.5 s it is (10 - 7.5) /
		// 5 = 0.5 again, so the second half mirrors the first.
		if(elapsedRollTime < currentRollTime / 2.0f){
			zAngle = Easing.EaseOut(elapsedRollTime / (currentRollTime / 2.0f), EasingType.Sine) * currentRollAngle;

		} else if (elapsedRollTime < currentRollTime){

			zAngle = Easing.EaseOut(
				(currentRollTime - elapsedRollTime) / (currentRollTime / 2.0f),
				EasingType.Sine) * currentRollAngle;

		} else {
			// The step that ends a cycle leaves zAngle unchanged; the next cycle starts from 0
			// with the opposite sign.
			elapsedRollTime = 0.0f;
			currentRollTime = RollTime + UnityEngine.Random.Range(-RollTimeVariation, RollTimeVariation);
			currentRollAngle = RollAngle + UnityEngine.Random.Range(-RollAngleVariation, RollAngleVariation);
			zAngleMult = zAngleMult * (-1);
		}


		if(elapsedBeccTime < currentBeccTime / 2.0f){
			xAngle = Easing.EaseOut(elapsedBeccTime / (currentBeccTime / 2.0f), EasingType.Sine) * currentBeccAngle;

		} else if (elapsedBeccTime < currentBeccTime){
			
			xAngle = Easing.EaseOut(
				(currentBeccTime - elapsedBeccTime) / (currentBeccTime / 2.0f),
				EasingType.Sine) * currentBeccAngle;
			
		} else {
			elapsedBeccTime = 0.0f;
			currentBeccTime = BeccTime + UnityEngine.Random.Range(-BeccTimeVariation, BeccTimeVariation);
			currentBeccAngle = BeccAngle + UnityEngine.Random.Range(-BeccAngleVariation, BeccAngleVariation);

			xAngleMult = xAngleMult * (-1);
		}

		// The y angle is read back from the transform, so turning applied about y elsewhere is
		// kept.
		transform.eulerAngles = new Vector3(xAngle * xAngleMult, 
		                                    transform.eulerAngles.y, 
		                                    zAngle * zAngleMult);



	}
}

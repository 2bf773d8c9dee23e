/*
 * Each physics step, turns the active aircraft's world x/z speed into a scrolling offset for the
 * "_WaveOffset" vector of the renderer's shared material; replay mode leaves the offset frozen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CyvavanCloudsMove : MonoBehaviour {

	private Material mat;
	private float waveScale;
		
	private Vector3 lastPosition = Vector3.zero;

	private Vector4 offset4;

	// Use this for initialization
	void Start () {
		
		mat =   gameObject.GetComponent<Renderer>().sharedMaterial;
	
      // this might have to change for particle systems, which can't use sharedMaterial from a renderer.
	}

	void FixedUpdate ()
	{
		if (Master.Replay)
			return;

		// Speed comes from the position change since the previous step; lastPosition starts at
		// zero, so the first step sees a jump from the origin.
		Vector3 Velocity = (Level.ActiveLevel.ActiveAircraft.transform.position - lastPosition)/Time.deltaTime;
		lastPosition = Level.ActiveLevel.ActiveAircraft.transform.position;

		float VelocityZ = 100;
		VelocityZ = Vector3.Project(Velocity, Vector3.back).magnitude;
		float VelocityX = 0;
		VelocityX = Vector3.Project(Velocity,Vector3.right).magnitude;
		
		Vector3 crossZ = Vector3.Cross(Velocity, Vector3.back);
		Vector3 crossX = Vector3.Cross(Velocity, Vector3.right);

		// The y parts of these cross products equal Velocity.z and Velocity.x, so the flips turn
		// the projected magnitudes into signed world z and x speeds.
		if (crossX.y < 0) { VelocityZ = -VelocityZ; }
		if (crossZ.y < 0) { VelocityX = -VelocityX; }


		float ScrollSpeed = Time.deltaTime/5000f;


		// Example: 200 units/s over a 0.02 s step adds 200*0.02/5000 = 0.0008; Repeat then keeps
		// every component in [0,1).
		offset4 = offset4 + new Vector4(VelocityX , VelocityZ, VelocityX , VelocityZ) * ScrollSpeed;

		Vector4 wrappedOffset4 = new Vector4(Mathf.Repeat(offset4.x, 1), Mathf.Repeat(offset4.y, 1), Mathf.Repeat(offset4.z, 1), Mathf.Repeat(offset4.w, 1));

		mat.SetVector ("_WaveOffset", wrappedOffset4);
	}
}

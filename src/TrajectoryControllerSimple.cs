/*
 * Moves a Rigidbody around a closed loop of waypoints, which are the child transforms of
 * Trajectory. Start runs once to place the object, face the following waypoint and set its
 * velocity. FixedUpdate runs only while the game is playing and not paused: it turns the yaw
 * slowly toward NextTarget and eases speed toward TargetSpeed. NextTarget is never advanced here;
 * the trigger scripts below assign it.
 */
using UnityEngine;

public class TrajectoryControllerSimple : MonoBehaviour
{
	public float TargetSpeed = 15.0f;
	public float SpeedFactor = 0.1f;

	public Transform	Trajectory;
	public int			StartFromPoint=0;
	public bool			RandomStart = true;
	[HideInInspector]
	public Transform	NextTarget;

	
	protected float currentSpeed    ;
	
	/// <summary>
	/// Set at the end of Start so that any later call to the public, virtual Start skips the
	/// placement.
	/// </summary>
	protected bool setted=false;
	
	public virtual void Start()
	{
		if(!setted)
		{
			currentSpeed = TargetSpeed;
			int firstTarget = 0;
			int Count = Trajectory.transform.childCount;
			if(RandomStart)
			{ 
				// Integer Random.Range excludes its upper bound, so with 5 waypoints the start is
				// 0 to 4.
				firstTarget = Random.Range(0,Count);
			}
			else
				firstTarget = StartFromPoint;
			
			int nextTarget = firstTarget + 1;
			// Wraps so the last waypoint pairs with the first; with 5 children, a start of 4 gives
			// a next target of 0.
			if(nextTarget == Count)
				nextTarget =0;
			
			Vector3 point1	= Trajectory.transform.GetChild(firstTarget).position;
			Vector3 point2	= Trajectory.transform.GetChild(nextTarget).position;
			if(RandomStart)
				transform.position = (point1+point2)/2;
			else
				transform.position = point1;
			transform.LookAt(point2);
			NextTarget = Trajectory.transform.GetChild(nextTarget);
			GetComponent<Rigidbody>().velocity = transform.forward * currentSpeed;
			setted = true;
		}
	}
	
	protected virtual void	FixedUpdate ()
	{
		if(Master.GameState == eGameState.PLAYING && !Master.Paused )
		{
		Vector3 toTarget = NextTarget.position - transform.position;
		
		Quaternion lookRot	= Quaternion.LookRotation(toTarget);
		if(Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y,lookRot.eulerAngles.y))>1)
		{
			// Turns only a small fraction of the gap per step; with a 0.02 s step the fraction is
			// 0.001.
			lookRot	=	Quaternion.Slerp(transform.rotation,lookRot, Time.deltaTime/20 );
			// Keeps only the yaw, so pitch and roll are zeroed.
			transform.eulerAngles = new Vector3(0,lookRot.eulerAngles.y,0);
		}
		
		// With a 0.02 s step and SpeedFactor 0.1, speed closes 0.2% of the gap each step.
		currentSpeed = Mathf.Lerp(currentSpeed,TargetSpeed,Time.deltaTime * SpeedFactor);
		
		GetComponent<Rigidbody>().velocity = transform.forward * currentSpeed;
		}
	}
}

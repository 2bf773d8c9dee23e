/*
 * Aircraft variant of the trajectory trigger that updates a TrajectoryControllerAircraft on the
 * entering object's parent instead.
 */
using UnityEngine;

public class TrajectoryTriggerAircraft2 : TrajectoryTrigger
{
	public bool		SimplifyFollow = false;
	public float 	RotationSpeed = 1f;
	public float 	SpeedFactor = 5f;
	public float 	TargetDistance =200;
	
	
	/// <summary>
	/// The base method is not called, so no TrajectoryControllerSimple is looked up.
	/// </summary>
	protected override void OnTriggerEnter(Collider other)
	{
		if(other.name == TriggerColliderName)
		{
			TrajectoryControllerAircraft traj=other.transform.parent.GetComponent<TrajectoryControllerAircraft>();
			traj.NextTarget = NextTarget;
			if(OverridesSpeed)
				traj.TargetSpeed = TargetSpeed;
			
			// These four follow settings are copied on every entry, whereas TargetSpeed changes
			// only when OverridesSpeed is set.
			traj.SimplifyFollow = SimplifyFollow;
			traj.RotationSpeed = RotationSpeed;
			traj.SpeedFactor = SpeedFactor;
			traj.TargetDistance = TargetDistance;
			if(!string.IsNullOrEmpty(Message))
			{
				Level.ActiveLevel.SendMessage(Message,SendMessageOptions.DontRequireReceiver);
				other.transform.parent.SendMessage(Message,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

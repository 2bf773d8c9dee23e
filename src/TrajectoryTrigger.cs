/*
 * Trigger volume that redirects an object's TrajectoryControllerSimple to a new waypoint, can
 * change its target speed, and can send a message to the active level and to that object.
 */
using UnityEngine;

public class TrajectoryTrigger : MonoBehaviour
{
	public Transform NextTarget;

	public bool OverridesSpeed = false;
	public float TargetSpeed = 15.0f;

	public string Message = string.Empty;

	public string TriggerColliderName = string.Empty;
	
	protected virtual void OnTriggerEnter(Collider other)
	{
		// Only a collider with this exact name reacts, and its parent must carry the controller.
		if(other.name == TriggerColliderName)
		{
			other.transform.parent.GetComponent<TrajectoryControllerSimple>().NextTarget = NextTarget;
			if(OverridesSpeed)
				other.transform.parent.GetComponent<TrajectoryControllerSimple>().TargetSpeed = TargetSpeed;
			if(!string.IsNullOrEmpty(Message))
			{
				// DontRequireReceiver lets the message go unhandled without an error.
				Level.ActiveLevel.SendMessage(Message,SendMessageOptions.DontRequireReceiver);
				other.transform.parent.SendMessage(Message,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

using System;
using UnityEngine;

// A frame to fly through: raises RectHit when the aircraft enters its trigger.
public class FlyingRect : MonoBehaviour
{
	public event EventHandler RectHit;

	void OnTriggerEnter(Collider other)
	{
		if (RectHit != null && Level.ActiveLevel != null && Level.ActiveLevel.ActiveAircraft != null && other.transform.IsChildOf(Level.ActiveLevel.ActiveAircraft.transform))
			RectHit(this, EventArgs.Empty);
	}
}

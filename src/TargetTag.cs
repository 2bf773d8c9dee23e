/*
 * Keeps a static list of active tags with at most one entry per Name.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetTag : MonoBehaviour
{
	public bool IsWaypoint = false;
	public bool IsMainTarget = false;
	public bool IsAirTarget = false;
	public static List<TargetTag> AllTargetTags = new List<TargetTag>();
	public string Name = string.Empty;
	public float Distance = 10000f;
	public float OnDistance = 1500f;

	public void SetIsWaypoint()
	{
		IsWaypoint = true;
	}
	private void OnEnable()
	{
		// Drops any tag sharing this Name, so the latest enabled tag replaces it; unnamed tags
		// replace each other.
		AllTargetTags.RemoveAll(a=>a.Name.Equals(Name));
		AllTargetTags.Add (this);
	}
	private void OnDestroy()
	{
		if (AllTargetTags.Contains (this))
			AllTargetTags.Remove (this);
	}
}

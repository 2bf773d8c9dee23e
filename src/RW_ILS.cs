using System.Collections.Generic;
using UnityEngine;

// One landing direction of a runway: its transform is the touch-down point facing along the approach.
public class RW_ILS : MonoBehaviour
{
	static List<RW_ILS> all = new List<RW_ILS>();
	public static IEnumerable<RW_ILS> AllILSs { get { return all; } }

	public string ILS_ID = string.Empty;
	public string runwayIdent = string.Empty;
	public int runwayIndex;
	public int runwayOrder;

	void OnEnable()
	{
		if (!all.Contains(this))
			all.Add(this);
	}

	void OnDisable()
	{
		all.Remove(this);
	}
}

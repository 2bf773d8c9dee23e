using System.Linq;
using UnityEngine;

// Design events of the game; with no analytics service they only go to the log.
public static class RAnalytics
{
	public static void DesignEvents(string part1, string part2, string part3 = null, string part4 = null, string part5 = null)
	{
		Debug.Log("RAnalytics " + string.Join(":", new[] { part1, part2, part3, part4, part5 }.Where(part => part != null)));
	}
}

using System.Linq;
using UnityEngine;

// Design events of the game; with no analytics service they only go to the log.
public static class RAnalytics
{
	public static void DesignEvents(string a, string b, string c = null, string d = null, string e = null)
	{
		Debug.Log("RAnalytics " + string.Join(":", new[] { a, b, c, d, e }.Where(s => s != null)));
	}
}

/*
 * Global static tunables: tree pool size and an off distance.
 */
using UnityEngine;

public class RTreeManagerSettings
{
	public RTreeManagerSettings()
	{
	}

	public static int TreesPoolSize = 250;

	public static float OffDistance = 4000f;
}

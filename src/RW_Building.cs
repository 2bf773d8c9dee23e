/*
 * Building placement read from a semicolon line holding a resource name, latitude and longitude in
 * that order; each parsed building is written to the Unity log.
 */
using System;

public class RW_Building : RW_Coordinate
{
	public string ResourceName;

	public static RW_Building Parse(string Value)
	{
		RW_Building building = new RW_Building();
		string[] cols = Value.Split(new char[] { ';' });

		building.ResourceName = cols[0];

		building.Latitude = float.Parse(cols[1], Master.SysCulture);
		building.Longitude = float.Parse(cols[2], Master.SysCulture);

		UnityEngine.Debug.Log(building);

		return building;
	}

	public override string ToString()
	{
		return string.Format("[RW_Building] {0} {1} {2}", ResourceName, Latitude, Longitude);
	}

}

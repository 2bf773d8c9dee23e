using System;

/// <summary>
/// Building row: resource name, latitude and longitude, separated by ';'.
/// </summary>
public class RW_Building : RW_Coordinate
{
	public string ResourceName;

	public static RW_Building Parse(string Value)
	{
		RW_Building val = new RW_Building();
		string[] cols = Value.Split(new char[] { ';' });

		val.ResourceName = cols[0];

		// Parsed with Master.SysCulture so a decimal separator in the data is not read according
		// to the user's locale.
		val.Latitude = float.Parse(cols[1], Master.SysCulture);
		val.Longitude = float.Parse(cols[2], Master.SysCulture);

		UnityEngine.Debug.Log(val);

		return val;
	}

	public override string ToString()
	{
		return string.Format("[RW_Building] {0} {1} {2}", ResourceName, Latitude, Longitude);
	}

}

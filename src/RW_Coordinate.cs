/*
 * Stores a geographic position as serializable float longitude and latitude, and converts it to
 * and from integer grid cells, display strings, great-circle distance, initial heading and a
 * lat/long bounding rectangle. Vector2 views of a position always put longitude in x and latitude
 * in y, while both string forms print latitude first.
 */
using System;
using UnityEngine;
using UnityEngine.Profiling;

[Serializable]
public class RW_Coordinate
{
	public float Latitude;
	public float Longitude;
	public RW_Coordinate()
	{
	}
	/// <summary>
	/// Takes x as longitude and y as latitude, through the Coordinate setter.
	/// </summary>
	public RW_Coordinate (Vector2 coordinate)
	{
		Coordinate = coordinate;
	}
	public RW_Coordinate (float _Longitude, float _Latitude)
	{
		Longitude = _Longitude;
		Latitude = _Latitude;
	}
	/// <summary>
	/// Inverse of QuadroX and QuadroY, giving the cell's lower corner; for example quadroY 21 gives
	/// pixelY 5376, tanh(0) is 0, so latitude is 0, and quadroX 32 gives longitude 0.
	/// </summary>
	public RW_Coordinate (int quadroX, int quadroY)
	{
		Longitude = quadroX * 5.625f - 180f;
		double pixelY = quadroY * 256;
		Latitude = Mathf.Asin ((float)(Math.Tanh((pixelY - 5376d) / 2607.594515054685))) * 180f / Mathf.PI;
	}
	public Vector2 Coordinate
	{
		get { return new Vector2 (Longitude, Latitude); }
		set {
			Longitude = value.x;
			Latitude = value.y;
		}
	}
	public override string ToString()
	{
		return string.Format ("{0:0.0000},{1:0.0000}", Latitude, Longitude);
	}

	public string ToDecimalGradeString()
	{
		return string.Format ("{0:0.0000}, {1:0.0000}", Latitude, Longitude);
	}

	public int QuadroX
	{
		get {
			return (int)((Longitude + 180f) / 5.625f);
		}
	}
	public int QuadroY
	{
		get {
			// Applies ln((1+sin)/cos) to latitude, which the int constructor undoes with
			// asin(tanh); the int cast truncates toward zero.
			return (int)((5376f + 2607.5945f * Mathf.Log ((1f + Mathf.Sin(Latitude * Mathf.Deg2Rad)) / Mathf.Cos(Latitude * Mathf.Deg2Rad))) / 256f);
		}
	}
	/// <summary>
	/// Falls back to 100000 when no world manager exists, so callers still get a large value.
	/// </summary>
	public float Distance
	{
		get {
			if (RW_WorldManager.instance == null)
				return 100000f;
			else
				return RW_Main.Distance (Latitude, Longitude, RW_WorldManager.instance.CurrentLatitude, RW_WorldManager.instance.CurrentLongitude);
		}
	}
	/// <summary>
	/// Haversine great-circle distance in kilometres, order-independent.
	/// </summary>
	public static float operator - (RW_Coordinate start, RW_Coordinate end)
	{
		float R = 6371f; // Radius of the earth in km
		float lat1 = start.Coordinate.y * Mathf.Deg2Rad;
		float lat2 = end.Coordinate.y * Mathf.Deg2Rad;
		float dLat = (end.Coordinate.y - start.Coordinate.y) * Mathf.Deg2Rad;
		float dLon = (end.Coordinate.x - start.Coordinate.x) * Mathf.Deg2Rad; 

		float a = Mathf.Sin(dLat/2f) * Mathf.Sin(dLat/2f) +
			Mathf.Cos(lat1) * Mathf.Cos(lat2) * 
				Mathf.Sin(dLon/2f) * Mathf.Sin(dLon/2f); 
		float c = 2f * Mathf.Atan2(Mathf.Sqrt(a), Mathf.Sqrt(1f-a)); 
		float d = R * c; // Distance in km
		return d;
	}
	/// <summary>
	/// Width and height are absolute differences, so the corners may be passed in either order.
	/// </summary>
	public static Rect GetArea (RW_Coordinate start, RW_Coordinate end)
	{
		float wX = Mathf.Abs (start.Longitude - end.Longitude);
		float wY = Mathf.Abs (start.Latitude - end.Latitude);
		return new Rect (Mathf.Min(start.Longitude, end.Longitude), Mathf.Min(start.Latitude, end.Latitude), wX, wY);
	}
	/// <summary>
	/// Initial bearing from one point toward the other, in degrees from -180 to 180, taking Atan2
	/// of east and north components.
	/// </summary>
	public static float TargetHeading(RW_Coordinate from, RW_Coordinate to)
	{
		float lat1 = from.Coordinate.y * Mathf.Deg2Rad;
		float lat2 = to.Coordinate.y * Mathf.Deg2Rad;
		float lon1 = from.Coordinate.x * Mathf.Deg2Rad;
		float lon2 = to.Coordinate.x * Mathf.Deg2Rad;

		float y = Mathf.Sin (lon2-lon1) * Mathf.Cos (lat2);
		float x = Mathf.Cos (lat1) * Mathf.Sin (lat2) - Mathf.Sin (lat1) * Mathf.Cos (lat2) * Mathf.Cos (lon2 - lon1);
		return Mathf.Atan2(y, x) * Mathf.Rad2Deg;
	}
	public static string FormatCoordinate(float Latitude, float Longitude)
	{
		string Lat = string.Empty;
		string Long = string.Empty;
		// Strict comparisons label exactly zero latitude as S and zero longitude as W; for example
		// -33.86, 151.2 gives "33.9S 151.2E".
		if (Latitude > 0f)
			Lat = string.Format (Master.SysCulture, "{0:0.0}N", Mathf.Abs (Latitude));
		else
			Lat = string.Format (Master.SysCulture, "{0:0.0}S", Mathf.Abs (Latitude));
		if (Longitude > 0f)
			Long = string.Format (Master.SysCulture, "{0:0.0}E", Mathf.Abs (Longitude));
		else
			Long = string.Format (Master.SysCulture, "{0:0.0}W", Mathf.Abs (Longitude));
		return string.Format ("{0} {1}", Lat, Long);
	}
}

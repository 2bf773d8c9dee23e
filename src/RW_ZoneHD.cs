// A latitude/longitude box with detailed terrain; leaving it needs a margin past the edge so the mode does not flicker.
public class RW_ZoneHD
{
	public float MinLatitude, MaxLatitude, MinLongitude, MaxLongitude;
	public float Margin = 0.05f;

	public bool CheckIn(float lat, float lon)
	{
		return lat >= MinLatitude && lat <= MaxLatitude && lon >= MinLongitude && lon <= MaxLongitude;
	}

	public bool CheckOut(float lat, float lon)
	{
		return lat < MinLatitude - Margin || lat > MaxLatitude + Margin || lon < MinLongitude - Margin || lon > MaxLongitude + Margin;
	}
}

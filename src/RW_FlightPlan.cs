using System;
using System.Collections.Generic;
using System.Linq;

// Ordered route points; serialized as RW_Waypoint rows, one a line.
public class RW_FlightPlan
{
	public List<RW_Waypoint> Points = new List<RW_Waypoint>();

	// Rows as RW_Waypoint.Parse reads them, in its culture.
	public string SerializeData()
	{
		return string.Concat(Points.Select(p => string.Format(Master.SysCulture, "{0};{1};{2};{3}\n", p.Latitude, p.Longitude, p.Type, p.Ident)));
	}

	// Airport rows are joined to the loaded airport of the same ident, which carries its weather.
	public void LoadData(string data)
	{
		Points = new List<RW_Waypoint>();
		if (string.IsNullOrEmpty(data))
			return;
		foreach (string row in data.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
		{
			RW_Waypoint wp = RW_Waypoint.Parse(row);
			if (wp != null)
				Points.Add(wp.isAirport ? RW_Main.getAirport(wp.Ident) ?? wp : wp);
		}
	}

	public RW_Weather GetOriginWeather() { return WeatherAt(Points.FirstOrDefault()); }
	public RW_Weather GetDestinationWeather() { return WeatherAt(Points.LastOrDefault()); }
	public string GetOriginMetar() { return RW_Main.GetMetar(Points.FirstOrDefault()); }
	public string GetDestinationMetar() { return RW_Main.GetMetar(Points.LastOrDefault()); }

	// Without a report for the point: clear sky there at the current UTC hour.
	static RW_Weather WeatherAt(RW_Waypoint wp)
	{
		RW_Airport ap = wp as RW_Airport;
		if (ap != null && ap.CurrentWeather != null)
			return ap.CurrentWeather;
		RW_Weather w = new RW_Weather(DateTime.UtcNow.Hour, RW_WeatherType.Clear, RW_CloudType.Few, 4000f, 0f, 0f);
		if (wp != null)
		{
			w.Latitude = wp.Latitude;
			w.Longitude = wp.Longitude;
		}
		return w;
	}
}

/*
 * Holds static world data. Init loads the airport rows from Resources once and then runs
 * LoadWeathers, which reads stored METAR lines from PlayerPrefs, attaches a parsed RW_Weather to
 * each known airport and keeps the raw line for GetMetar. Airports must be loaded before weather,
 * since lines for unknown idents are skipped. ParseMetar scans the tokens after the ident for
 * time, wind, cloud layers and weather codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// World data shared by every scene: airports, flight plans, HD zones and the METAR weather of the airports.
public static class RW_Main
{
	// Rows by RW_Data.DataColumns; lines starting with '#' are comments.
	public const string AirportsResource = "rworld/airports";

	public static List<RW_Airport> Airports = new List<RW_Airport>();
	public static List<RW_ZoneHD> ZoneHDs = new List<RW_ZoneHD>();
	public static RW_FlightPlan UserFlightPlan = new RW_FlightPlan();
	public static RW_FlightPlan FlightPlan = new RW_FlightPlan();

	/// <summary>
	/// Raw report per airport ident, rebuilt from scratch by every LoadWeathers call.
	/// </summary>
	static Dictionary<string, string> metars = new Dictionary<string, string>();

	// Safe to call again: the airports load once (retried while the data was missing).
	public static void Init()
	{
		// Already loaded: neither the airports nor the weather are read again.
		if (Airports.Count > 0)
			return;
		TextAsset data = Resources.Load<TextAsset>(AirportsResource);
		if (data == null)
		{
			Debug.LogWarning("RW_Main: no airport data at " + AirportsResource);
			return;
		}
		List<RW_Airport> list = new List<RW_Airport>();
		foreach (string row in data.text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
		{
			if (!row.StartsWith("#"))
				list.Add(RW_Airport.Parse(row));
		}
		// Parsing may start Master, which calls Init itself: keep whichever list came first.
		if (Airports.Count == 0)
			Airports.AddRange(list);
		LoadWeathers();
	}

	public static RW_Airport getAirport(string ident)
	{
		return Airports.FirstOrDefault(a => a.Ident == ident);
	}

	// Great-circle distance in km.
	public static float Distance(float lat1, float lon1, float lat2, float lon2)
	{
		// RW_Coordinate takes longitude first, so the arguments are swapped here, and subtracting
		// two coordinates gives the distance.
		return new RW_Coordinate(lon1, lat1) - new RW_Coordinate(lon2, lat2);
	}

	// "airportmetars" holds one METAR report a line ("[METAR] IDENT ddhhmmZ dddffKT ... FEW040 ...").
	public static void LoadWeathers()
	{
		metars = new Dictionary<string, string>();
		List<RW_Weather> weathers = new List<RW_Weather>();
		foreach (string line in PlayerPrefs.GetString("airportmetars", string.Empty).Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] t = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Skips an optional METAR or SPECI prefix so that t[i] is the ident; a line holding
			// only the prefix is ignored.
			int i = t.Length > 0 && (t[0] == "METAR" || t[0] == "SPECI") ? 1 : 0;
			if (t.Length <= i)
				continue;
			RW_Airport ap = getAirport(t[i]);
			if (ap == null)
				continue;
			// A later line for the same airport replaces the earlier report and weather.
			metars[ap.Ident] = line.Trim();
			ap.CurrentWeather = ParseMetar(t, i + 1, ap);
			weathers.Add(ap.CurrentWeather);
		}
		// The list reaches the world manager only if one exists at the time of loading.
		if (RW_WorldManager.instance != null)
			RW_WorldManager.instance.Weathers = weathers;
	}

	public static string GetMetar(RW_Waypoint wp)
	{
		string m;
		// "NIL" for a null waypoint or an ident with no report.
		return wp != null && metars.TryGetValue(wp.Ident, out m) ? m : "NIL";
	}

	static RW_Weather ParseMetar(string[] t, int start, RW_Airport ap)
	{
		DateTime now = DateTime.UtcNow;
		// Defaults: the current UTC hour, no wind, and cloudsBase -1 to mean that no layer was
		// seen yet.
		float hour = now.Hour + now.Minute / 60f, wind = 0f, windDir = 0f, cloudsBase = -1f;
		RW_WeatherType type = RW_WeatherType.Clear;
		RW_CloudType clouds = RW_CloudType.None;
		string[] layers = { "FEW", "SCT", "BKN", "OVC" };
		for (int i = start; i < t.Length; i++)
		{
			string s = t[i];
			int n;
			// Time token example: "121530Z" → "1530" → 15 + 30/60 = 15.5 hours; the day digits are
			// ignored.
			if (s.Length == 7 && s.EndsWith("Z") && int.TryParse(s.Substring(2, 4), out n))
				hour = n / 100 + n % 100 / 60f;
			else if (s.EndsWith("KT") && s.Length >= 7)
			{
				// Wind example: "27015G25KT" gives a direction of 270 and a speed of "15G25" cut
				// at G to 15 kt, × 0.514444 ≈ 7.72 m/s, so the gust is dropped. A direction that
				// does not parse, such as VRB, leaves 0.
				float.TryParse(s.Substring(0, 3), System.Globalization.NumberStyles.Float, Master.SysCulture, out windDir);
				string speed = s.Substring(3, s.Length - 5);
				int g = speed.IndexOf('G');
				if (float.TryParse(g < 0 ? speed : speed.Substring(0, g), System.Globalization.NumberStyles.Float, Master.SysCulture, out wind))
					wind *= 0.514444f;
			}
			else if (s.Length >= 6 && Array.IndexOf(layers, s.Substring(0, 3)) >= 0 && int.TryParse(s.Substring(3, 3), out n))
			{
				// The layer's position in the list plus one gives the cloud type, and the densest
				// layer wins. The base comes from the first layer in hundreds of feet: FEW040
				// gives 40 × 30.48 = 1219.2 m.
				RW_CloudType c = (RW_CloudType)(Array.IndexOf(layers, s.Substring(0, 3)) + 1);
				if (c > clouds) clouds = c;
				if (cloudsBase < 0f) cloudsBase = n * 30.48f;
			}
			else if (s.Contains("TS")) type = RW_WeatherType.Storm;
			else if (s.Contains("SN") && type != RW_WeatherType.Storm) type = RW_WeatherType.Snow;
			else if ((s.Contains("RA") || s.Contains("DZ")) && type < RW_WeatherType.Rain) type = RW_WeatherType.Rain;
			else if ((s == "FG" || s == "BR" || s.EndsWith("FG")) && type == RW_WeatherType.Clear) type = RW_WeatherType.Fog;
		}
		// A cloud base of 4000 m is used when no layer was reported.
		RW_Weather w = new RW_Weather(0f, type, clouds, cloudsBase < 0f ? 4000f : cloudsBase, wind, windDir);
		w.Latitude = ap.Latitude;
		w.Longitude = ap.Longitude;
		// Today's UTC date plus the report time, rounded to the minute: 15.5 hours gives 930
		// minutes, so 15:30.
		w.Date = now.Date.AddMinutes(Math.Round(hour * 60f));
		return w;
	}
}

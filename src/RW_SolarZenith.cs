/*
 * Estimates the sun's zenith angle in degrees for a place and time from a series in the day of
 * year, and converts calendar dates to a day number relative to 2451545. The second zenith
 * overload repeats the first using the current UTC time.
 */
using System;
using UnityEngine;

public class RW_SolarZenith
{
	public RW_SolarZenith()
	{
	}
	/// <summary>
	/// Reads the date's fields as they are, without converting its Kind to UTC.
	/// </summary>
	public static float ComputeSolarZenith(float Latitude, float Longitude, DateTime date)
	{
		int days = date.DayOfYear;
		int hours = date.Hour;
		// (hours-12) is integer, then divided as float, so minutes are not part of t.
		float t = 1.72142066E-2f*(days-1+(hours-12)/24f);

		float phi = 229.18f*(7.5E-5f+1.868E-3f*Mathf.Cos(t)-3.2077E-2f*Mathf.Sin(t)-1.4615E-2f*Mathf.Cos(2f*t)-4.0849E-2f*Mathf.Sin(2f*t));
		float delta = 6.918E-3f-0.399912f*Mathf.Cos(t)+0.070257f*Mathf.Sin(t)-0.006758f*Mathf.Cos(2f*t)+0.000907f*Mathf.Sin(2f*t)-0.002697f*Mathf.Cos(3f*t)+0.00148f*Mathf.Sin(3f*t);
		// Subtracting 4 times -Longitude adds 4 minutes per degree east.
		float gamma = phi-4f*-Longitude;
		float tsv = hours*60f+date.Minute+date.Second/60f+gamma;

		// Turns minutes into an hour angle in degrees: 720 minutes gives 0, the point where cos is
		// largest.
		float s = tsv/4f-180f;

		return Mathf.Rad2Deg*Mathf.Acos (Mathf.Sin(Mathf.Deg2Rad*Latitude) * Mathf.Sin (delta) + Mathf.Cos(Mathf.Deg2Rad*Latitude) * Mathf.Cos (delta) * Mathf.Cos (Mathf.Deg2Rad*s));
	}
	public static float ComputeSolarZenith(float Latitude, float Longitude)
	{
		DateTime date = DateTime.UtcNow;
		int days = date.DayOfYear;
		int hours = date.Hour;
		float t = 1.72142066E-2f*(days-1+(hours-12)/24f);

		float phi = 229.18f*(7.5E-5f+1.868E-3f*Mathf.Cos(t)-3.2077E-2f*Mathf.Sin(t)-1.4615E-2f*Mathf.Cos(2f*t)-4.0849E-2f*Mathf.Sin(2f*t));
		float delta = 6.918E-3f-0.399912f*Mathf.Cos(t)+0.070257f*Mathf.Sin(t)-0.006758f*Mathf.Cos(2f*t)+0.000907f*Mathf.Sin(2f*t)-0.002697f*Mathf.Cos(3f*t)+0.00148f*Mathf.Sin(3f*t);
		float gamma = phi-4f*-Longitude;
		float tsv = hours*60f+date.Minute+date.Second/60f+gamma;

		float s = tsv/4f-180f;

		return Mathf.Rad2Deg*Mathf.Acos (Mathf.Sin(Mathf.Deg2Rad*Latitude) * Mathf.Sin (delta) + Mathf.Cos(Mathf.Deg2Rad*Latitude) * Mathf.Cos (delta) * Mathf.Cos (Mathf.Deg2Rad*s));
	}
	/// <summary>
	/// Only the hour contributes to the fraction of a day; minutes and seconds are dropped.
	/// </summary>
	public static float ConvertToJulian2000(DateTime Date)
	{
		int month = Date.Month;
		int day = Date.Day;
		int year = Date.Year;

		// Moves January and February to months 13 and 14 of the previous year so leap days fall at
		// the end.
		if (month < 3)
		{
			month += 12;
			year--;
		}

		double JD = (Date.Hour-12)/24.0 + day + (153*month-457)/5 + 365*year + year/4 - year/100 + year/400 + 1721119f;

		return (float)(JD - 2451545); 
	}
}

using System;
using UnityEngine;

// One weather condition at a place and UTC time; CloudsBase in metres, Wind in m/s.
public class RW_Weather : RW_Coordinate
{
	public DateTime Date;
	public RW_WeatherType WeatherType;
	public RW_CloudType CloudType;
	public float CloudsBase;
	public float Wind;
	public float WindDirection;

	// Place and day come from the sky when there is one (the tutorials set them first), else 0,0 today.
	public RW_Weather(float hour, RW_WeatherType weatherType, RW_CloudType cloudType, float cloudsBase, float wind, float windDirection)
	{
		DateTime day = DateTime.UtcNow.Date;
		if (TOD_Sky.Instance != null)
		{
			Latitude = TOD_Sky.Instance.World.Latitude;
			Longitude = TOD_Sky.Instance.World.Longitude;
			day = TOD_Sky.Instance.Cycle.DateTime.Date;
		}
		Date = day.AddHours(hour);
		WeatherType = weatherType;
		CloudType = cloudType;
		CloudsBase = cloudsBase;
		Wind = wind;
		WindDirection = windDirection;
	}

	// Same rule as the meteo screen: rain, storm and snow come with overcast clouds.
	public static RW_Weather GetRandom()
	{
		RW_WeatherType type = (RW_WeatherType)UnityEngine.Random.Range(0, 5);
		RW_CloudType clouds = type >= RW_WeatherType.Rain ? RW_CloudType.Overcast : (RW_CloudType)UnityEngine.Random.Range(0, 5);
		return new RW_Weather(UnityEngine.Random.Range(0, 24), type, clouds, UnityEngine.Random.Range(1000f, 4000f), UnityEngine.Random.Range(0f, 10f), UnityEngine.Random.Range(0f, 360f));
	}

	public void UpdateDateTimeTo(DateTime dateTime)
	{
		Date = dateTime;
	}

	public override string ToString()
	{
		return string.Format("[RW_Weather {0} {1:yyyy-MM-dd HH:mm} {2} {3} base:{4:0} wind:{5:0.0}/{6:0}]", base.ToString(), Date, WeatherType, CloudType, CloudsBase, Wind, WindDirection);
	}
}

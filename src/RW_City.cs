/*
 * City record parsed from a semicolon line using RW_Data.CityColumns positions. Latitude and
 * longitude are parsed as floats and population as an integer, all with Master.SysCulture.
 */
using System;

public class RW_City
{
	public string Name = String.Empty;
	public float Latitude;
	public float Longitude;
	public int Population;

	public static RW_City Parse(string Value)
	{
		RW_City city = new RW_City();
		string[] cols = Value.Split(new char[] { ';' });

		city.Name = cols[(int)RW_Data.CityColumns.city_name];
		city.Latitude = float.Parse(cols[(int)RW_Data.CityColumns.city_latitude_decimal], Master.SysCulture);
		city.Longitude = float.Parse(cols[(int)RW_Data.CityColumns.city_longitude_decimal], Master.SysCulture);
		// A population that is not a whole number throws FormatException, and a value too large
		// for int throws OverflowException.
		city.Population = int.Parse(cols[(int)RW_Data.CityColumns.city_population], Master.SysCulture);

		return city;
	}
}

// Column positions of the ';'-separated world data rows (Resources/rworld/airports.txt, city rows).
public static class RW_Data
{
	public enum DataColumns { airport_identifier, airport_name, airport_latitude_decimal, airport_longitude_decimal, airport_continentcode, airport_countrycode, airport_city, airport_orientation, airport_lenght }

	public enum CityColumns { city_name, city_latitude_decimal, city_longitude_decimal, city_population }
}

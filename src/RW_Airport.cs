/*
 * Airport record built from one semicolon-separated data line whose column positions come from
 * RW_Data.DataColumns. Parse reads the identifier, name, location, region fields, orientation and
 * length, and fixes the type as "X". It shortens long names and builds a uid from the identifier
 * and coordinates.
 */
using System;

public class RW_Airport : RW_Waypoint
{
    public float Lenght;
    public float Orientation;

    public bool IsActive;

    public RW_Weather CurrentWeather;

	public string Name = String.Empty;
	public string Continent = String.Empty;
    public string Country = String.Empty;
	public string City = String.Empty;

	/// <summary>
	/// A short line throws IndexOutOfRangeException, and a bad number throws FormatException from
	/// float.Parse with Master.SysCulture.
	/// </summary>
	public static RW_Airport Parse(string Value)
	{
		RW_Airport airport = new RW_Airport();
		string[] cols = Value.Split(new char[] { ';' });

		airport.Ident = cols[(int)RW_Data.DataColumns.airport_identifier];
		airport.Type = "X";

		airport.Name = cols[(int)RW_Data.DataColumns.airport_name];
		airport.Latitude = float.Parse(cols[(int)RW_Data.DataColumns.airport_latitude_decimal], Master.SysCulture);
		airport.Longitude = float.Parse(cols[(int)RW_Data.DataColumns.airport_longitude_decimal], Master.SysCulture);
		airport.Continent = cols[(int)RW_Data.DataColumns.airport_continentcode];
		airport.Country = cols[(int)RW_Data.DataColumns.airport_countrycode];
		airport.City = cols[(int)RW_Data.DataColumns.airport_city];
		airport.Orientation = float.Parse(cols[(int)RW_Data.DataColumns.airport_orientation], Master.SysCulture);
		airport.Lenght = float.Parse(cols[(int)RW_Data.DataColumns.airport_lenght], Master.SysCulture);

        // Each shortening step runs only if the name is still over 35 characters, in this order: "
        // - " becomes "-", then " / " becomes "/", then " Airport" is removed.
        if (airport.Name.Length > 35)
            airport.Name = airport.Name.Replace(" - ", "-");
        
        if (airport.Name.Length > 35)
            airport.Name = airport.Name.Replace(" / ", "/");
        
        if (airport.Name.Length > 35)
            airport.Name = airport.Name.Replace(" Airport", string.Empty);
		
        // The coordinates are concatenated with the default float-to-string conversion, so the uid
        // text depends on the current culture, not on SysCulture.
        airport.uid = "WPX" + airport.Ident + airport.Longitude + "X" + airport.Latitude;

		return airport;
	}

    public string MenuDescription
    {
        get
        {
            return (Ident + " " + City + " " + Country).ToUpper();
        }
    }

	public override string ToString()
	{
        // The placeholders are out of argument order, so the output reads uid, Ident, Continent,
        // Country, City, Name, Latitude, Longitude.
        return string.Format("[RW_Airport {0} {1} {5} {6} {7} {2} {3} {4}]", uid, Ident, Name, Latitude, Longitude, Continent, Country, City);
	}
}

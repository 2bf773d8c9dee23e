using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A playable entry of the menus: which scene to load, which level prefab it holds, the aircraft
/// (empty = the player's choice) and the weather. IDs are scene number + index ("0103" = scene1).
/// </summary>
public class PlayBox
{
	public enum PlayBoxType
	{
		Tutorials,
		Career,
		Competition,
		FreeFlight,
		FlightSimulator
	}

	public static List<PlayBox> PlayBoxes = new List<PlayBox>();

	public string ID;
	public PlayBoxType playBoxType;
	public string sceneName;
	// Name of the level prefab the scene loads.
	public string levelName;
	// Career boxes fly the aircraft the player has chosen, as their briefing names it.
	public string aircraft
	{
		get { return playBoxType == PlayBoxType.Career ? Master.Aircraft : boxAircraft; }
		set { boxAircraft = value; }
	}
	private string boxAircraft = string.Empty;
	public bool randomAircraft;
	public bool Continue;
	public string Title;
	public string ButtonDescription;
	public RW_Weather weather { get; set; }

	private string boxDescription;
	public string BoxDescription
	{
		get { return boxDescription ?? ButtonDescription; }
		set { boxDescription = value; }
	}

	public string FullTitleAndNumber
	{
		get { return string.Format("{0} {1} - {2}", Localization.Get("mission"), ID.Substring(2), Title); }
	}

	public AircraftItem AircraftItem
	{
		get { return Master.Aircrafts.FirstOrDefault(a => a.ID == aircraft) ?? Master.SelectedAircraftItem; }
	}

	// Rebuilt on every menu entry, so titles follow the language and boxes carry the weather settings.
	public static void LoadPlayBoxes()
	{
		PlayBoxes = new List<PlayBox>();
		RW_Weather fixedWeather = new RW_Weather(12f, RW_WeatherType.Clear, RW_CloudType.Few, 4000f, 0f, 0f);

		for (int i = 0; i < 6; i++)
			Add("000" + (i + 1), PlayBoxType.Tutorials, "scene0", "Level_Tutorial" + i, "F18", null);

		string[] islands = { "Level_TakeoffLanding", "Level_FastCarrierLanding", "Level_HitPoint", "Level_ShortLanding", "Level_SoftLanding", "Level_RefuelChallenge" };
		string[] canyon = { "Level_Transfert", "Level_FlyNear", "Level_Hangar", "Level_HitPoint", "Level_ShortLanding", "Level_SoftLanding" };
		for (int i = 0; i < 6; i++)
			Add("010" + (i + 1), PlayBoxType.Career, "scene1", islands[i], string.Empty, fixedWeather);
		for (int i = 0; i < 6; i++)
			Add("020" + (i + 1), PlayBoxType.Career, "scene2", canyon[i], string.Empty, fixedWeather);

		Add("0111", PlayBoxType.FreeFlight, "scene1", "Level_AirportTakeoff", string.Empty, null);
		Add("0112", PlayBoxType.FreeFlight, "scene1", "Level_AirportFinal", string.Empty, null);
		Add("0113", PlayBoxType.FreeFlight, "scene1", "Level_CarrierTakeoff", string.Empty, null);
		Add("0114", PlayBoxType.FreeFlight, "scene1", "Level_CarrierFinal", string.Empty, null);
		Add("0115", PlayBoxType.FreeFlight, "scene1", "Level_FreeFlight", string.Empty, null);
		Add("0116", PlayBoxType.FreeFlight, "scene1", "Level_CarrierLanding", string.Empty, null);
		Add("0117", PlayBoxType.FreeFlight, "scene1", "Level_CarrierTakeoffTaxi", string.Empty, null);
		Add("0118", PlayBoxType.FreeFlight, "scene1", "Level_StreetTakeoff", string.Empty, null);
		Add("0119", PlayBoxType.FreeFlight, "scene1", "Level_FlyOver", string.Empty, null);
		Add("0211", PlayBoxType.FreeFlight, "scene2", "Level_AirportTakeoff", string.Empty, null);
		Add("0212", PlayBoxType.FreeFlight, "scene2", "Level_AirportLanding", string.Empty, null);
		Add("0213", PlayBoxType.FreeFlight, "scene2", "Level_FreeFlight", string.Empty, null);

		// Flight plans: 0601 leaves the origin, 0602 arrives at the destination, 0603 flies the whole
		// route, 0604 flies freely.
		Add("0601", PlayBoxType.FlightSimulator, "scene6", "Level_AirportTakeoff", string.Empty, null);
		Add("0602", PlayBoxType.FlightSimulator, "scene6", "Level_AirportFinal", string.Empty, null);
		Add("0603", PlayBoxType.FlightSimulator, "scene6", "Level_AirportLanding", string.Empty, null);
		Add("0604", PlayBoxType.FlightSimulator, "scene6", "Level_FreeFlight", string.Empty, null);

		Add("9902", PlayBoxType.Competition, "scene1", "Level_LandingCompetition", string.Empty, null).randomAircraft = true;
	}

	private static PlayBox Add(string ID, PlayBoxType type, string scene, string level, string aircraft, RW_Weather weather)
	{
		PlayBox box = new PlayBox();
		box.ID = ID;
		box.playBoxType = type;
		box.sceneName = scene;
		box.levelName = level;
		box.aircraft = aircraft;
		box.weather = weather ?? SettingsWeather();
		box.Title = Localization.Get("playbox_" + ID);
		box.ButtonDescription = Localization.Get("playbox_" + ID + "_desc");
		PlayBoxes.Add(box);
		return box;
	}

	// The weather set on the meteo screen (sliders 0..1).
	private static RW_Weather SettingsWeather()
	{
		return new RW_Weather(Mathf.RoundToInt(PlayerPrefs.GetFloat("weathertime", 0.5f) * 24),
			(RW_WeatherType)Mathf.RoundToInt(PlayerPrefs.GetFloat("weathertype", 0f) * 4),
			(RW_CloudType)Mathf.RoundToInt(PlayerPrefs.GetFloat("weatherclouds", 0.2f) * 4),
			4000f, PlayerPrefs.GetFloat("weatherwind", 0f) * 10f, 0f);
	}

	// Challenges score times, distances and sink rates: lower is better. No result (0 or less) is kept.
	public void SaveScore(float score)
	{
		if (score <= 0)
			return;
		if (!PlayerPrefs.HasKey("Record" + ID) || score < PlayerPrefs.GetFloat("Record" + ID))
		{
			PlayerPrefs.SetFloat("Record" + ID, score);
			PlayerPrefs.Save();
		}
	}

	public string GetRecord()
	{
		string record = "-";
		if (PlayerPrefs.HasKey("Record" + ID))
		{
			float score = PlayerPrefs.GetFloat("Record" + ID);
			record = formatUnit() == "s" ? Master.FormatTime(score) : string.Format(Master.AppCulture, "{0:#,##0.00} {1}", score, formatUnit());
		}
		return string.Format("{0}: {1}", Title, record);
	}

	public string formatUnit()
	{
		switch (levelName)
		{
		case "Level_HitPoint":
		case "Level_ShortLanding":
		case "Level_FlyNear":
			return "m";
		case "Level_SoftLanding":
			return "m/s";
		default:
			return "s";
		}
	}
}

/*
 * Runs a landing competition level: on load it randomly sends the player either to land on the
 * carrier or at a random airport of the current scene, and when the run ends it updates per-user
 * landing statistics, achievement progress and a rolling history of up to ten scores. Awake builds
 * the two level steps, while Win and GameOver call UpdateLandingStat and then UpdateScore. Every
 * persisted value lives in PlayerPrefs under a key suffixed with Social.localUser.id, so each
 * signed-in user keeps separate counters. Both update methods credit a landing only when
 * Master.GameState is WIN; any other state records an attempt with a score of zero.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

using UnityEngine.SocialPlatforms;

using UnityEngine.SceneManagement;

public class Level_LandingCompetition : Level_Replay
{
    /// <summary>
    /// Each run picks a random weather and stores it on the selected play box before loading it, so
    /// the play box carries the weather actually used.
    /// </summary>
    protected override void LoadWeatherSet(string WeatherSetMode)
    {
        Master.SelectedPlayBox.weather = RW_Weather.GetRandom();
        RW_WeatherSet.instance.LoadWeather(Master.SelectedPlayBox.weather, true);
    }

    /// <summary>
    /// The route is chosen after the base setup. Random.value lies in [0,1], so when the aircraft
    /// supports carriers about half of the runs go to the carrier; aircraft without carrier support
    /// always go to an airport.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        AircraftItem _AircraftItem =  Master.SelectedAircraftItem;

        if (UnityEngine.Random.value > 0.5f && _AircraftItem.CarrierEnabled)
        {
                LevelStep_FlyTo Fly1 = new LevelStep_FlyTo();
                Fly1.TargetGO = GameObject.Find("Carrier");
                Fly1.TargetName = "CAR"; // deve corrispondere con un elemento in GUIGauges
                Fly1.MessageBriefing = Localization.Get("msg_flytocarrier");
                Fly1.Message = TextMessageEntity.CreateLocalized("msg_flytocarrier");
                Fly1.Distance = 3000.0F;
                Fly1.AudioClipName = "flycarrier";
                // Steps are appended in order: first fly to the carrier (Distance 3000), then land
                // on it.
                Steps.Add(Fly1);

                LevelStep_LandingCarrier Landing1 = new LevelStep_LandingCarrier();
                Landing1.TargetGO = GameObject.Find("Carrier");
                Landing1.TargetName = "CAR"; // deve corrispondere con un elemento in GUIGauges
                Landing1.MessageBriefing = Localization.Get("msg_landoncarrier");
                Landing1.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
                Landing1.AudioClipName = "landcarrier";
                Steps.Add(Landing1);
        }
        else
        {
            string ScenaAttiva = SceneManager.GetActiveScene().name;
            // The scenario is matched by the active scene name, and one of its airports is drawn
            // at random. The same name is used both to find the airport object and as the gauge
            // target.
            ScenarioItem _ScenarioItem = Master.Scenarios.FirstOrDefault(a => a.Scene == ScenaAttiva);

            string AeroRandom = _ScenarioItem.GetRandomAirport();

            LevelStep_FlyTo Fly2 = new LevelStep_FlyTo();
            Fly2.TargetGO = GameObject.Find(AeroRandom);
            Fly2.TargetName = AeroRandom; // deve corrispondere con un elemento in GUIGauges
            Fly2.MessageBriefing = Localization.Get("msg_flytoairbase");
            Fly2.Message = TextMessageEntity.CreateLocalized("msg_flytoairbase");
            Fly2.Distance = 5000.0F;
            Fly2.AudioClipName = "flyairbase";
            Steps.Add(Fly2);

            LevelStep_LandingAirbase Landing2 = new LevelStep_LandingAirbase();
            Landing2.TargetGO = GameObject.Find(AeroRandom);
            Landing2.TargetName = AeroRandom; // deve corrispondere con un elemento in GUIGauges
            Landing2.MessageBriefing = Localization.Get("msg_landonairbase");
            Landing2.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
            Landing2.AudioClipName = "landairbase";
            Steps.Add(Landing2);
        }
    }

	public override void Win()
	{
		// Statistics are updated before the score. Both methods read Master.GameState to decide
		// whether the landing counts.
		base.Win();

		UpdateLandingStat();

        UpdateScore();
    }

	public override void GameOver(string Message)
	{
		base.GameOver(Message);

        // Runs shorter than ten seconds of level time are not recorded at all. Longer failed runs
        // count as a landing attempt and push a zero into the score history.
        if (Level.ActiveLevel.LevelTime > 10.0F)
        {
			UpdateLandingStat();

            UpdateScore();
        }
    }

	public override void ShowWinSummary()
	{
		MenuMaster.instance.LoadViewImmediate("WinA");
	}

	/// <summary>
	/// Reads all six counters first, then increments the total on every call, including failed
	/// runs. On a win, WireNumber picks the counter: 0 is an airbase landing and 1 to 4 are the
	/// carrier wires. Any other value leaves every counter but the total unchanged.
	/// </summary>
	public void UpdateLandingStat()
	{
        int OldStatTotalLandings = PlayerPrefs.GetInt("StatTotalLandings" + Social.localUser.id, 0);
		int OldStatLandingsAirbase = PlayerPrefs.GetInt("StatLandingsAirbase" + Social.localUser.id, 0);
		int OldStatLandingsWire1 = PlayerPrefs.GetInt("StatLandingsWire1" + Social.localUser.id, 0);
		int OldStatLandingsWire2 = PlayerPrefs.GetInt("StatLandingsWire2" + Social.localUser.id, 0);
		int OldStatLandingsWire3 = PlayerPrefs.GetInt("StatLandingsWire3" + Social.localUser.id, 0);
		int OldStatLandingsWire4 = PlayerPrefs.GetInt("StatLandingsWire4" + Social.localUser.id, 0);

		PlayerPrefs.SetInt("StatTotalLandings" + Social.localUser.id, OldStatTotalLandings + 1);

		if (Master.GameState == eGameState.WIN)
		{
			switch (ActiveAircraft.WireNumber)
			{
				case 0:
					OldStatLandingsAirbase++;
					PlayerPrefs.SetInt("StatLandingsAirbase" + Social.localUser.id, OldStatLandingsAirbase);
					break;

				case 1:
					OldStatLandingsWire1++;
					PlayerPrefs.SetInt("StatLandingsWire1" + Social.localUser.id, OldStatLandingsWire1);
					break;

				case 2:
					OldStatLandingsWire2++;
					PlayerPrefs.SetInt("StatLandingsWire2" + Social.localUser.id, OldStatLandingsWire2);
					break;

				case 3:
					OldStatLandingsWire3++;
					PlayerPrefs.SetInt("StatLandingsWire3" + Social.localUser.id, OldStatLandingsWire3);
					break;

				case 4:
					OldStatLandingsWire4++;
					PlayerPrefs.SetInt("StatLandingsWire4" + Social.localUser.id, OldStatLandingsWire4);
					break;
			}

			switch (ActiveAircraft.WireNumber)
			{
				case 0:
					// The four airbase achievement percentages are the count times 100, 10, 4 and
					// 1, each capped at 100. With 3 airbase landings they are 100, 30, 12 and 3.
					// They are stored locally whether or not the user is signed in.
					PlayerPrefs.SetFloat("ACH_LND1" + Social.localUser.id, Mathf.Min(100, OldStatLandingsAirbase * 100));
					PlayerPrefs.SetFloat("ACH_LND10" + Social.localUser.id, Mathf.Min(100, OldStatLandingsAirbase * 10));
					PlayerPrefs.SetFloat("ACH_LND25" + Social.localUser.id, Mathf.Min(100, OldStatLandingsAirbase * 4));
					PlayerPrefs.SetFloat("ACH_LND100" + Social.localUser.id, Mathf.Min(100, OldStatLandingsAirbase));

					// Only signed-in users report to the social platform, and the Lite build uses
					// separate achievement ids. Callback results are ignored and any exception is
					// swallowed, so the stats update still completes.
					if (Social.localUser.authenticated)
					{
						try
						{
                            if (!Master.LiteVersion)
							{
								Social.ReportProgress("LND1", Mathf.Min(100, OldStatLandingsAirbase * 100), (bool success) => {
								} );
								Social.ReportProgress("LND10", Mathf.Min(100, OldStatLandingsAirbase * 10), (bool success) => {
								} );
								Social.ReportProgress("LND25", Mathf.Min(100, OldStatLandingsAirbase * 4), (bool success) => {
								} );
								Social.ReportProgress("LND100", Mathf.Min(100, OldStatLandingsAirbase), (bool success) => {
								} );
							}
							else
							{
								Social.ReportProgress("LiteLND1", Mathf.Min(100, OldStatLandingsAirbase * 100), (bool success) => {
								} );
								Social.ReportProgress("LiteLND10", Mathf.Min(100, OldStatLandingsAirbase * 10), (bool success) => {
								} );
								Social.ReportProgress("LiteLND25", Mathf.Min(100, OldStatLandingsAirbase * 4), (bool success) => {
								} );
								Social.ReportProgress("LiteLND100", Mathf.Min(100, OldStatLandingsAirbase), (bool success) => {
								} );
							}

						}
						catch
						{
						}
					}

					break;

				case 1:
				case 2:
				case 3:
				case 4:
					// Carrier achievements use the sum of the four wire counters, which is all
					// carrier landings. Only the current wire's counter was incremented above; the
					// others keep their stored values. With wire counts 2, 0, 1 and 0 the sum is
					// 3, giving 100, 30, 12 and 3.
					PlayerPrefs.SetFloat("ACH_LNDCAR1" + Social.localUser.id, Mathf.Min(100, (OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4) * 100));
					PlayerPrefs.SetFloat("ACH_LNDCAR10" + Social.localUser.id, Mathf.Min(100, (OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4) * 10));
					PlayerPrefs.SetFloat("ACH_LNDCAR25" + Social.localUser.id, Mathf.Min(100, (OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4) * 4));
					PlayerPrefs.SetFloat("ACH_LNDCAR100" + Social.localUser.id, Mathf.Min(100, OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4));

					if (Social.localUser.authenticated)
					{
						try
						{
                            if (!Master.LiteVersion)
							{
								Social.ReportProgress("LNDCAR1", Mathf.Min(100, (OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4) * 100), (bool success) => {
								} );
								Social.ReportProgress("LNDCAR10", Mathf.Min(100, (OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4) * 10), (bool success) => {
								} );
								Social.ReportProgress("LNDCAR25", Mathf.Min(100, (OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4) * 4), (bool success) => {
								} );
								Social.ReportProgress("LNDCAR100", Mathf.Min(100, OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4), (bool success) => {
								} );
							}
							else
							{
								Social.ReportProgress("LiteLNDCAR1", Mathf.Min(100, (OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4) * 100), (bool success) => {
								} );
								Social.ReportProgress("LiteLNDCAR10", Mathf.Min(100, (OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4) * 10), (bool success) => {
								} );
								Social.ReportProgress("LiteLNDCAR25", Mathf.Min(100, (OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4) * 4), (bool success) => {
								} );
								Social.ReportProgress("LiteLNDCAR100", Mathf.Min(100, OldStatLandingsWire1 + OldStatLandingsWire2 + OldStatLandingsWire3 + OldStatLandingsWire4), (bool success) => {
								} );
							}

						}
						catch
						{
						}
					}

					break;
			}
		}
	}

	/// <summary>
	/// Scores this landing, appends the score to a history of up to ten entries, and compares the
	/// history total with the stored best.
	/// </summary>
	public void UpdateScore()
	{
        int landingScore = 0;

		if (Master.GameState == eGameState.WIN)
		{
			// The base score depends on where the aircraft stopped: 3500 at an airbase, then 5000,
			// 7500, 10000 and 5000 for wires 1 to 4. It loses 10 per whole second of level time
			// and is floored at 0. A wire 3 landing at 125.7 s gives 10000 − 1250 = 8750; an
			// airbase landing after 400 s gives 0.
			switch (ActiveAircraft.WireNumber) // in base a dove atterra prende la base del punteggio
			{
				case 0:
					landingScore = Mathf.Max(0, 3500 - Mathf.FloorToInt(LevelTime) * 10);
					break;

				case 1:
					landingScore = Mathf.Max(0, 5000 - Mathf.FloorToInt(LevelTime) * 10);
					break;

				case 2:
					landingScore = Mathf.Max(0, 7500 - Mathf.FloorToInt(LevelTime) * 10);
					break;

				case 3:
					landingScore = Mathf.Max(0, 10000 - Mathf.FloorToInt(LevelTime) * 10);
					break;

				case 4:
					landingScore = Mathf.Max(0, 5000 - Mathf.FloorToInt(LevelTime) * 10);
					break;
			}
		}

        // realLast becomes the length of the unbroken run of LandScore1, LandScore2, … keys. It
        // stops at the first missing slot, so the new score goes right after that run.
        int realLast = 0;
        // This is needed when local profile is reset
        for (int i = 1; i <= 10; i++)
        {
            if (!PlayerPrefs.HasKey("LandScore" + i.ToString() + Social.localUser.id))
            {
                break;
            }

            realLast = i;
        }

        // When all ten slots are full the history scrolls: each slot takes the next slot's value,
        // the oldest score in slot 1 is dropped, and the new score goes into slot 10.
        if (realLast == 10)
        {
            for (int i = 1; i <= 9; i++)
            {
                int sc = PlayerPrefs.GetInt("LandScore" + (i + 1).ToString() + Social.localUser.id, 0);
                PlayerPrefs.SetInt("LandScore" + i.ToString() + Social.localUser.id, sc);
            }

            PlayerPrefs.SetInt("LandScore10" + Social.localUser.id, landingScore);
        }
        else
        {
            PlayerPrefs.SetInt("LandScore" + (realLast + 1).ToString() + Social.localUser.id, landingScore);
        }

        // The total sums all ten slots, with missing slots counting as 0, so the best score is a
        // total over the history rather than a single landing.
        int landingsTotalScore = 0;

        for (int i = 1; i <= 10; i++)
        {
            int sc = PlayerPrefs.GetInt("LandScore" + i.ToString() + Social.localUser.id, 0);
            landingsTotalScore += sc;
        }

        int OldStatBestScore = PlayerPrefs.GetInt("StatBestScore" + Social.localUser.id, 0);

        // Only a strictly higher total replaces the best and sets NewRecord; an equal total leaves
        // both unchanged.
        if (landingsTotalScore > OldStatBestScore)
        {
			PlayerPrefs.SetInt("StatBestScore" + Social.localUser.id, landingsTotalScore);
			NewRecord = true;
        }
    }

	public override void LoadNextLevel()
	{
		// Loads the selected play box's scene again, so another run of the same scene begins.
		MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
	}
}

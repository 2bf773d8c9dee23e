// The start chain and the menu jobs, typed into the program as a user would.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuJobTests : Fresh
{
    // A start as a new process would see it: Master's state read from this test's preferences, nothing bought.
    string Start(params string[] args)
    {
        Launch(args);
        // Ten frames run after the start before the show output is returned for the scene and view
        // checks.
        return Type("frames 10", "show");
    }
    void Launch(params string[] args)
    {
        // Master's state is reset and reloaded from the preferences, so a start after Restart sees
        // only what was saved. The single empty entry means nothing bought.
        Master.PurchasedItems = new List<string> { string.Empty };
        Master.ActiveMenu = string.Empty;
        Master.SelectedPlayBox = null;
        Master.InitScenarios(); Master.InitAircrafts(); Master.LoadStoreItems(); Master.LoadPrefs();
        StartProgram(args);
    }
    /// <summary>
    /// Home gets past the first-run tutorial offer with Skip and returns the view that follows.
    /// </summary>
    string Home() { Start(); return Go("TutorialStart/Skip"); }
    /// <summary>
    /// Each menu step clicks, runs one second and returns the show output.
    /// </summary>
    string Go(string name) { return Type("click " + name, "seconds 1", "show"); }

    [Fact]
    public void Privacy_notice_from_the_config_is_accepted_with_Next()
    {
        // A temporary directory holds the config file, passed as --config-url. Its lines turn the
        // privacy notice on at remote version 3 with English text.
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "cfg_google.txt"), "PRIVACY_SHOW=YES\nPRIVACY_REMOTE_VER=3\nPRIVACY_TEXT_EN=Your data stays here.\n");
        Launch("--config-url", dir);
        string shown = Type("show");   // no frame run by hand: the scene's first frame has run before any input
        Assert.Contains("scene: config", shown);
        Assert.Contains("label UI/PrivacyText: Your data stays here.", shown);

        // Next moves on to TutorialStart and stores version 3 in PRIVACY_VER, so the next start
        // with the same config shows no notice.
        Assert.Contains("view: TutorialStart", Type("click UI/Next", "frames 10", "show"));
        Assert.Equal("3", PlayerPrefs.GetString("PRIVACY_VER"));
        Restart();
        Assert.DoesNotContain("PrivacyText", Start("--config-url", dir));

        // A scene without the text object still offers Next.
        PlayerPrefs.SetString("PRIVACY_REMOTE_VER", "4");
        // A new RemoteConfig has only a Next object, and remote version 4 is above the stored 3.
        // After one frame the button must be active and no exception recorded.
        RemoteConfig config = new GameObject("RemoteConfig").AddComponent<RemoteConfig>();
        config.goNextButton = new GameObject("Next");
        Type("frames 1");
        Assert.True(config.goNextButton.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Without_a_config_the_game_goes_through_intro_to_the_menu()
    {
        // Without a config URL the start reaches the menu scene with MenuMusic and Manager present
        // and the music playing.
        Assert.Contains("scene: menu", Start());
        Assert.NotNull(GameObject.Find("MenuMusic"));
        Assert.NotNull(GameObject.Find("Manager"));
        Assert.True(MenuMusic.instance.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void The_tutorial_is_offered_on_the_first_run_only()
    {
        // The first start offers TutorialStart, and its Play opens Loading for the box in scene0.
        // The next start goes straight to Home.
        Assert.Contains("view: TutorialStart", Start());
        string panel = Go("TutorialStart/Play");
        Assert.Contains("view: Loading", panel);
        Assert.Equal("scene0", Master.SelectedPlayBox.sceneName);
        Restart();
        Assert.Contains("view: Home", Start());
    }

    [Fact]
    public void The_dashboard_shows_aircraft_scenario_weather_and_owned_count()
    {
        string home = Home();
        // A new profile shows the F18, the Islands scenario, 12:00 UTC and 1 of 17 aircraft owned,
        // all built from Localization strings.
        Assert.Contains("label Menu/Home/LblAircraft: F18 SUPER HORNET", home);
        Assert.Contains("label Menu/Home/LblScenario: " + Localization.Get("Islands"), home);
        Assert.Contains("label Menu/Home/LblMeteo: " + Localization.Get("TIME") + " UTC 12:00", home);
        Assert.Contains("label Menu/Home/LblOwned: " + string.Format(Localization.Get("availableaircrafts"), 1, 17), home);
    }

    [Fact]
    public void A_bought_aircraft_is_chosen_and_flown_in_a_career_mission_and_a_locked_one_leads_to_the_store()
    {
        Home();
        Go("Home/Aircrafts");
        // The second aircraft in the list is locked, and Select on it opens the store at product
        // A6.
        Assert.Contains("Locked: LOCKED", Type("click Aircrafts/Next", "show"));
        Assert.Contains("view: Store", Go("Aircrafts/Select"));
        Assert.Equal("A6", MenuViewStore.ProductID);

        // Once the F14 is bought and restored, it shows unlocked, and Select saves F14 in the
        // Aircraft preference.
        Billing.TestPurchase("aircraft.f14");
        Master.StoreManager.Restore();
        Go("Store/Back");
        string f14 = Type("click Aircrafts/Next", "show");
        Assert.Contains("F14 SUPER TOMCAT", f14);
        Assert.DoesNotContain("LOCKED", f14);
        Assert.Contains("LblAircraft: F14 SUPER TOMCAT", Go("Aircrafts/Select"));
        Assert.Equal("F14", PlayerPrefs.GetString("Aircraft"));
        // A career mission's briefing names the chosen aircraft and the level flies it.
        Go("Home/Missions");
        // Two Nexts select the third mission. Its briefing must carry the box title with the F14
        // name, and the level must spawn an Aircraft_F14.
        Type("click Missions/Next", "click Missions/Next");
        Go("Missions/Play");
        Assert.Contains("Briefing: [b]" + Master.SelectedPlayBox.Title + " // F14 SUPER TOMCAT[/b]", Type("click StartPanel/Play", "seconds 2", "show"));
        Assert.IsType<Aircraft_F14>(Level.ActiveLevel.ActiveAircraft);
    }

    [Fact]
    public void The_hangar_takes_the_place_of_Home_and_shows_the_chosen_aircraft()
    {
        Home();
        // The hangar view replaces Home completely, showing no Home labels, and places the chosen
        // F18 under its container.
        string hangar = Go("Home/Aircraft");
        Assert.Contains("view: Hangar", hangar);
        Assert.DoesNotContain("Menu/Home/", hangar);
        Assert.NotNull(GameObject.Find("HangarScene/Container/F18"));
        Assert.Contains("view: Home", Go("Hangar/Back"));
    }

    [Fact]
    public void A_scenario_is_chosen_and_a_locked_one_leads_to_the_store()
    {
        Home();
        Go("Home/Scenarios");
        // Two Nexts reach FlightSim, which is locked, so Select opens the store. One Previous
        // reaches Canyon, which is selected and saved.
        Type("click Scenarios/Next");
        Assert.Contains("LblScenario: " + Localization.Get("FlightSim"), Type("click Scenarios/Next", "show"));
        Assert.Contains("view: Store", Go("Scenarios/Select"));
        Go("Store/Back");
        Type("click Scenarios/Previous");
        Assert.Contains("LblScenario: " + Localization.Get("Canyon"), Go("Scenarios/Select"));
        Assert.Equal("Canyon", PlayerPrefs.GetString("Scenario"));
    }

    [Fact]
    public void Weather_is_set_by_hand_or_at_random()
    {
        Home();
        Go("Home/Meteo");
        // Time 0.75 gives 18:00, that is 0.75 of 24 hours, and type 0.5 gives overcast with rain.
        // Save stores the settings engine with clouds at 1.
        Type("slider Values/Time 0.75", "slider Values/Type 0.5");
        Assert.Contains("LblMeteo: " + Localization.Get("TIME") + " UTC 18:00\n" + Localization.Get("meteo_CLOUDSOVERCAST") + "\n" + Localization.Get("meteo_RAIN"), Go("Meteo/Save"));
        Assert.Equal(("settings", 0.75f, 1f, 0.5f), (PlayerPrefs.GetString("weatherengine"), PlayerPrefs.GetFloat("weathertime"), PlayerPrefs.GetFloat("weatherclouds"), PlayerPrefs.GetFloat("weathertype")));

        Go("Home/Meteo");
        // Mode 1 selects random weather and disables the manual time slider.
        Type("slider Meteo/Mode 1");
        Assert.False(GameObject.Find("Values/Time").GetComponent<UISlider>().enabled);
        Go("Meteo/Save");
        Assert.Equal("random", PlayerPrefs.GetString("weatherengine"));
    }

    [Fact]
    public void A_mission_opens_its_start_panel_and_Back_returns_to_the_list()
    {
        Home();
        // The list opens on box 0101. One Next and Play open Loading for 0102, with the Play,
        // Continue and Back buttons.
        Assert.Contains("LblMission: " + PlayBox.PlayBoxes.First(b => b.ID == "0101").FullTitleAndNumber, Go("Home/Missions"));
        Type("click Missions/Next");
        string panel = Go("Missions/Play");
        Assert.Contains("view: Loading", panel);
        Assert.Contains("LblTitle: " + PlayBox.PlayBoxes.First(b => b.ID == "0102").FullTitleAndNumber, panel);
        Assert.Contains("StartPanel/Play Menu/LoadingPanel/StartPanel/Continue Menu/LoadingPanel/StartPanel/Back", panel);
        Assert.Contains("view: Missions", Go("StartPanel/Back"));
    }

    [Fact]
    public void The_quick_competition_starts_box_9902_with_an_owned_aircraft()
    {
        Home();
        // The quick competition selects box 9902 and an aircraft among those available. Back from
        // its panel returns to Home.
        string panel = Go("Home/Competition");
        Assert.Contains("view: Loading", panel);
        Assert.Equal("9902", Master.SelectedPlayBox.ID);
        Assert.Contains(Master.AircraftsAvailable, a => a.ID == Master.Aircraft);
        Assert.Contains("view: Home", Go("StartPanel/Back"));
    }

    [Fact]
    public void The_store_refuses_an_unpaid_purchase_and_restore_finds_it_not()
    {
        Home();
        // More opens the store. Buy on the next product leaves the store open, and Restore leaves
        // its State at 0 and its product ID out of PurchasedItems.
        Assert.Contains("view: Store", Go("Home/More"));
        Type("click Store/Next");
        string product = MenuViewStore.ProductID;
        Assert.Contains("view: Store", Go("Store/Buy"));
        Type("click Store/Restore");
        Assert.Equal(0, Master.StoreItems.First(i => i.ID == product).State);
        Assert.DoesNotContain(Master.StoreItems.First(i => i.ID == product).ProductID, PlayerPrefs.GetString("PurchasedItems"));
        Assert.Contains("view: Home", Go("Store/Back"));
    }

    [Fact]
    public void The_pilot_name_is_edited_with_its_rules_beside_stats_and_records()
    {
        Home();
        string profile = Go("Home/Profile");
        // A new profile shows the name pilot, no record for box 0101 and zero stats.
        Assert.Contains("input Menu/Profile/Profile/Pilot: pilot", profile);
        Assert.Contains("LblIslandsRecords: " + PlayBox.PlayBoxes.First(b => b.ID == "0101").Title + ": -", profile);
        Assert.Contains("LblStats: 0\n", profile);

        string[] names = { "Maverick", "Cyvavan Ace", "" };
        string[] kept = { "Maverick", "Maverick", "pilot" };
        // Each name is typed, saved by leaving the view and checked both on screen and in
        // PilotName. The first name is kept, the second is refused so the first stays, and an
        // empty one falls back to pilot.
        for (int i = 0; i < names.Length; i++)
        {
            Type("text Profile/Pilot " + names[i]);
            Go("Profile/Back");
            Assert.Contains("Pilot: " + kept[i] + "\n", Go("Home/Profile"));
            Assert.Equal(kept[i], PlayerPrefs.GetString("PilotName"));
        }
    }

    [Fact]
    public void Every_setting_is_kept_after_a_restart()
    {
        Home();
        Go("Home/Settings");
        // Every toggle row is clicked once and two sliders are moved. Sound OFF silences MenuMusic
        // at once, and CameraView steps to 2.
        foreach (string row in new[] { "Sound", "Music", "CameraView", "ControlFull", "ControlSimulation", "Radio", "Tutorial" }) Type("click Settings/" + row);
        Type("slider Settings/MusicVolume 0.8", "slider Settings/Sensitivity 0.9");
        string changed = Type("show");
        Assert.Contains("Sound/Value: " + Localization.Get("OFF"), changed);
        Assert.Contains("CameraView/Value: 2", changed);
        Assert.Equal(0f, GameObject.Find("MenuMusic").GetComponent<AudioSource>().volume);
        Go("Settings/Back");

        // After Restart the tutorial is offered again and skipped. Its row is then expected to
        // show OFF where it showed ON, and every other label must match the earlier output.
        Restart();
        Start();
        Assert.Contains("view: TutorialStart", Type("show"));
        Go("TutorialStart/Skip");
        string after = Go("Home/Settings");
        foreach (string line in changed.Split('\n').Where(l => l.StartsWith("label ")))
            Assert.Contains(line.Replace("Tutorial/Value: " + Localization.Get("ON"), "Tutorial/Value: " + Localization.Get("OFF")), after);
    }

    [Fact]
    public void A_remapped_key_is_kept()
    {
        // The default keys are loaded first so another test's rebinding does not carry over. Gear
        // rebound to J must survive Restart as KeyGear.
        InputKeys.Load();
        Home();
        Go("Home/Settings");
        Go("Settings/Keys");
        Assert.Contains("Gear/Value: J", Type("click Keys/Gear", "key J tap", "show"));
        Restart();
        InputKeys.Load();
        Assert.Equal(KeyCode.J, InputKeys.KeyGear);
    }

    [Fact]
    public void Reset_wipes_the_preferences()
    {
        Home();
        // Reset clears both the name set directly on Master and the Sound toggle: Sound shows ON
        // again, PilotName is gone and Username is back to pilot.
        Master.Username = "Maverick";
        Go("Home/Settings");
        Type("click Settings/Sound");
        Go("Settings/Reset");
        Assert.Contains("Sound/Value: " + Localization.Get("ON"), Go("Reset/Reset"));
        Assert.False(PlayerPrefs.HasKey("PilotName"));
        Assert.Equal("pilot", Master.Username);
    }

    [Fact]
    public void Exit_quits()
    {
        Home();
        // Exit first shows a confirmation view, where Back returns to Home and Exit makes the host
        // record a quit request.
        Assert.Contains("view: Exit", Go("Home/Exit"));
        Assert.Contains("view: Home", Go("Exit/Back"));
        Go("Home/Exit");
        Type("click Exit/Exit");
        Assert.True(EngineHost.QuitRequested);
    }
}

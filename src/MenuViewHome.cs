/*
 * Main menu view. InitView shows the selected aircraft, the scenario and a weather summary read
 * from PlayerPrefs, sets sun shadows from the quality settings, and shows available versus total
 * aircraft counts. Most buttons just load a named view. More sends the user to the Store while
 * anything is unowned and to Moregames otherwise. Competition picks a fixed play box and a random
 * aircraft before loading. Pressing Escape opens the Exit view.
 */
using System;
using System.Linq;
using UnityEngine;

public class MenuViewHome : MenuView {
    public GameObject BtnExit;
    public UILabelWriter AircraftTitle;
    public UILabelWriter AircraftDescription;
    public UILabelWriter ScenarioText;
    public UILabelWriter MeteoText;
    public UILabel AvailableAircraftsText;

    public override void InitView() {
        base.InitView();

        AircraftTitle.setText(Master.SelectedAircraftItem.Name, false);
        AircraftDescription.setText(Master.SelectedAircraftItem.Details, false);
        ScenarioText.setText(Localization.Get(Master.Scenario), false);

        MeteoText.setText(GetMeteoDescription(), false);

        // Quality Settings - Flight
        if (QualitySet.RealtimeShadows) {
            // With realtime shadows enabled the sun casts hard shadows with a 30-unit shadow
            // distance; otherwise the sun casts no shadows.
            Master.FindGO(Main.transform, "Sun").GetComponent<Light>().shadows = LightShadows.Hard;
            QualitySettings.shadowDistance = 30;
        } else {
            Master.FindGO(Main.transform, "Sun").GetComponent<Light>().shadows = LightShadows.None;
        }

        // The localized format receives the available aircraft count first, then the total count.
        AvailableAircraftsText.text = String.Format(Localization.Get("availableaircrafts"), Master.AircraftsAvailable.Count, Master.Aircrafts.Count);
    }

    public void Scenarios() {
        // An aircraft that is no longer available falls back to F18, which is also saved under the
        // Aircraft key.
        if (!Master.AircraftsAvailable.Any(a => a.ID == Master.Aircraft)) {
            Master.Aircraft = "F18";
            PlayerPrefs.SetString("Aircraft", Master.Aircraft);
        }

        MenuMaster.instance.LoadView("Scenarios");
    }

    
    public void Settings() {
        // Deletes the LastSettings key before the Settings view opens.
        PlayerPrefs.DeleteKey("LastSettings");
        MenuMaster.instance.LoadView("Settings");
    }

    public void Aircrafts() {
        MenuMaster.instance.LoadView("Aircrafts");
    }

    public void Meteo() {
        MenuMaster.instance.LoadView("Meteo");
    }

    public void More() {
        // The Store opens, with an empty ProductID and this view as the return target, as soon as
        // one aircraft is unavailable. Moregames opens only when every aircraft and the FlightSim
        // scenario are available.
        foreach (AircraftItem ai in Master.Aircrafts) {
            if (!Master.AircraftsAvailable.Contains(ai)) {
                MenuViewStore.ProductID = string.Empty;
                MenuViewStore.SourceView = MenuMaster.instance.ActiveMenuView.name;
                MenuMaster.instance.LoadView("Store");
                return;
            }
        }

        if (!Master.ScenariosAvailable.Any(a => a.ID == "FlightSim")) {
            MenuViewStore.ProductID = string.Empty;
            MenuViewStore.SourceView = MenuMaster.instance.ActiveMenuView.name;
            MenuMaster.instance.LoadView("Store");
            return;
        }

        MenuMaster.instance.LoadView("Moregames");
    }

    public void Aircraft() {
        MenuMaster.instance.LoadView("Hangar");
    }

    public void Missions() {
        MenuMaster.instance.LoadView("Missions");
    }

    public void Exit() {
        MenuMaster.instance.LoadView("Exit");
    }

    public void Profile() {
        MenuMaster.instance.LoadView("Profile");
    }

    public void Competition() {
        // Competition uses play box 9902 with a random aircraft, logs the start events, and loads
        // the Loading view immediately.
        Master.SelectedPlayBox = PlayBox.PlayBoxes.FirstOrDefault(a => a.ID == "9902");
        Master.Aircraft = Master.GetRandomAircraft();

        RAnalytics.DesignEvents("PLAY", "StartType", Master.SelectedPlayBox.playBoxType.ToString(), Master.SelectedPlayBox.levelName, null);
        RAnalytics.DesignEvents("PLAY", "StartAirplane", Master.Aircraft, Master.SelectedPlayBox.playBoxType.ToString(), null);

        MenuMaster.instance.LoadViewImmediate("Loading");
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Exit();
        }
    }

    string GetMeteoDescription() {
        // The stored fraction of a day is multiplied by 24 and rounded; the default 0.5 gives
        // 12:00.
        string time = string.Format("{0} UTC {1:00}:00", Localization.Get("TIME"), Mathf.RoundToInt(PlayerPrefs.GetFloat("weathertime", 0.5f) * 24));
        string clouds = string.Empty;
        // The cloud fraction is mapped to five steps. The default 0.2 gives 0.8, which rounds to
        // 1, meaning few clouds; any result outside 0 to 4 leaves this line empty.
        switch (Mathf.RoundToInt(PlayerPrefs.GetFloat("weatherclouds", 0.2f) * 4)) {
            case 0: clouds = Localization.Get("meteo_CLOUDSNONE"); break;
            case 1: clouds = Localization.Get("meteo_CLOUDSFEW"); break;
            case 2: clouds = Localization.Get("meteo_CLOUDSSCATTERED"); break;
            case 3: clouds = Localization.Get("meteo_CLOUDSBROKEN"); break;
            case 4: clouds = Localization.Get("meteo_CLOUDSOVERCAST"); break;
        }

        string type = string.Empty;
        // Weather type uses the same five-step mapping, and the default 0 gives normal weather.
        switch (Mathf.RoundToInt(PlayerPrefs.GetFloat("weathertype", 0f) * 4)) {
            case 0: type = Localization.Get("meteo_NORMAL"); break;
            case 1: type = Localization.Get("meteo_FOG"); break;
            case 2: type = Localization.Get("meteo_RAIN"); break;
            case 3: type = Localization.Get("meteo_STORM"); break;
            case 4: type = Localization.Get("meteo_SNOW"); break;
        }

        return string.Format("{0}\n{1}\n{2}", time, clouds, type);
    }
}

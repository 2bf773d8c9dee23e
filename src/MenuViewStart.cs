/*
 * Fills the pre-flight briefing screen and then starts the level or leaves it. InitView sets the
 * control sliders from Master, lists stored competition landing scores, picks the weather and
 * writes the briefing text. StartLevel later reads the sliders back into Master, then calibrates
 * input, starts the mission and resumes input.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Random = UnityEngine.Random;

public class MenuViewStart : MenuView {

    public GameObject Settings;
    public GameObject Settings1;
    public UISlider SldControls;
    public UISlider SldMode;

    public UILabel FullTitleAndNumber;
    public UILabelWriter briefingText;

    public UILabel LblText1;
    public UILabel LblText2;

    public MenuWeatherManager menuWeatherManager;

    /// <summary>
    /// Startet Sound (wird von Unity Framework automatisch aufgerufen)
    /// </summary>
    private void Start() {
        MenuMusic.instance.PlayClip(2);
    }

    /// <summary>
    /// Initialisiert die gesamte Ansicht
    /// </summary>
    public override void InitView() {
        base.InitView();
        if (!Level.ActiveLevel.IsTutorial && !Master.RemoteControlled) {
            Settings.SetActive(true);
            // A slider value of 1 means full controls or simulation mode and 0 means the other
            // setting; StartLevel reads these back by comparing with exactly 1f.
            SldControls.value = Master.ControlModeFull ? 1 : 0;
            SldMode.value = Master.ControlModeSimulation ? 1 : 0;
        } else {
            Settings.SetActive(false);
        }

        Settings1.SetActive(!Master.RemoteControlled && !Master.IsStandalone);

        if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Competition) {
            var scoreCount = 0;
            // scoreCount ends as the highest unbroken index from 1 that has a saved key, capped at
            // 10, so saved keys 1, 2 and 4 give 2.
            for (var i = 1; i <= 10; i++) {
                if (!PlayerPrefs.HasKey("LandScore" + i +
                                        Social.localUser.id)) break;
                scoreCount = i;
            }

            var shownScores = 1;

            // Scores are listed from the highest index down. With scoreCount 8, indices 8 to 4 go
            // into LblText1 and indices 3 to 1 go into LblText2.
            for (var i = scoreCount; i >= 1; i--) {
                var score = PlayerPrefs.GetInt("LandScore" + i +
                                               Social.localUser.id, 0);
                if (shownScores > 5)
                    LblText2.text += string.Format(Master.AppCulture, "{0:00}: [b]{1:#,##0}[/b] pts\n", i,
                        score);
                else
                    LblText1.text += string.Format(Master.AppCulture, "[FFFFFF]{0:00}: [b]{1:#,##0}[/b] pts\n", i,
                        score);
                shownScores++;
            }

            menuWeatherManager.initRandom(false);
        } else if ((Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.FreeFlight || Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.FlightSimulator) && Master.WeatherEngine == "random") {
            menuWeatherManager.initRandom(false);
        } else {
            menuWeatherManager.initFromWeatherCondition(Master.SelectedPlayBox.weather, false);
        }

      // Tutorials name the play box's own aircraft, while other boxes with an aircraft name the
      // aircraft the player selected.
      if (!string.IsNullOrEmpty(Master.SelectedPlayBox.aircraft)) {
        if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Tutorials) {
          briefingText.setText(string.Format("[b]{0} // {1}[/b]\n{2}", Master.SelectedPlayBox.Title,    Master.SelectedPlayBox.AircraftItem.Name, Master.SelectedPlayBox.BoxDescription), true);
        } else {
          briefingText.setText(string.Format("[b]{0} // {1}[/b]\n{2}", Master.SelectedPlayBox.Title, Master.SelectedAircraftItem.Name,Master.SelectedPlayBox.BoxDescription), true);
        }
      } else if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Competition) {
        briefingText.setText(Master.SelectedPlayBox.BoxDescription, true);
      } else {
        var item = Master.SelectedAircraftItem;

        briefingText.setText(string.Format("[b]{0} // {1}[/b]\n{2}", Master.SelectedPlayBox.Title, item.Name,Master.SelectedPlayBox.BoxDescription), true);
      }
      FullTitleAndNumber.text = "[b]BRIEFING[/b] " + Master.SelectedPlayBox.FullTitleAndNumber;

      if (AdController.Instance != null) {
        if (Master.Ads && Master.LiteVersion) {
          AdController.Instance.ShowInterstitial("game_start", null);
        }
      }
    }

    /// <summary>
    /// Makes repeated StartLevel calls on this view do nothing after the first one.
    /// </summary>
    private bool started;
    public void StartLevel() {
        if (!started) {
            started = true;
            // Tutorials keep the current full-control setting, but the simulation setting is
            // always copied from its slider.
            if (!Level.ActiveLevel.IsTutorial) Master.ControlModeFull = SldControls.value == 1f;

            Master.ControlModeSimulation = SldMode.value == 1f;

            // Input is calibrated before the mission starts and resumed after it has started.
            InputManager.ActiveInputManager.SetCalibration();
            Level.ActiveLevel.StartMission();
            InputManager.ActiveInputManager.SetResumed();
        }
    }

    public void Home() {
      // Under remote control, Home does nothing and the menu scene is not loaded.
      if (Master.RemoteControlled) {
        return;
      }
      if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Competition) {
        Master.ActiveMenu = "Home";
      }
      else {
        Master.ActiveMenu = "Missions";
      }

      MenuMaster.PlaySceneLevel("menu");
        
    }
}

/*
 * End-of-play results screen. InitView restarts a timer, sets the time scale to 1, shows the
 * game_end banner and interstitial when ads are on, and logs failure analytics. Update waits two
 * seconds, calls activate to fill in the summary, and fades the panel in over the next second. It
 * then freezes time and disables itself. The Home, Restart and Replay buttons do nothing when
 * remote controlled; otherwise each logs an event, closes the banner and then changes scene or
 * view.
 */
using System.Linq;
using UnityEngine;

public class MenuViewEnd : MenuView {
    public GameObject SummaryGo;
    public UIPanel SummaryPanel;
    public UILabel FullTitleAndNumber;
    public UILabelWriter briefingText;
    public UILabel LblText1;
    public UILabel LblText2;
    public MenuWeatherManager menuWeatherManager;

    /// <summary>
    /// Seconds counted since InitView using scaled time: 0 to 2 is the wait before the summary
    /// appears, and 2 to 3 is the fade-in.
    /// </summary>
    protected float timeElapsed = 0;

    public override void InitView() {
        base.InitView();
        timeElapsed = 0;
        // The time scale is forced to 1 so that Time.deltaTime advances and the Update timer can
        // run.
        Time.timeScale = 1f;

        if (AdController.Instance != null && Master.Ads) {
            AdController.Instance.ShowBanner("game_end", null);
            AdController.Instance.ShowInterstitial("game_end", null);
        }

        // If the summary is already visible, the fade is skipped: the panel is shown fully, time
        // is frozen and Update stops.
        if (SummaryGo.activeSelf) {
            SummaryPanel.alpha = 1;
            Time.timeScale = 0;
            enabled = false;
        }

        // Design Events
        RAnalytics.DesignEvents("PLAY", "Results", "PlayFailType", 
                Master.SelectedPlayBox.playBoxType.ToString(), Master.SelectedPlayBox.levelName + "_Fail");
        RAnalytics.DesignEvents("PLAY", "Results", "PlayFailAirplane", Master.Aircraft,
                Master.SelectedPlayBox.playBoxType.ToString());

    }

    private void Update() {
        // During the first two seconds only time is accumulated, and the summary stays hidden.
        if (timeElapsed < 2.0f) {
            timeElapsed += Time.deltaTime;
            return;
        }

        // This runs every frame after the wait, but activate does work only while SummaryGo is
        // inactive, so the summary is built once.
        activate();

        if (timeElapsed < 3.0f) {
            timeElapsed += Time.deltaTime;
            // Elapsed time from 2 to 3 seconds maps to alpha 0 to 1; at 2.5 seconds alpha is 0.5.
            SummaryPanel.alpha = Mathf.Min(1, timeElapsed - 2.0f);
        } else {
            SummaryPanel.alpha = 1;
            // Freezing time and disabling this component ends the sequence; Restart sets the time
            // scale back to 1.
            Time.timeScale = 0;
            enabled = false;
        }
    }

    private void activate() {
        if (!SummaryGo.activeSelf) {
            SummaryGo.SetActive(true);
            SummaryPanel.gameObject.SetActive(true);
            
            // A level with no end message falls back to the MissionIncomplete text.
            if (string.IsNullOrEmpty(Level.ActiveLevel.EndMessage)) {
                briefingText.setText(Localization.Get("MissionIncomplete"), false);
            } else {
                briefingText.setText(Localization.Get(Level.ActiveLevel.EndMessage), false);
            }

            FullTitleAndNumber.text = "[b]BRIEFING[/b] " + Master.SelectedPlayBox.FullTitleAndNumber;
            menuWeatherManager.initFromWeatherCondition(Master.SelectedPlayBox.weather, false);

            if (Master.SelectedPlayBox.playBoxType != PlayBox.PlayBoxType.Competition)
                return;

            // count ends as the highest N, up to 10, such that LandScore1 through LandScoreN all
            // exist for the local user; the first missing key stops the scan.
            int count = 0;
            for (int index = 1; index <= 10; index++) {
                if (!PlayerPrefs.HasKey("LandScore" + index + Social.localUser.id))
                    break;
                count = index;
            }
            int shownScores = 1;
            // Scores are listed newest first and appended to the labels' existing text. With count
            // 8, index 8 is orange in LblText1, 7 to 4 are white in LblText1, and 3 to 1 go to
            // LblText2 once shownScores passes 5.
            for (int index = count; index >= 1; index--) {
                int score = PlayerPrefs.GetInt("LandScore" + index + Social.localUser.id, 0);
                if (index == count) {
                    LblText1.text += string.Format(Master.AppCulture, "[FF4500]{0:00}: [b]{1:#,##0}[/b] pts\n", index, score);
                } else if (shownScores > 5) {
                    LblText2.text += string.Format(Master.AppCulture, "{0:00}: [b]{1:#,##0}[/b] pts\n", index, score);
                } else {
                    LblText1.text += string.Format(Master.AppCulture, "[FFFFFF]{0:00}: [b]{1:#,##0}[/b] pts\n", index, score);
                }
                ++shownScores;
            }
        }
    }

    public void Home() {
        if (Master.RemoteControlled)
            return;

        RAnalytics.DesignEvents("PLAY", "ResultsMenu", Master.SelectedPlayBox.playBoxType.ToString(),
                Master.SelectedPlayBox.levelName + "_Menu", null);

        // Competition returns to the Home menu and other play boxes return to Missions; ActiveMenu
        // is set before the menu scene loads.
        if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Competition) {
            Master.ActiveMenu = "Home";
        } else {
            Master.ActiveMenu = "Missions";
        }

        AdController.Instance.CloseBanner("game_end");
        MenuMaster.PlaySceneLevel("menu");
    }

    public void Restart() {
        if (Master.RemoteControlled)
            return;

        RAnalytics.DesignEvents("PLAY", "ResultsRestart", Master.SelectedPlayBox.playBoxType.ToString(),
            Master.SelectedPlayBox.levelName + "_Retry", null);

        Resources.UnloadUnusedAssets();
        // The summary froze time at 0, so the time scale must be restored before replaying.
        Time.timeScale = 1;

        if (Master.SelectedPlayBox.randomAircraft) {
            //Restart, Refresh random aircraft
            Master.Aircraft = Master.GetRandomAircraft();
        }


        AdController.Instance.CloseBanner("game_end");
        MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
    }

    public void Replay() {
        if (Master.RemoteControlled)
            return;

        RAnalytics.DesignEvents("PLAY", "ResultsReplay", Master.SelectedPlayBox.playBoxType.ToString(),
            Master.SelectedPlayBox.levelName + "_Replay", null);

        // This builds the summary even if Replay is pressed before the two-second wait ends, and
        // shows it at full opacity.
        activate();
        SummaryPanel.alpha = 1;
        AdController.Instance.CloseBanner("game_end");
        MenuMaster.instance.LoadView("Replay");
    }
}

// Tutorials 0-5 in scene0: each from its first message to its end, as the briefing starts it and the player answers each step.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class LevelJobs : Fresh
{
    protected Aircraft A { get { return Level.ActiveLevel.ActiveAircraft; } }
    protected int Step { get { return Level.ActiveLevel.CurrentStepIndex; } }

    // As the mission list and Loading do: the box's scene, then Play on the briefing.
    protected Level Play(string id, bool program = true)
    {
        if (program) { StartProgram("--platform", "WindowsPlayer"); Type("seconds 3"); }
        InputKeys.Load();
        Master.SelectedPlayBox = PlayBox.PlayBoxes.Single(b => b.ID == id);
        MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
        Assert.Contains("view: Start", Type("seconds 1", "show"));
        Type("click Start/Play", "frames 1");
        return Level.ActiveLevel;
    }

    // Runs the game until the condition holds (at most the given seconds).
    protected void Until(Func<bool> done, float seconds = 30)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) Type("frames 6");
        Assert.True(done(), "step " + Step + " at " + Level.ActiveLevel.LevelTime + " " + A.Stato + " alt " + A.Altitude + " v " + A.Velocita + " p " + A.Potenza);
    }

    protected void UntilStep(int step, float seconds = 30) { Until(() => Step >= step, seconds); }

    // Flown by hand to ARP1's runway (or the airport at arp), northbound, then the brakes once down.
    protected void LandAtArp1(Vector3 arp = default)
    {
        FlyApproach(() => arp + new Vector3(0, 2, -1300), 0, true);
        Type("key B down");
    }

    // Puts the aircraft in flight, wings level, heading along its velocity's ground track.
    protected void Place(Vector3 at, Vector3 velocity)
    {
        A.transform.eulerAngles = new Vector3(0, Mathf.Atan2(velocity.x, velocity.z) * Mathf.Rad2Deg, 0);
        A.GetComponent<Rigidbody>().velocity = velocity;
        A.SetPosition(at);
        A.Stato = eAereoState.INVOLO;
    }

    // Keeps the aircraft flying level at a point (a holding pattern by hand) until the step is reached.
    protected void Hold(Func<Vector3> at, int step)
    {
        while (Step < step && Master.GameState == eGameState.PLAYING)
        {
            A.SetPosition(at());
            A.transform.eulerAngles = Vector3.zero;
            A.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 100);
            Type("seconds 1");
        }
    }
}

public class TutorialTests : LevelJobs
{
    // Tutorials 4 and 5, steps 4-6: throttle back, gear down, two notches of flaps, each as its message asks.
    void AnswerApproachSetup()
    {
        Type("key X down", "seconds 3", "key X up");
        UntilStep(5, 2);
        Type("key G tap");
        UntilStep(6, 10);
        Type("key V tap", "key V tap");
        UntilStep(7, 5);
    }

    [Fact]
    public void Tutorial0_from_the_start_offer_crash_restart_then_launch_fly_and_land_and_the_next_level_has_the_controls_set_in_Settings()
    {
        Master.ActiveMenu = null;
        Master.SelectedPlayBox = null;
        StartProgram("--platform", "WindowsPlayer");
        string menu = Type("seconds 3", "show");
        Assert.True(menu.Contains("view: TutorialStart"), menu);
        Type("click TutorialStart/Play", "seconds 1", "click StartPanel/Play", "seconds 1", "click Start/Play", "frames 1");
        Assert.Equal("Level_Tutorial0", Master.SelectedPlayBox.levelName);
        Assert.Contains(Localization.Get("msg_tutorial00_10").Substring(0, 10), Type("seconds 2", "show"));
        UntilStep(1);
        Type("key S down", "seconds 5", "key S up");
        UntilStep(2, 2);
        Type("click InGame/Launch", "seconds 3");   // launched, no pull-up: into the sea
        Assert.Equal(2, Step);                  // still on the catapult: no "Good launch!" yet
        Until(() => Master.GameState == eGameState.GAMEOVER, 30);
        Type("seconds 4", "click End/Restart", "seconds 1", "click Start/Play", "frames 1");
        Assert.Equal(0, Step);
        UntilStep(1);
        Type("key S down", "seconds 5", "key S up");
        UntilStep(2, 2);
        Type("click InGame/Launch", "seconds 5", "axis Vertical -0.3", "seconds 2", "axis Vertical 0");
        UntilStep(3);
        Type("seconds 3", "key G tap");
        UntilStep(6, 40);                       // gear up, radar messages
        A.SetPosition(new Vector3(0, 600, -11000));
        UntilStep(7, 2);
        Type("key X down", "seconds 3", "key X up");
        UntilStep(8, 2);
        Type("key G tap");
        Hold(() => new Vector3(0, 600, -9000), 11);
        LandAtArp1();
        Until(() => Master.GameState == eGameState.WIN, 60);
        Assert.Contains("view: Win", Type("seconds 1", "show"));
        // Full controls chosen in Settings reach the next level in the same run, not the tutorial's simple ones.
        Type("click Win/Home", "seconds 3", "click Missions/Back", "seconds 1", "click Home/Settings", "seconds 1", "click Settings/ControlFull", "click Settings/Back",
            "seconds 1", "click Home/Competition", "seconds 1", "click StartPanel/Play", "seconds 2");
        Assert.Contains("ControlsFull(Clone)", Type("show"));
    }

    [Fact]
    public void Tutorial1_hides_the_controls_and_shows_the_view_button_to_switch_views()
    {
        Play("0002");
        Assert.True(A.ControlsDisabled);
        Assert.False(Level.ActiveLevel.SingleControls["Throttle"].gameObject.activeSelf);
        Assert.False(Level.ActiveLevel.SingleControls["View"].gameObject.activeSelf);
        UntilStep(12, 120);
        Assert.True(Level.ActiveLevel.SingleControls["View"].gameObject.activeSelf);
        Type("seconds 1", "click InGame/View");
        UntilStep(13, 2);
        Type("click InGame/View");
        UntilStep(14, 2);
        Type("click InGame/View");
        Until(() => Master.GameState == eGameState.WIN, 2);
    }

    [Fact]
    public void Tutorial2_throttle_airbrake_and_gear_lessons()
    {
        Play("0003");
        UntilStep(4, 40);
        Assert.True(Level.ActiveLevel.SingleControls["Throttle"].gameObject.activeSelf);
        Type("key S down");
        UntilStep(5, 40);
        Type("key S up", "key X down");
        UntilStep(7, 40);
        Type("key X up");
        UntilStep(8, 20);
        Type("key B down");
        UntilStep(9, 60);
        Type("key B up");
        UntilStep(11, 30);
        Type("key G tap");
        UntilStep(13, 30);
        Type("key G tap");
        Until(() => Master.GameState == eGameState.WIN, 30);
    }

    [Fact]
    public void Tutorial3_pitch_and_roll_lessons_then_the_flying_frames()
    {
        Play("0004");
        UntilStep(2, 30);
        Type("axis Vertical 0.15");
        UntilStep(3, 40);
        Type("axis Vertical 0");
        UntilStep(4, 40);
        Type("axis Vertical -0.3");
        Until(() => A.Altitude > 1790, 40);
        Type("axis Vertical 0");
        UntilStep(6, 60);
        Type("axis Vertical 0");
        UntilStep(7, 20);
        Type("axis Horizontal 0.5");
        Until(() => A.transform.eulerAngles.y > 30 && A.transform.eulerAngles.y < 180, 40);
        Type("axis Horizontal 0");
        UntilStep(9, 60);
        Type("axis Horizontal -0.5");
        Until(() => A.transform.eulerAngles.y > 180 && A.transform.eulerAngles.y < 358, 40);
        Type("axis Horizontal 0");
        UntilStep(12, 30);
        Transform frame = Level.ActiveLevel.GetComponentInChildren<FlyingRect>().transform;
        for (int i = 0; i < 400 && Master.GameState == eGameState.PLAYING; i++)
        {
            // The stick by what the HUD shows: the nose toward the frame's centre, wings banked toward its bearing.
            Vector3 to = frame.position - A.transform.position, e = A.transform.eulerAngles;
            float pitch = Mathf.Atan2(to.y, new Vector2(to.x, to.z).magnitude) * Mathf.Rad2Deg;
            float roll = Mathf.Clamp(Mathf.DeltaAngle(e.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg) * 3, -35, 35);
            Type(string.Format(CultureInfo.InvariantCulture, "axis Vertical {0}", Mathf.Clamp((pitch + Mathf.DeltaAngle(0, e.x)) * -0.15f, -1, 1)),
                string.Format(CultureInfo.InvariantCulture, "axis Horizontal {0}", Mathf.Clamp((roll + Mathf.DeltaAngle(0, e.z)) * 0.04f, -1, 1)), "frames 15");
        }
        Assert.Equal(eGameState.WIN, Master.GameState);
    }

    [Fact]
    public void Tutorial4_radar_to_the_airbase_approach_setup_and_landing()
    {
        Play("0005");
        Assert.Equal("ARP1", RW_NavigationManager.instance.CurrentIdent);   // the radar points at the step's target
        UntilStep(4, 60);
        AnswerApproachSetup();
        LandAtArp1();
        Until(() => Master.GameState == eGameState.WIN, 60);
    }

    [Fact]
    public void Tutorial5_carrier_landing_then_back_to_the_menu_on_Islands()
    {
        Play("0006");
        Assert.Equal("CAR", RW_NavigationManager.instance.CurrentIdent);
        UntilStep(4, 80);
        AnswerApproachSetup();
        Hold(() => Level.ActiveLevel.ActiveCarrier.transform.position + new Vector3(0, 600, -8000), 11);
        Type("key F tap", "key F tap");
        LandOnCarrier();
        Until(() => Master.GameState == eGameState.WIN, 30);
        Type("seconds 4", "click Win/Next", "seconds 2");
        Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("Islands", Master.Scenario);
        Assert.Contains("view: Scenarios", Type("seconds 1", "show"));
    }
}

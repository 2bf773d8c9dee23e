// Flying a level: a play box's scene is loaded as Loading does, the briefing started, and the aircraft flown with keys or the cockpit controls.
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests : Fresh
{
    /// <summary>
    /// Read anew on every use, because each Play loads the level again and the active aircraft
    /// changes.
    /// </summary>
    Aircraft A { get { return Level.ActiveLevel.ActiveAircraft; } }

    // As MenuViewMissions/Loading: select the box, open its scene, press Play on the briefing.
    Level Play(string id, string aircraft = "F18", string platform = "WindowsPlayer", string purchase = null)
    {
        StartProgram("--platform", platform);
        // A purchase is recorded and restored after the start, so a paid aircraft can be assigned
        // before the level loads.
        if (purchase != null) { Billing.TestPurchase(purchase); Master.StoreManager.Restore(); }
        // The menu scene must be up within three seconds before the box is chosen.
        Assert.Contains("scene: menu", Type("seconds 3", "show"));
        Master.Aircraft = aircraft;
        // The key load comes before the box is chosen, so every flight starts from the same
        // bindings.
        InputKeys.Load();   // the default keys (another test may have rebound them)
        Master.SelectedPlayBox = PlayBox.PlayBoxes.Single(b => b.ID == id);
        // Opening the box's scene through PlaySceneLevel must show the briefing view Start within
        // a second.
        MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
        Assert.Contains("view: Start", Type("seconds 1", "show"));
        if (platform == "Android") Type("tilt 0 0 -0.5");   // the phone held as it is flown: Start/Play calibrates there
        // Play on the briefing must switch the game state to PLAYING within half a second.
        Type("click Start/Play", "seconds 0.5");
        Assert.Equal(eGameState.PLAYING, Master.GameState);
        return Level.ActiveLevel;
    }

    // Puts the aircraft on a glide: at a point, heading, speed, gear down.
    void Final(Vector3 at, float heading, Vector3 velocity, bool gear = true)
    {
        // Lowering the gear takes its travel time, so 4.5 s are run before the pose is set. A pose
        // without gear is set at once.
        if (gear) { A.AnimLandingGear(true); Type("seconds 4.5"); }
        A.transform.eulerAngles = new Vector3(0, heading, 0);
        A.GetComponent<Rigidbody>().velocity = velocity;
        A.SetPosition(at);
        // The state is forced to INVOLO and the throttle set to 40%, so every glide starts from
        // the same power.
        A.Stato = eAereoState.INVOLO;
        InputManager.ActiveInputManager.setPotenza(0.4f);
    }

    [Fact]
    public void Runway_takeoff_with_keys_then_gear_up_and_free_flight()
    {
        Play("0111");
        // The sequence rolls, rotates on a -0.5 vertical axis and then taps G. Afterwards the gear
        // must read UP, the level must be at step 1 and the altitude above 50.
        Type("key S down", "seconds 2", "key S up", "seconds 11", "axis Vertical -0.5", "seconds 1", "axis Vertical 0", "seconds 2", "key G tap", "seconds 5");
        string shown = Type("show");
        Assert.Contains("state: INVOLO", shown);
        Assert.Contains("gear: UP", shown);
        Assert.Equal(1, Level.ActiveLevel.CurrentStepIndex);
        Assert.True(A.Altitude > 50);
    }

    [Fact]
    public void Climb_and_turn_with_the_touch_throttle_and_tilt()
    {
        Play("0115", "F18", "Android");
        // The Android controls replace keys. A z tilt of -0.65 against the -0.5 held at
        // calibration raises the nose, so the aircraft must be above 450 after full throttle.
        Type("slider Throttle 1", "tilt 0 0 -0.65", "seconds 2", "tilt 0 0 -0.5", "seconds 3");
        Assert.True(A.Potenza > 0.99f);
        Assert.True(A.transform.position.y > 450);
        // A y tilt of 0.3 turns the aircraft. DeltaAngle measures the heading change across the
        // 0/360 boundary and must exceed 10 degrees.
        Type("tilt 0 0.3 -0.5", "seconds 2", "tilt 0 0 -0.5", "seconds 3");
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(0, A.transform.eulerAngles.y)) > 10);
        // Moving the slider to 0.5 must bring Potenza to at most 0.51 within one second.
        Type("slider Throttle 0.5", "seconds 1");
        Assert.True(A.Potenza < 0.51f);
    }

    [Fact]
    public void Catapult_launch_from_the_carrier()
    {
        Play("0113");
        // Box 0113 starts in LANCIOPRONTO, and the Launch button fires the catapult.
        Assert.Equal(eAereoState.LANCIOPRONTO, A.Stato);
        Type("key S down", "seconds 2", "key S up", "click InGame/Launch", "seconds 5", "axis Vertical -0.3", "seconds 2", "axis Vertical 0", "seconds 20");
        Assert.Equal(eAereoState.INVOLO, A.Stato);
        Assert.Equal(1, Level.ActiveLevel.CurrentStepIndex);
    }

    [Fact]
    public void Carrier_approach_flown_by_hand_with_the_radar_key_catches_a_wire_and_is_held_on_deck()
    {
        // The carrier's transform is kept so that stop points are compared in carrier coordinates.
        Transform c = Play("0114").ActiveCarrier.transform;
        Type("key R tap");   // the radar key: the airport, then back to the carrier
        Assert.Equal("ARP1", RW_NavigationManager.instance.CurrentIdent);
        Type("key R tap");
        LandOnCarrier();
        Assert.Equal(eAereoState.INPONTE, A.Stato);
        Type("seconds 8");
        // Eight seconds after the touch, a wire from 1 to 4 holds the aircraft and the level is at
        // step 2.
        Assert.InRange(A.WireNumber, 1, 4);
        Assert.Equal(2, Level.ActiveLevel.CurrentStepIndex);
        Vector3 stopped = c.InverseTransformPoint(A.transform.position);
        string shown = Type("seconds 5", "show");   // the wire holds it where it stopped
        Assert.Contains("state: APPONTATO", shown);
        Assert.Contains("wire: " + A.WireNumber, shown);
        // Five seconds later the position in carrier coordinates has moved less than 1 m, and the
        // stop lies between -80 and 165 on the carrier's z axis.
        Assert.InRange(Vector3.Distance(stopped, c.InverseTransformPoint(A.transform.position)), 0, 1);
        Assert.InRange(stopped.z, -80, 165);
    }

    [Fact]
    public void Deck_touch_with_the_gear_up_crashes_and_ends_the_game()
    {
        Play("0116");
        Transform c = Level.ActiveLevel.ActiveCarrier.transform;
        // The start is 200 m behind and 28 m above in carrier coordinates, on the carrier's
        // heading, moving 90 forward and 3 down with the gear up. After six seconds the aircraft
        // has exploded and the end view shows msg_crash.
        Final(c.TransformPoint(new Vector3(0, 28, -200)), c.eulerAngles.y, c.forward * 90 + Vector3.down * 3, false);
        Type("seconds 6");
        Assert.Equal(eAereoState.ESPLOSO, A.Stato);
        Assert.Contains("view: End", Type("seconds 3", "show"));
        Assert.Equal("msg_crash", Level.ActiveLevel.EndMessage);
    }

    [Fact]
    public void Diving_into_the_sea_crashes_and_the_wreck_stays_where_it_hit()
    {
        Play("0115");
        Type("axis Vertical 0.4", "seconds 2", "axis Vertical 0");
        // Frames run one at a time, at most 900, until ESPLOSO, so the position read is the point
        // of impact.
        for (int i = 0; i < 900 && A.Stato != eAereoState.ESPLOSO; i++) Type("frames 1");
        Vector3 hit = A.transform.position;
        // The impact is within 5 m of sea level. Five seconds into the end view the wreck has
        // moved less than 1 m.
        Assert.InRange(hit.y, -5, 5);
        Assert.Contains("view: End", Type("seconds 5", "show"));
        Assert.InRange(Vector3.Distance(hit, A.transform.position), 0, 1);
    }

    [Fact]
    public void Airport_approach_flown_by_hand_lands_and_stops_at_the_base()
    {
        Play("0112");
        FlyApproach(() => new Vector3(0, 2, 1300), 180, true);   // the start faces the runway from its north end
        Assert.Equal(eAereoState.ATERRA, A.Stato);
        // After the landing, holding B for 25 s must bring the aircraft to ATTERRATOBASE at ARP1
        // and the level to step 2.
        Type("key B down", "seconds 25");
        Assert.Equal(eAereoState.ATTERRATOBASE, A.Stato);
        Assert.Equal("ARP1", A.AtterratoIn);
        Assert.Equal(2, Level.ActiveLevel.CurrentStepIndex);
    }

    [Fact]
    public void Pause_and_resume_stop_and_restart_the_clock_and_Restart_reloads_the_level_at_the_briefing()
    {
        Play("0115");
        // The clock is read after one second of pause and must not move during the next second.
        // Resume must make it run again.
        Type("click InGame/Pause", "seconds 1");
        float t = Level.ActiveLevel.LevelTime;
        Type("seconds 1");
        Assert.True(Master.Paused);
        Assert.Equal(t, Level.ActiveLevel.LevelTime);
        Assert.Contains("view: InGame", Type("click Pause/Resume", "seconds 1", "show"));
        Assert.True(Level.ActiveLevel.LevelTime > t);
        // Restart from the pause view returns to the briefing with the state INTRO and LevelTime
        // back at 0.
        Assert.Contains("view: Start", Type("click InGame/Pause", "seconds 0.5", "click Pause/Restart", "seconds 1", "show"));
        Assert.Equal(eGameState.INTRO, Master.GameState);
        Assert.Equal(0, Level.ActiveLevel.LevelTime);
    }

    [Fact]
    public void Restart_from_the_end_view_reloads_the_level_at_the_briefing()
    {
        Play("0115");
        // GameOver is called directly. Four seconds later the end view's Restart reloads the level
        // at the briefing, with CurrentStepIndex at -1.
        Level.ActiveLevel.GameOver("msg_crash");
        Type("seconds 4", "click End/Restart", "seconds 1");
        Assert.Contains("view: Start", Type("show"));
        Assert.Equal(eGameState.INTRO, Master.GameState);
        Assert.Equal(-1, Level.ActiveLevel.CurrentStepIndex);
    }

    // Pause, then Exit on the pause view; returns what show prints once the summary is in.
    string Exit() { return Type("click InGame/Pause", "seconds 0.5", "click Pause/Exit", "seconds 3", "show"); }

    [Fact]
    public void Exit_from_the_pause_view_wins_the_free_flight_step_and_loses_a_step_before_it()
    {
        // Box 0115 starts on its free-flight step, so Exit wins and shows the summary text. Box
        // 0111 has a step before it, so Exit ends in GAMEOVER.
        Play("0115");
        Assert.Contains("label MenuMaster/Win/Summary/Text: Mission complete!", Exit());
        Assert.Equal(eGameState.WIN, Master.GameState);
        Play("0111");
        Assert.Contains("view: End", Exit());
        Assert.Equal(eGameState.GAMEOVER, Master.GameState);
    }

    [Fact]
    public void Flaps_lower_the_stall_speed_the_airbrake_slows_idle_stalls_and_the_nose_down_recovers()
    {
        Play("0115");
        // Two V taps give flaps 20 and lower the stall speed from 80 to 74. Two F taps undo them,
        // and holding B gives full airbrake, which must cut the speed by more than 30 in three
        // seconds.
        Assert.Contains("flaps: 20 stall speed: 74 airbrake: 0%", Type("key V tap", "key V tap", "seconds 1", "show"));
        float v = A.Velocita;
        Assert.Contains("flaps: 0 stall speed: 80 airbrake: 100%", Type("key F tap", "key F tap", "key B down", "seconds 3", "show"));
        Assert.True(A.Velocita < v - 30);
        // X held with a slight pull gives throttle 0 and the STALL flag, and the vertical velocity
        // turns negative.
        Assert.Contains("throttle: 0% flaps: 0 stall speed: 80 airbrake: 100% STALL", Type("key X down", "axis Vertical -0.2", "seconds 3", "show"));
        Assert.True(A.Velocity.y < 0);   // nose up, it sinks
        // Brake and X are released, S is held, and the stick pushes down and then pulls back.
        // After that there must be no STALL flag, the state must be INVOLO and the speed above
        // StallSpeed.
        string shown = Type("key B up", "key X up", "key S down", "axis Vertical 0.5", "seconds 2", "axis Vertical 0", "seconds 3", "axis Vertical -0.3", "seconds 2", "axis Vertical 0", "seconds 3", "show");
        Assert.DoesNotContain("STALL", shown);
        Assert.Contains("state: INVOLO", shown);
        Assert.True(A.Velocita > A.StallSpeed);
    }

    [Fact]
    public void Out_of_fuel_the_engine_gives_no_thrust()
    {
        Play("0115");
        // With only 5 fuel left, three seconds of S empty the tank and Potenza falls to 0.
        A.FuelLeft = 5;
        Type("key S down", "seconds 3");
        Assert.Equal(0, A.FuelLeft);
        Assert.Equal(0, A.Potenza);
    }

    [Fact]
    public void Win_and_game_over_count_once()
    {
        Play("0115");
        Level l = Level.ActiveLevel;
        // A second Win and a later GameOver change nothing: the state stays WIN and the message
        // stays MissionComplete.
        l.Win();
        l.Win();
        l.GameOver("msg_crash");
        Assert.Equal(eGameState.WIN, Master.GameState);
        Assert.Equal("MissionComplete", l.EndMessage);
    }

    [Fact]
    public void Fuel_burns_with_the_throttle()
    {
        Play("0115");
        InputManager.ActiveInputManager.setPotenza(1);
        // At full throttle, two seconds must burn between 1.8 and 2.2 times FuelBurnFactor, which
        // is 10% either side of twice that factor.
        float before = A.FuelLeft;
        Type("seconds 2");
        Assert.InRange(before - A.FuelLeft, A.FuelBurnFactor * 1.8f, A.FuelBurnFactor * 2.2f);
    }

    [Fact]
    public void The_gear_travels_for_its_time_and_is_not_raised_on_the_ground()
    {
        Play("0111");
        // On the ground in box 0111 the gear cannot be raised and stays DOWN.
        A.AnimLandingGear(false);
        Assert.Equal(eGearState.DOWN, A.LandingGearState);
        Play("0115");
        A.AnimLandingGear(true);
        Type("seconds " + (A.GearTime - 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal(eGearState.TODOWN, A.LandingGearState);
        Type("seconds 1");
        Assert.Equal(eGearState.DOWN, A.LandingGearState);
    }

    // Each level's own steps flown to its last, free-flight step, which Exit on the pause view ends in a win; Home from the win view goes
    // back to the mission list; Restart, then a dive into the sea ends the level in a game over.
    static readonly string[] takeoff = { "key S down", "seconds 2", "key S up", "seconds 11", "axis Vertical -0.5", "seconds 1", "axis Vertical 0", "seconds 10" };
    [Theory]
    [InlineData("0111")] [InlineData("0112")] [InlineData("0113")] [InlineData("0114")] [InlineData("0115")] [InlineData("0116")]
    [InlineData("0117")] [InlineData("0118")] [InlineData("0119")] [InlineData("0211")] [InlineData("0212")] [InlineData("0213")]
    public void Every_level_flies_to_free_flight_wins_through_exit_and_ends_in_a_game_over_in_the_sea(string id)
    {
        Level l = Play(id);
        // The level class name selects the input that reaches the last step. Runway takeoffs use
        // the shared sequence, the catapult uses Launch, and a taxi takeoff uses a longer roll.
        // Carrier and airport approaches wait and then start from a Final pose.
        switch (l.GetType().Name)
        {
            case "Level_AirportTakeoff": case "Level_StreetTakeoff": Type(takeoff); break;
            case "Level_CarrierTakeoff": Type("key S down", "seconds 2", "key S up", "click InGame/Launch", "seconds 5", "axis Vertical -0.3", "seconds 2", "axis Vertical 0", "seconds 20"); break;
            case "Level_CarrierTakeoffTaxi": Type("key S down", "seconds 6", "key S up", "axis Vertical -0.6", "seconds 2", "axis Vertical 0", "seconds 20"); break;
            case "Level_CarrierFinal": case "Level_CarrierLanding":
                Type("seconds 30");
                Transform c = l.ActiveCarrier.transform;
                // The pose is 175 m behind and 27 m above in carrier coordinates, on the carrier's
                // heading, moving 95 forward and 2 down, with the gear lowered by Final.
                Final(c.TransformPoint(new Vector3(0, 27, -175)), c.eulerAngles.y, c.forward * 95 + Vector3.down * 2);
                Type("seconds 12");
                break;
            case "Level_AirportFinal": case "Level_AirportLanding":
                Type("seconds 40");
                // The pose is at z -1700 and 30 m up, heading 0, moving 85 forward and 2 down.
                // Four V taps set the flaps, then X and B are held.
                Final(new Vector3(0, 30, -1700), 0, new Vector3(0, -2, 85));
                Type("key V tap", "key V tap", "key V tap", "key V tap", "key X down", "seconds 15", "key B down", "seconds 30", "key B up", "key X up");
                break;
        }
        // Every path must end on the last step, a LevelStep_FreeFlight. Exit from there wins, and
        // Home leads back to the mission list.
        Assert.Equal(l.Steps.Count - 1, l.CurrentStepIndex);
        Assert.IsType<LevelStep_FreeFlight>(l.CurrentStep);
        Assert.Contains("view: Win", Exit());
        Assert.Contains("view: Missions", Type("click Win/Home", "seconds 3", "show"));
        // Missions/Play reopens the selected box. A gear-up pose at 60 m and a 0.6 push for five
        // seconds dive into the sea, which must end with msg_crash.
        Type("click Missions/Play", "seconds 2", "click StartPanel/Play", "seconds 3", "click Start/Play", "seconds 0.5");
        Final(new Vector3(3000, 60, -6000), 0, new Vector3(0, 0, 100), false);
        Type("axis Vertical 0.6", "seconds 5", "axis Vertical 0");
        Assert.Equal("msg_crash", Level.ActiveLevel.EndMessage);
        Assert.Contains("view: End", Type("seconds 3", "show"));
        Assert.Contains("view: Missions", Type("click End/Home", "seconds 3", "show"));
    }

    [Theory]
    [InlineData("F35", "aircraft.f35")] [InlineData("HAR", "aircraft.harrier")]
    public void Vertical_take_off_from_the_runway_to_a_hover_then_descend_on_the_throttle_slider_to_a_vertical_landing(string aircraft, string purchase)
    {
        // The vertical aircraft are purchases, so Play restores them before assigning one. The H
        // tap and a 0.8 throttle must put it in vertical mode above 10 m.
        Play("0111", aircraft, purchase: purchase);
        Type("key H tap", "slider Throttle 0.8", "seconds 8");
        Assert.True(A.Vertical);
        Assert.Equal(eAereoState.INVOLO, A.Stato);
        Assert.True(A.Altitude > 10);
        // Sinks at 1.5 to 3 m/s, the pilot's hand on the throttle slider.
        for (float t = A.Potenza; A.Stato == eAereoState.INVOLO && Level.ActiveLevel.LevelTime < 100; )
        {
            float vy = A.GetComponent<Rigidbody>().velocity.y;
            // The loop holds the sink rate between 1.5 and 3 m/s: the throttle drops 0.005 when
            // sinking slower than 1.5 and rises 0.005 when faster than 3, every 0.25 s. For
            // example, a vy of -1.0 gives t - 0.005. It stops when the state leaves INVOLO or at
            // 100 s.
            t += vy > -1.5f ? -0.005f : vy < -3 ? 0.005f : 0;
            Type("slider Throttle " + t.ToString(System.Globalization.CultureInfo.InvariantCulture), "seconds 0.25");
        }
        Type("frames 2");   // the touch-down handler's frame
        Assert.Equal(eAereoState.ATERRA, A.Stato);
        // The touch-down's vertical speed must be between 0.5 and 6, and the landing place must be
        // ARP1.
        Assert.InRange(Level.ActiveLevel.LandingVerticalSpeed, 0.5f, 6);
        Assert.Equal("ARP1", A.AtterratoIn);
        // With the throttle at 0 and B held, the aircraft must stop at speed 0.0.
        Assert.Contains("state: ATERRA speed: 0.0", Type("slider Throttle 0", "key B down", "seconds 4", "show"));
        Assert.Contains("state: ATTERRATOBASE", Type("key H tap", "seconds 2", "show"));   // the vertical mode off, the base's ground rule
    }

    [Fact]
    public void The_F14_swings_its_wings_with_the_wings_key()
    {
        Play("0115", "F14", purchase: "aircraft.f14");
        // Each Y tap moves the wings for five seconds: first to DOWN at -40 degrees, then back to
        // UP at 0.
        Type("key Y tap", "seconds 5");
        Assert.Equal(eGearState.DOWN, A.WingsState);
        Assert.Equal(-40, A.WingsAngle);
        Type("key Y tap", "seconds 5");
        Assert.Equal(eGearState.UP, A.WingsState);
        Assert.Equal(0, A.WingsAngle);
    }

    [Fact]
    public void The_C130s_JATO_fires_once_for_15_seconds()
    {
        Play("0111", "C130", purchase: "aircraft.c130");
        // JATO is pressed after two seconds of S. One second later its power equals MaxJATOPower
        // and is positive. Sixteen seconds later, even after a second press, it is 0, and the
        // aircraft has left ATERRA.
        Type("key S down", "seconds 2", "key S up", "click InGame/JATO", "seconds 1");
        Assert.Equal(A.MaxJATOPower, A.JATOPower);
        Assert.True(A.JATOPower > 0);
        Type("seconds 15", "click InGame/JATO", "seconds 1");
        Assert.Equal(0, A.JATOPower);
        Assert.NotEqual(eAereoState.ATERRA, A.Stato);
    }
}

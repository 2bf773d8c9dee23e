// The flight model's rules, on an aircraft of the host's prefab in its scene, the mission started without the menus.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FlightRuleTests : Fresh
{
    /// <summary>
    /// The player's aircraft and its Rigidbody, set by Air and used by every test that follows it.
    /// </summary>
    Aircraft a;
    Rigidbody rb;

    void Air(string id, string briefing = "frames 2")
    {
        // The program starts as a Windows player with the F18. The box's scene is loaded directly,
        // the briefing input is typed and StartMission is called, so no menu step runs before the
        // mission.
        StartProgram("--platform", "WindowsPlayer");
        Master.Aircraft = "F18";
        Master.SelectedPlayBox = PlayBox.PlayBoxes.Single(b => b.ID == id);
        SceneManager.LoadNow(Master.SelectedPlayBox.sceneName);
        Type(briefing);
        Level.ActiveLevel.StartMission();
        a = Level.ActiveLevel.ActiveAircraft;
        rb = a.GetComponent<Rigidbody>();
    }

    // One frame with a fixed step, level at speed v and height y (0 keeps it) with the throttle, airbrake and gear given.
    void Frame(float v, float y, float brake = 0, bool gear = false)
    {
        // A zero attitude and a pure forward velocity mean the drag and lift formulas see exactly
        // the speed v. A height of 0 skips the repositioning and keeps the current height.
        a.transform.eulerAngles = Vector3.zero;
        rb.velocity = Vector3.forward * v;
        if (y > 0) a.SetPosition(new Vector3(0, y, 0));
        a.altitudeTimeLeft = 0;
        a.AirBrake = brake;
        // The airbrake is set both on the aircraft and on the input manager, so the step reads the
        // same value from either.
        InputManager.ActiveInputManager.setAirbrake(brake);
        a.LandingGearState = gear ? eGearState.DOWN : eGearState.UP;
        // Frames are typed one at a time until fixedTime changes, so the checks read the state
        // after the first fixed step that follows the setup.
        for (float t = Time.fixedTime; Time.fixedTime == t; ) Type("frames 1");
    }

    /// <summary>
    /// The tolerance is 1% of the expected value plus 0.001, so an expected 0 still allows a small
    /// residue. For example, an expected 100 accepts 98.999 to 101.001.
    /// </summary>
    static void Near(double expected, double actual) { Assert.InRange(actual, expected - System.Math.Abs(expected) * 0.01 - 1e-3, expected + System.Math.Abs(expected) * 0.01 + 1e-3); }

    [Fact]
    public void The_aircraft_waits_at_its_start_pose_through_the_briefing_and_leaves_it_at_its_start_speed()
    {
        Air("0115", "seconds 3");
        Level l = Level.ActiveLevel;
        // After the three-second briefing and StartMission, the position is still exactly the
        // level's start point. One frame later the speed is StartSpeed within 1% and the aircraft
        // is flying.
        Assert.Equal(new Vector3(l.StartX, l.StartY, l.StartZ), a.transform.position);
        Type("frames 1");
        Near(l.StartSpeed, rb.velocity.magnitude);
        Assert.Equal(eAereoState.INVOLO, a.Stato);
    }

    [Fact]
    public void Thrust_falls_off_with_height_and_drag_is_v2_C_plus_mass_over_2v_with_airbrake_and_gear_terms()
    {
        Air("0115");
        InputManager.ActiveInputManager.setPotenza(1);
        float m = rb.mass, C = a.CoefficienteAerodinamica;
        // At 130 m/s and 400 m, drag must equal 16900·C + m/260. Acceleration is MaxPower scaled
        // by 0.8 + 0.2·400/AltTang, less that drag, divided by the mass.
        Frame(130, 400);
        Near(130 * 130 * C + m / 2 / 130, a.Resistenza);
        Near((a.MaxPower * (0.8 + 0.2 * 400 / a.AltTang) - a.Resistenza) / m, a.Accelerazione);
        // At 3000 above AltTang the thrust factor is a flat 0.5 rather than that ratio.
        Frame(130, a.AltTang + 3000);
        Near((a.MaxPower * 0.5 - a.Resistenza) / m, a.Accelerazione);
        // Full airbrake and gear down add 35 and 4 to the coefficient, so at 100 m/s drag is
        // 10000·(C + 39) + m/200.
        Frame(100, 400, 1, true);
        Near(100 * 100 * (C + 35 + 4) + m / 2 / 100, a.Resistenza);
    }

    [Fact]
    public void Lift_is_full_from_1_4_stall_speeds_nil_at_stall_speed_and_none_below_where_the_stall_is_flagged_and_the_path_sinks()
    {
        Air("0115");
        // Full lift is 9.81 plus the flap coefficient. At 1.5 stall speeds it must match exactly,
        // with no stall flagged.
        float vs = a.StallSpeed, full = 9.81f + a.CoefficientePortanzaFlap;
        a.Velocita = vs * 1.5f;
        Frame(vs * 1.5f, 0);
        Assert.Equal(full, a.Portanza);
        Assert.False(a.Stallo);
        a.Velocita = vs * 1.2f;
        Frame(vs * 1.2f, 0);
        // At 1.2 stall speeds the expected lift is full × 0.5 × 0.9, that is 0.45 of full.
        Near(full * 0.5 * 0.9, a.Portanza);
        a.Velocita = vs;
        Frame(vs, 0);
        // At exactly the stall speed lift is zero within 0.001. At 0.8 stall speeds it turns
        // negative and Stallo is set.
        Near(0, a.Portanza);
        a.Velocita = vs * 0.8f;
        Frame(vs * 0.8f, 0);
        Assert.True(a.Portanza < 0);
        Assert.True(a.Stallo);
        // Idle throttle removes thrust before the nose is pitched up. After one second the
        // vertical velocity must be below -5 m/s.
        InputManager.ActiveInputManager.setPotenza(0);
        a.transform.eulerAngles = new Vector3(-30, 0, 0);   // nose up at idle: nothing turns the flight path, it sinks
        Type("seconds 1");
        Assert.True(rb.velocity.y < -5);
    }

    [Fact]
    public void The_ground_roll_lifts_off_through_DECOLLO_to_INVOLO()
    {
        Air("0111");
        // Box 0111 starts on the ground. Raising the aircraft 8 m and running 0.4 s gives DECOLLO,
        // and one Frame at 100 m/s and 60 m gives INVOLO.
        Assert.Equal(eAereoState.ATERRA, a.Stato);
        a.SetPosition(a.transform.position + Vector3.up * 8);
        Type("seconds 0.4");
        Assert.Equal(eAereoState.DECOLLO, a.Stato);
        Frame(100, 60);
        Assert.Equal(eAereoState.INVOLO, a.Stato);
    }

    [Fact]
    public void A_wheel_touch_in_flight_lands_on_runway_deck_or_water()
    {
        Air("0116");
        // Each surface comes with the state a touch-down enters and the state one frame later:
        // runway to ATERRA, deck to INPONTE, water to ESPLOSO. The deck is the carrier's first
        // non-trigger collider.
        Collider runway = GameObject.Find("ARP1/Runway").GetComponent<Collider>(), ocean = GameObject.Find("Ocean").GetComponent<Collider>();
        Collider deck = Level.ActiveLevel.ActiveCarrier.GetComponentsInChildren<Collider>().First(c => !c.isTrigger);
        a.LandingGearState = eGearState.DOWN;
        foreach (var (c, touch, after) in new[] { (runway, eAereoState.ATTERRAGGIO, eAereoState.ATERRA), (deck, eAereoState.APPONTAGGIO, eAereoState.INPONTE), (ocean, eAereoState.AMMARAGGIO, eAereoState.ESPLOSO) })
        {
            // Each touch starts from INVOLO, because a second touch on the runway leaves the
            // touch-down state unchanged.
            a.Stato = eAereoState.INVOLO;
            a.Atterraggio(c);
            Assert.Equal(touch, a.Stato);
            a.Atterraggio(runway);   // only a flying aircraft touches down
            Assert.Equal(touch, a.Stato);
            Type("frames 1");
            Assert.Equal(after, a.Stato);
        }
    }

    [Fact]
    public void The_hook_catches_the_first_wire_only_when_down_on_deck_and_below_130()
    {
        Air("0116");
        Collider wire3 = GameObject.Find("cavo3").GetComponent<Collider>(), wire4 = GameObject.Find("cavo4").GetComponent<Collider>();
        GameObject hook = a.GetComponentInChildren<Hook>().gameObject;
        // Three catches are refused: on deck at 140, which is over 130; with the hook disabled;
        // and while flying. Agganciato is still false after all three.
        a.Stato = eAereoState.INPONTE;
        a.Velocita = 140;
        hook.SendMessage("OnTriggerEnter", wire3);
        a.Velocita = 60;
        a.HookEnabled = false;
        hook.SendMessage("OnTriggerEnter", wire3);
        a.HookEnabled = true;
        a.Stato = eAereoState.INVOLO;
        hook.SendMessage("OnTriggerEnter", wire3);
        Assert.False(a.Agganciato);
        // On deck, below 130 and with the hook enabled, wire 3 catches. The later wire 4 does not
        // replace it as the caught wire, and a SpringJoint is on the aircraft.
        a.Stato = eAereoState.INPONTE;
        hook.SendMessage("OnTriggerEnter", wire3);
        hook.SendMessage("OnTriggerEnter", wire4);
        Assert.True(a.Agganciato);
        Assert.Equal(3, a.WireNumber);
        Assert.NotNull(a.GetComponent<SpringJoint>());
    }

    [Fact]
    public void Contacts_crash_slow_into_COLLISIONETERRA_fast_into_ESPLOSO_and_areas_wires_or_gear_up_on_deck_as_told()
    {
        Air("0116");
        GameObject over = GameObject.Find("ARP1/over_runway"), wire = GameObject.Find("cavo1"), ocean = GameObject.Find("Ocean");
        Collider deck = Level.ActiveLevel.ActiveCarrier.GetComponentsInChildren<Collider>().First(c => !c.isTrigger);
        // At 20 m/s the runway-area trigger and a wire leave the aircraft flying, and the area
        // becomes AircraftOver. The ocean at that speed gives COLLISIONETERRA; at 100 m/s it gives
        // ESPLOSO.
        a.Velocita = 20;
        a.SendMessage("OnTriggerEnter", over.GetComponent<Collider>());
        a.SendMessage("OnTriggerEnter", wire.GetComponent<Collider>());
        Assert.Equal(eAereoState.INVOLO, a.Stato);
        Assert.Same(over.GetComponent<Collider>(), a.AircraftOver);
        a.SendMessage("OnTriggerEnter", ocean.GetComponent<Collider>());
        Assert.Equal(eAereoState.COLLISIONETERRA, a.Stato);
        a.Stato = eAereoState.INVOLO;
        a.Velocita = 100;
        a.SendMessage("OnTriggerEnter", ocean.GetComponent<Collider>());
        Assert.Equal(eAereoState.ESPLOSO, a.Stato);
        a.Stato = eAereoState.INVOLO;
        // With the gear up, a touch on the deck collider leads to ESPLOSO one frame later.
        a.LandingGearState = eGearState.UP;
        a.Atterraggio(deck);
        Type("frames 1");
        Assert.Equal(eAereoState.ESPLOSO, a.Stato);
    }

    [Fact]
    public void The_canopy_closed_while_already_shut_stays_shut()
    {
        Air("0115");
        // A canopy is built on a new object at zero angle and then closed. After one second its
        // angle is still 0 and the mover has disabled itself.
        GameObject canopy = new GameObject("Canopy");
        canopy.AddComponent<AudioSource>();
        CockpitMove move = canopy.AddComponent<CockpitMove>();
        move.Close();
        Type("seconds 1");
        Assert.Equal(0, canopy.transform.localEulerAngles.x);
        Assert.False(move.enabled);
    }
}

// The world: weather and navigation in every level; behind the flight simulator's purchase (this test's own
// Billing.TestPurchase call), the route planned on the world map and flights over the real-world terrain.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Fresh
{
    Aircraft A { get { return Level.ActiveLevel.ActiveAircraft; } }

    string Home(bool flightSim, string platform = "Android")
    {
        Master.PurchasedItems = new List<string> { string.Empty };
        Master.ActiveMenu = string.Empty;
        Master.SelectedPlayBox = null;
        Master.InitScenarios(); Master.InitAircrafts(); Master.LoadStoreItems(); Master.LoadPrefs();
        if (flightSim) { Billing.TestPurchase("flightsim"); Master.StoreManager.Restore(); }
        StartProgram("--platform", platform);
        Type("frames 10");
        return Go("TutorialStart/Skip");
    }
    string Go(string name) { return Type("click " + name, "seconds 1", "show"); }
    string Tap(Vector3 screen) { return Type(string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch 0 {0} {1} Began", screen.x, screen.y), string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch 0 {0} {1} Ended", screen.x, screen.y), "frames 2", "show"); }
    Vector3 OnMap(string ident)
    {
        RW_Airport a = RW_Main.getAirport(ident);
        return GameObject.Find("MapCamera").GetComponent<Camera>().WorldToScreenPoint(MapManager.ActiveMapManager.CalculatePosition(a.Latitude, a.Longitude));
    }

    [Fact]
    public void A_route_is_planned_on_the_world_map_and_saved()
    {
        RW_Main.UserFlightPlan = RW_Main.FlightPlan = new RW_FlightPlan();
        Home(true);
        Type("click Home/Scenarios", "seconds 1", "click Scenarios/Next", "click Scenarios/Next");
        Go("Scenarios/Select");
        Assert.Contains("view: World", Go("Home/Missions").Contains("Missions/Plan") ? Go("Missions/Plan") : "Plan hidden");
        Assert.Contains("LblSelected: KJFK", Tap(OnMap("KJFK")));
        Type("click World/Departure");
        Tap(OnMap("KLGA"));
        Assert.Contains("LblRoute: KJFK - KLGA", Go("World/Destination"));
        Assert.Contains("view: Missions", Go("World/Save"));
        Assert.Equal(new[] { "KJFK", "KLGA" }, RW_Main.UserFlightPlan.Points.Select(p => p.Ident));
    }

    // From the menu, as a user: the FlightSim scenario, the route, a mission of 0601-0604, its start panel and briefing.
    string Fly(string box, string route)
    {
        Home(true, "WindowsPlayer");
        InputKeys.Load();
        RW_Main.UserFlightPlan = new RW_FlightPlan();
        RW_Main.UserFlightPlan.LoadData(route);
        Type("click Home/Scenarios", "seconds 1", "click Scenarios/Next", "click Scenarios/Next", "click Scenarios/Select", "seconds 1", "click Home/Missions", "seconds 1");
        while (Master.SelectedPlayBox.ID != box) Type("click Missions/Next");
        Type("click Missions/Play", "seconds 1", "click StartPanel/Play", "seconds 3");
        return Type("click Start/Play", "seconds 1", "show");
    }

    [Fact]
    public void FlightSim_flies_from_the_departure_to_a_landing_at_the_destination_with_radar_and_ILS()
    {
        string shown = Fly("0603", "40.6398;-73.7789;X;KJFK\n40.7769;-73.8740;X;KLGA\n");
        Assert.Contains("scene: scene6", shown);
        Assert.Contains("level: Level_AirportLanding state: PLAYING", shown);
        RW_WorldManager world = RW_WorldManager.instance;
        Transform jfk = GameObject.Find("Airs/KJFK").transform, lga = GameObject.Find("Airs/ARP1").transform;
        Assert.NotNull(jfk.Find("KJFK/Runways"));
        Assert.Equal(RW_Main.Distance(40.6398f, -73.7789f, 40.7769f, -73.8740f) * 1000, Vector3.Distance(jfk.position, lga.position), 200.0);
        Assert.Equal(jfk.position.x, A.transform.position.x, 5.0);   // the start pose (9 km south, heading north), from the departure
        Assert.InRange(jfk.position.z - A.transform.position.z, 6000, 9000);

        // Radar: the destination's bearing and distance, then its ILS on final.
        RW_NavigationState nav = RW_NavigationManager.instance.NavigationState;
        Vector3 to = lga.position - A.transform.position;
        Assert.Equal("ARP1", nav.Ident);
        Assert.Equal(to.magnitude, nav.Distance, 200.0);   // to its ILS, at the runway end
        Assert.Equal(Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg, nav.Heading, 1.0);
        Transform ils = RW_NavigationManager.instance.CurrentILS.transform;
        Assert.Equal("04", RW_NavigationManager.instance.CurrentILS.runwayIdent);
        // On the 5° glide path (the ILS camera's tilt) both deviations are nil; right of the centreline or low, they show it.
        Final(ils.position - ils.forward * 3000 + Vector3.up * (10 + 3000 * Mathf.Tan(5 * Mathf.Deg2Rad)), ils.eulerAngles.y, ils.forward * 85 + Vector3.down * 7.4f);
        nav = RW_NavigationManager.instance.NavigationState;
        Assert.True(nav.isILSAvailable && nav.isTo && nav.isAlignedForLanding);
        Assert.Equal((0f, 0f), (Mathf.Round(nav.VAngle * 10) / 10, Mathf.Round(nav.HAngle * 10) / 10));
        A.SetPosition(A.transform.position + ils.right * 100 + Vector3.down * 100);
        Type("frames 1");
        nav = RW_NavigationManager.instance.NavigationState;
        Assert.True(nav.VAngle < -0.2f && nav.HAngle > 0.2f);

        Final(lga.position - lga.Find("TakeoffTag").forward * 300 + Vector3.up * 30, ils.eulerAngles.y, ils.forward * 85 + Vector3.down * 2);
        Type("key V tap", "key V tap", "key V tap", "key V tap", "key X down", "seconds 15", "key B down", "seconds 30");
        Assert.Equal(eAereoState.ATTERRATOBASE, A.Stato);
        Assert.Equal(("ARP1", 2), (A.AtterratoIn, Level.ActiveLevel.CurrentStepIndex));
    }

    void Final(Vector3 at, float heading, Vector3 velocity)
    {
        if (A.LandingGearState != eGearState.DOWN) { A.AnimLandingGear(true); Type("seconds 4.5"); }
        A.transform.eulerAngles = new Vector3(0, heading, 0);
        A.GetComponent<Rigidbody>().velocity = velocity;
        A.SetPosition(at);
        A.Stato = eAereoState.INVOLO;
        InputManager.ActiveInputManager.setPotenza(0.4f);
        Type("frames 2");
    }
}

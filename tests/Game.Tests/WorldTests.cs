// The world: weather and navigation in every level; behind the flight simulator's purchase (this test's own
// Billing.TestPurchase call), the route planned on the world map and flights over the real-world terrain.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Fresh
{
    Aircraft A { get { return Level.ActiveLevel.ActiveAircraft; } }

    string Home(bool flightSim)
    {
        Master.PurchasedItems = new List<string> { string.Empty };
        Master.ActiveMenu = string.Empty;
        Master.SelectedPlayBox = null;
        Master.InitScenarios(); Master.InitAircrafts(); Master.LoadStoreItems(); Master.LoadPrefs();
        if (flightSim) { Billing.TestPurchase("flightsim"); Master.StoreManager.Restore(); }
        StartProgram();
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
}

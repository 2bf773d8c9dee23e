// The world: weather and navigation in every level; behind the flight simulator's purchase (this test's own
// Billing.TestPurchase call), the route planned on the world map and a flight over the flat world to its destination.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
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

    // The weather set on the meteo screen, then a box's scene and its briefing's Play, as in FlightTests.
    RW_WeatherSet Weather(string box, params string[] meteo)
    {
        Home(false, "WindowsPlayer");
        Type("click Home/Meteo", "seconds 1");
        Type(meteo);
        Type("click Meteo/Save", "seconds 1");
        Master.SelectedPlayBox = PlayBox.PlayBoxes.Single(b => b.ID == box);
        MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
        Type("seconds 1", "click Start/Play", "seconds 0.5");
        return RW_WeatherSet.instance;
    }

    [Fact]
    public void The_weather_chosen_by_hand_or_at_random_is_the_scene_s()
    {
        RW_WeatherSet set = Weather("0115", "slider Meteo/Mode 0", "slider Values/Time 0", "slider Values/Type 0.75", "slider Values/Clouds 1");
        Assert.Contains("weather: time: 00:00 clouds: Overcast type: Storm fog: 0.8 night: True", Type("show"));
        Assert.True(GameObject.Find("ARP1/Lights/Light") != null && GameObject.Find("Carrier/Lights/Light") != null);   // the night lights on
        Assert.Equal((0.8f, 1f, 0.2f), (TOD_Sky.Instance.Atmosphere.Fogginess, TOD_Sky.Instance.Clouds.Density, TOD_Sky.Instance.Clouds.Brightness));
        Assert.True(set.isNight && set.WeatherEvents.IsStorming && GameObject.Find("WeatherSet/Storm").activeSelf);
        Level.ActiveLevel.ActiveAircraft.SetPosition(new Vector3(0, 4500, 0));   // above the cloud base (4000 m): no storm there
        Type("seconds 3");
        Assert.False(set.isUnder || set.WeatherEvents.IsStorming);
        Level.ActiveLevel.ActiveAircraft.SetPosition(new Vector3(0, 1000, 0));
        Type("seconds 3");
        Assert.True(set.isUnder && set.WeatherEvents.IsStorming);

        set = Weather("0213", "slider Meteo/Mode 1");
        Assert.Equal("scene2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotSame(Master.SelectedPlayBox.weather, set.currentWeather);
        Assert.Equal(set.currentWeather.WeatherType >= RW_WeatherType.Rain ? RW_CloudType.Overcast : set.currentWeather.CloudType, set.currentWeather.CloudType);
        Assert.Equal(new[] { 0f, 0.3f, 0.5f, 0.7f, 1f }[(int)set.currentWeather.CloudType], TOD_Sky.Instance.Clouds.Density);
        Assert.Equal(set.currentWeather.WeatherType == RW_WeatherType.Snow, set.WeatherEvents.IsSnowing);
        Assert.Equal(set.isNight, GameObject.Find("ARP1/Lights/Light") != null);   // by day (this draw) the lights off
    }

    // Drags the map, the finger from the pin's side of the screen to its centre and held still there before it lifts
    // (no fling), until the airport's pin is in view.
    Vector3 DragTo(string ident)
    {
        for (Vector3 p = OnMap(ident); p.x < 100 || p.x > Screen.width - 100 || p.y < 100 || p.y > Screen.height - 100; p = OnMap(ident))
            Type(string.Format(CultureInfo.InvariantCulture, "touch 0 {0:0} {1:0} Began", 640 + Mathf.Clamp(p.x - 640, -500, 500), 360 + Mathf.Clamp(p.y - 360, -250, 250)),
                "touch 0 640 360 Moved", "touch 0 640 360 Moved", "touch 0 640 360 Ended", "frames 2");
        return OnMap(ident);
    }

    // From the menu, as a user on a phone with the full controls: the FlightSim scenario, a route planned on the world map
    // and saved, then mission 0602 (the arrival, from 6.5 km out) from its start panel and briefing; radar, ILS and the
    // landing on the destination's runway, an airport other than KJFK and KLGA.
    [Fact]
    public void FlightSim_flies_the_route_planned_on_the_world_map_to_a_landing_at_the_destination_with_radar_and_ILS()
    {
        RW_Main.UserFlightPlan = RW_Main.FlightPlan = new RW_FlightPlan();
        Home(true);
        Type("click Home/Settings", "seconds 1", "click Settings/ControlFull");   // the flaps and brake sliders, from the next start
        Restart();
        StartProgram();
        Type("seconds 1", "click Home/Scenarios", "seconds 1", "click Scenarios/Next", "click Scenarios/Next");
        Go("Scenarios/Select");
        Assert.Contains("view: World", Go("Home/Missions").Contains("Missions/Plan") ? Go("Missions/Plan") : "Plan hidden");
        float x = GameObject.Find("WorldMap/Map1").transform.position.x;
        Assert.Contains("LblSelected: EGLL", Tap(DragTo("EGLL")));   // the map opens on KJFK; drags pan it east
        Assert.True(GameObject.Find("WorldMap/Map1").transform.position.x < x);
        Type("touch 0 640 360 Began", "touch 0 600 360 Moved");
        x = GameObject.Find("WorldMap/Map1").transform.position.x;
        Type("frames 7", "touch 0 600 360 Ended", "frames 2");   // 12 frames in all: the fixed step keeps its phase for the landing
        Assert.Equal(x, GameObject.Find("WorldMap/Map1").transform.position.x);   // a finger held still holds the map still
        Type("click World/Departure");
        Tap(DragTo("LFPG"));
        Assert.Contains("LblRoute: EGLL - LFPG", Go("World/Destination"));
        Assert.Equal(4 * 3, GameObject.Find("MapCamera/Route").GetComponent<MeshFilter>().sharedMesh.vertices.Length);   // one leg on each of three map copies
        MapPin pin = MapManager.ActiveMapManager.VisiblePins.First();
        pin.Force = MapPin.ForceType.ForceHide;
        MapManager.ActiveMapManager.ReloadPin(pin);
        Assert.DoesNotContain(pin, MapManager.ActiveMapManager.VisiblePins);   // forced hidden, reloaded: still hidden
        Assert.Contains("view: Missions", Go("World/Save"));
        Assert.Equal(new[] { "EGLL", "LFPG" }, RW_Main.UserFlightPlan.Points.Select(p => p.Ident));
        while (Master.SelectedPlayBox.ID != "0602") Type("click Missions/Next");
        Type("click Missions/Play", "seconds 1", "click StartPanel/Play", "seconds 3");
        string shown = Type("click Start/Play", "seconds 1", "show");
        Assert.Contains("scene: scene6", shown);
        Assert.Contains("level: Level_AirportFinal state: PLAYING", shown);
        RW_WorldManager world = RW_WorldManager.instance;
        Transform egll = GameObject.Find("Airs/EGLL").transform, lfpg = GameObject.Find("Airs/ARP1").transform;
        Assert.NotNull(egll.Find("EGLL/Runways"));
        float km = RW_Main.Distance(51.4706f, -0.4619f, 49.0097f, 2.5479f);
        Assert.Equal(km * 1000, Vector3.Distance(egll.position, lfpg.position), km * 10);   // 1%: the world's flat projection
        Assert.InRange(Vector2.Distance(new Vector2(lfpg.position.x, lfpg.position.z), new Vector2(A.transform.position.x, A.transform.position.z)), 6000, 6500);   // the start: 6.5 km out on the destination's runway line

        // The floating origin: a tile further north, the world moves back a tile under the aircraft.
        Vector3 was = lfpg.position;
        A.SetPosition(A.transform.position + Vector3.forward * world.TerrainManager.LatitudeHeight);
        Type("seconds 1");
        Assert.Equal(was.z - world.TerrainManager.LatitudeHeight, lfpg.position.z, 1.0);

        // Radar: the destination's bearing and distance, then its ILS on final.
        RW_NavigationState nav = RW_NavigationManager.instance.NavigationState;
        Vector3 to = lfpg.position - A.transform.position;
        Assert.Equal("ARP1", nav.Ident);
        Assert.Equal(to.magnitude, nav.Distance, 200.0);   // to its ILS, at the runway end
        Assert.Equal(Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg, nav.Heading, 1.0);
        Assert.Equal(new[] { "ARP1", "EGLL" }, GameObject.Find("Navigation/TargetMarks").GetComponentsInChildren<GUIText>().Where(t => t.name == "TargetID").Select(t => t.text).OrderBy(t => t));
        Transform ils = RW_NavigationManager.instance.CurrentILS.transform;
        Assert.Equal("09", RW_NavigationManager.instance.CurrentILS.runwayIdent);
        // On the 5° glide path (the ILS camera's tilt) both deviations are nil; right of the centreline or low, they show it.
        Final(ils.position - ils.forward * 3000 + Vector3.up * (10 + 3000 * Mathf.Tan(5 * Mathf.Deg2Rad)), ils.eulerAngles.y, ils.forward * 85 + Vector3.down * 7.4f);
        nav = RW_NavigationManager.instance.NavigationState;
        Assert.True(nav.isILSAvailable && nav.isTo && nav.isAlignedForLanding);
        Assert.Equal((0f, 0f), (Mathf.Round(nav.VAngle * 10) / 10, Mathf.Round(nav.HAngle * 10) / 10));
        A.SetPosition(A.transform.position + ils.right * 100 + Vector3.down * 100);
        Type("frames 1");
        nav = RW_NavigationManager.instance.NavigationState;
        Assert.True(nav.VAngle < -0.2f && nav.HAngle > 0.2f);

        // Over the threshold, flaps full, idle, then the wheel brake: stopped on the runway.
        Final(lfpg.position - lfpg.Find("TakeoffTag").forward * 300 + Vector3.up * 30, ils.eulerAngles.y, ils.forward * 85 + Vector3.down * 2);
        Type("slider Flaps 1", "slider Throttle 0", "seconds 15", "slider AirBrake 1", "seconds 30");
        Assert.Equal(eAereoState.ATTERRATOBASE, A.Stato);
        Assert.Equal(("ARP1", 2), (A.AtterratoIn, Level.ActiveLevel.CurrentStepIndex));

        // Real weather: the nearest station's, taken once below its clouds, so its fade ends.
        Master.WeatherEngine = "real";
        world.Weathers.Add(new RW_Weather(12, RW_WeatherType.Rain, RW_CloudType.Overcast, 4000, 0, 0) { Latitude = 49f, Longitude = 2.5f });
        Type("seconds 30");
        Assert.True(RW_WeatherSet.instance.isUnder && RW_WeatherSet.instance.WeatherEvents.IsRaining && !RW_WeatherSet.instance.enabled);

        // Past 75° north, the polar terrain: the pole due north of the aircraft, and points of one latitude apart about it by
        // their longitudes.
        world.LoadWorld(80, 20);
        Type("frames 15");
        Vector3 pole = world.TerrainManagerPolar.poloPosition;
        Assert.Equal((20, 0), (Mathf.Round(world.CurrentLongitude), Mathf.Round(world.PoleHeading)));
        Assert.Equal(30, Vector3.Angle(world.WorldPositionFromCoords(80, 20) - pole, world.WorldPositionFromCoords(80, 50) - pole), 0.5);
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

// The rules the world's jobs rest on: coordinates, routes, weather draws, airport meshes.
public class WorldRuleTests : Fresh
{
    [Fact]
    public void Mercator_pixels_and_coordinates_convert_both_ways()
    {
        Assert.Equal((5376f, 0f, 8192f), (RW_WorldManager.CalculatePixelFromLatitude(0), RW_WorldManager.CalculatePixelFromLongitude(-180), RW_WorldManager.CalculatePixelFromLongitude(0)));
        foreach (float lat in new[] { -60f, -23.4356f, 40.6398f, 74.9f })
            Assert.Equal(lat, RW_WorldManager.CalculateLatitudeFromPixel(RW_WorldManager.CalculatePixelFromLatitude(lat)), 3);
        Assert.Equal(-73.7789f, RW_WorldManager.CalculateLongitudeFromPixel(RW_WorldManager.CalculatePixelFromLongitude(-73.7789f)), 3);
        Assert.Equal(5540, RW_Main.Distance(40.6398f, -73.7789f, 51.4706f, -0.4619f), 15f);   // JFK - Heathrow, km
    }

    [Fact]
    public void A_route_is_written_and_read_back_in_any_culture()
    {
        StartProgram();
        RW_Main.Init();
        RW_FlightPlan plan = new RW_FlightPlan();
        plan.Points.Add(RW_Main.getAirport("KJFK"));
        plan.Points.Add(RW_Waypoint.Parse("41.2;-73.1;E;BDR"));
        plan.Points.Add(RW_Main.getAirport("EGLL"));
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
        string data = plan.SerializeData();
        RW_FlightPlan back = new RW_FlightPlan();
        back.LoadData(data);
        string row = back.Points[1].ToString();
        Thread.CurrentThread.CurrentCulture = culture;
        Assert.Equal("40.6398;-73.7789;X;KJFK\n41.2;-73.1;E;BDR\n51.4706;-0.4619;X;EGLL\n", data);
        Assert.Equal("41.2;-73.1;E;BDR\n", row);
        Assert.Same(RW_Main.getAirport("EGLL"), back.Points[2]);
        Assert.Equal((41.2f, -73.1f, "E", "BDR", false), (back.Points[1].Latitude, back.Points[1].Longitude, back.Points[1].Type, back.Points[1].Ident, back.Points[1].isAirport));
    }

    [Fact]
    public void Days_since_J2000_count_from_its_noon_to_the_hour()
    {
        Assert.Equal(0f, RW_SolarZenith.ConvertToJulian2000(new System.DateTime(2000, 1, 1, 12, 0, 0)));
        Assert.Equal(9661 + 1 / 24f, RW_SolarZenith.ConvertToJulian2000(new System.DateTime(2026, 6, 14, 13, 0, 0)), 3);
    }

    [Fact]
    public void Random_weather_comes_with_overcast_clouds_when_it_rains_storms_or_snows()
    {
        Random.InitState(3);
        RW_Weather[] draws = Enumerable.Range(0, 200).Select(i => RW_Weather.GetRandom()).ToArray();
        Assert.All(draws.Where(w => w.WeatherType >= RW_WeatherType.Rain), w => Assert.Equal(RW_CloudType.Overcast, w.CloudType));
        Assert.Equal(5, draws.Select(w => w.WeatherType).Distinct().Count());
        Assert.All(draws, w => Assert.InRange(w.CloudsBase, 1000, 4000));
    }

    [Fact]
    public void A_runway_mesh_covers_the_runway_facing_up()
    {
        RAirportCompactDefinition lga = RAirportCompactDatabase.Parse("KLGA;KLGA;0;-200,-400 -400,-200 1400,1700 1700,1400;44,2134,46,3,45,5,04,22,741.2,767.5").Airports[0];
        GameObject go = new GameObject("Runways");
        go.AddComponent<MeshFilter>();
        RuntimeAirportGenerator.CreateRunways(go, lga);
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        Vector3[] v = mesh.vertices;
        int[] t = mesh.triangles;
        float[] up = Enumerable.Range(0, t.Length / 3).Select(i => Vector3.Cross(v[t[3 * i + 1]] - v[t[3 * i]], v[t[3 * i + 2]] - v[t[3 * i]]).y / 2).ToArray();
        // The markings' zones are clipped against each other (ClipPaths through Clipper2): the asphalt is counted once,
        // runway plus its border all round, every triangle up.
        Assert.Equal((2134 + 2 * 5) * (45 + 2 * 5), up.Sum(), 1.0);
        Assert.All(up, a => Assert.True(a > 0));
    }

    [Fact]
    public void Mesh_batches_keep_a_uv_a_vertex_and_unnamed_runway_ends_are_numbered_1_to_36()
    {
        MeshHelper helper = new MeshHelper();
        List<Vector3> tri = new List<Vector3> { Vector3.zero, Vector3.forward, Vector3.right };
        helper.FastAddTriangles(tri, new[] { 0, 1, 2 }, new Vector2[4]);   // a spare uv, as its comment allows
        helper.FastAddTriangles(tri, new[] { 0, 1, 2 }, new[] { Vector2.zero, Vector2.up, Vector2.one });
        Assert.Equal(new[] { Vector2.zero, Vector2.up, Vector2.one }, helper.UVs.Skip(3));

        RAirportCompactDefinition ap = RAirportCompactDatabase.Parse("XXXX;XXXX;0;-2000,-2000 -2000,2000 2000,2000 2000,-2000;2,2000,46,3,45,5,,,-500,0|355,2000,46,3,45,5,,,500,0").Airports[0];
        GameObject go = new GameObject("Runways");
        go.AddComponent<MeshFilter>();
        RuntimeAirportGenerator.CreateRunways(go, ap);
        Assert.Equal(new[] { "36", "18", "36", "18" }, ap.runways.SelectMany(r => new[] { r.low_Ident, r.high_Ident }));
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The flight simulator scene: loads the world at the flight plan's first point and builds the plan's airports
// under the world's air elements. The level's airport (the scenario's, "ARP1") is the departure for a takeoff
// or a free flight, the destination otherwise; its takeoff tag is the reference point, facing the first runway.
public class RW_WorldStart : MonoBehaviour
{
	public string LevelAirport = "ARP1";

	void Awake()
	{
		RW_WorldManager wm = RW_WorldManager.instance;
		List<RW_Waypoint> plan = RW_Main.FlightPlan.Points.Count > 0 ? RW_Main.FlightPlan.Points : new List<RW_Waypoint> { RW_Main.Airports[0] };
		RW_Waypoint origin = plan.First(), destination = plan.Last();
		wm.LoadWorld(origin.Latitude, origin.Longitude);
		string level = Master.SelectedPlayBox != null ? Master.SelectedPlayBox.levelName : string.Empty;
		RW_Waypoint main = level == "Level_AirportTakeoff" || level == "Level_FreeFlight" ? origin : destination;
		foreach (RW_Waypoint wp in plan.Where(p => p.isAirport).Distinct())
			Build(wm, wp, wp == main ? LevelAirport : wp.Ident);
	}

	void Build(RW_WorldManager wm, RW_Waypoint wp, string name)
	{
		RAirportCompactDefinition def = wm.AirportCompactDatabase == null ? null : wm.AirportCompactDatabase.Airports.FirstOrDefault(a => a.name == wp.Ident);
		RW_Airport ap = wp as RW_Airport;
		GameObject go = new GameObject(name);
		go.transform.parent = wm.Airs;
		go.transform.position = wm.WorldPositionFromCoords(wp.Latitude, wp.Longitude, def != null ? def.AirportElevation : 0f);
		if (name != wp.Ident)
			go.AddComponent<TargetTag>().Name = name;
		GameObject tag = new GameObject("TakeoffTag");
		tag.transform.parent = go.transform;
		tag.transform.localPosition = Vector3.up * 1.7f;
		tag.transform.eulerAngles = Vector3.up * (def != null && def.runways.Length > 0 ? def.runways[0].orientation : ap != null ? ap.Orientation : 0f);
		if (def != null)
			go.AddComponent<MobileAirportGenerator>().Build(def);
		wm.InstantiatedElements.Add(go);
	}
}

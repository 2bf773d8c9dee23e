using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The flight simulator scene: loads the world where the flight starts (the flight plan's departure; its
// destination for a final) and builds the plan's airports among the world's air elements. The level's airport
// (the scenario's "ARP1") is the departure for a takeoff or a free flight, the destination otherwise; its takeoff
// tag is the airport's reference point, facing the first runway. The level's start pose, meant relative to its
// airport, is taken relative to the start, and the world's position is then the aircraft's own, so the
// re-positioning at the end of the load moves nothing.
public class RW_WorldStart : MonoBehaviour
{
	public string LevelAirport = "ARP1";
	RW_Waypoint start;

	void Awake()
	{
		RW_WorldManager wm = RW_WorldManager.instance;
		List<RW_Waypoint> plan = RW_Main.FlightPlan.Points.Count > 0 ? RW_Main.FlightPlan.Points : new List<RW_Waypoint> { RW_Main.Airports[0] };
		RW_Waypoint origin = plan.First(), destination = plan.Last();
		string level = Master.SelectedPlayBox != null ? Master.SelectedPlayBox.levelName : string.Empty;
		start = level == "Level_AirportFinal" ? destination : origin;
		wm.LoadWorld(start.Latitude, start.Longitude);
		Vector3 at = wm.WorldPositionFromCoords(start.Latitude, start.Longitude);
		Level pose = FindObjectOfType<Level>();
		if (pose != null) { pose.StartX += at.x; pose.StartZ += at.z; }
		RW_Waypoint main = level == "Level_AirportTakeoff" || level == "Level_FreeFlight" ? origin : destination;
		foreach (RW_Waypoint wp in plan.Where(p => p.isAirport).Distinct())
			Build(wm, wp, wp == main ? LevelAirport : wp.Ident);
	}

	void Start()
	{
		RW_WorldManager wm = RW_WorldManager.instance;
		Vector3 aircraft = Level.ActiveLevel.ActiveAircraft.transform.position, p0 = wm.WorldPositionFromCoords(start.Latitude, start.Longitude);
		float east = wm.WorldPositionFromCoords(start.Latitude, start.Longitude + 1f).x - p0.x, north = wm.WorldPositionFromCoords(start.Latitude + 1f, start.Longitude).z - p0.z;
		wm.CurrentLatitude = start.Latitude + (aircraft.z - p0.z) / north;
		wm.CurrentLongitude = start.Longitude + (aircraft.x - p0.x) / east;
	}

	void Build(RW_WorldManager wm, RW_Waypoint wp, string name)
	{
		RAirportCompactDefinition def = wm.AirportCompactDatabase == null ? null : wm.AirportCompactDatabase.Airports.FirstOrDefault(a => a.name == wp.Ident);
		RW_Airport ap = wp as RW_Airport;
		GameObject go = new GameObject(name);
		go.transform.parent = wm.Airs;
		go.transform.position = wm.WorldPositionFromCoords(wp.Latitude, wp.Longitude, def != null ? def.AirportElevation : 0f);
		GameObject tag = new GameObject("TakeoffTag");
		tag.transform.parent = go.transform;
		tag.transform.localPosition = Vector3.up * 1.7f;
		tag.transform.eulerAngles = Vector3.up * (def != null && def.runways.Length > 0 ? def.runways[0].orientation : ap != null ? ap.Orientation : 0f);
		if (def != null)
			go.AddComponent<MobileAirportGenerator>().Build(def);
		// The radar target and the landing place: the level's airport answers to the scenario's name.
		TargetTag target = go.GetComponentInChildren<TargetTag>() ?? go.AddComponent<TargetTag>();
		target.Name = name;
		wm.InstantiatedElements.Add(go);
	}
}

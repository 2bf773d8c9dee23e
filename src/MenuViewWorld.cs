using System.Linq;
using UnityEngine;

// The world map where the flight simulator's route is planned: a picked airport pin becomes the departure,
// the destination or a waypoint before the destination; Save makes the route the user's flight plan.
public class MenuViewWorld : MenuView
{
	public MapManager Map;
	public RW_Route Route;
	public UILabel LblSelected;
	public UILabel LblRoute;

	RW_FlightPlan plan;
	RW_Waypoint selected;

	public override void InitView()
	{
		base.InitView();
		RW_Main.Init();
		if (Map.pinFixedGroupManager == null)
		{
			Map.pinFixedGroupManager = new PinFixedGroupManager(1, 360f);
			foreach (RW_Airport a in RW_Main.Airports)
			{
				MapPin pin = new MapPin(a.Ident, a.Latitude, a.Longitude, 0f, 10f, 0f, a.Ident, a.Name, "Airport", 0, MapPin.ForceType.None, 0, a);
				Map.Pins.Add(pin);
				Map.pinFixedGroupManager.Add(pin);
			}
		}
		// The route is edited on a copy, drawn as the current flight plan.
		plan = new RW_FlightPlan();
		plan.LoadData(RW_Main.UserFlightPlan.SerializeData());
		RW_Main.FlightPlan = plan;
		selected = null;
		RW_Waypoint centre = plan.Points.FirstOrDefault() ?? RW_Main.Airports.FirstOrDefault();
		if (centre != null)
			Map.ZoomImmediate(centre.Latitude, centre.Longitude, 0.1f);
		Map.Refresh();
		Refresh();
	}

	public void MapSelectionChanged(MapPin pin)
	{
		selected = pin.Waypoint;
		Refresh();
	}

	public void Departure()
	{
		if (selected == null) return;
		plan.Points.Remove(selected);
		plan.Points.Insert(0, selected);
		Changed();
	}

	public void Destination()
	{
		if (selected == null) return;
		plan.Points.Remove(selected);
		plan.Points.Add(selected);
		Changed();
	}

	// A waypoint goes before the destination (after the departure while there is no destination yet).
	public void Waypoint()
	{
		if (selected == null || plan.Points.Contains(selected)) return;
		plan.Points.Insert(plan.Points.Count > 1 ? plan.Points.Count - 1 : plan.Points.Count, selected);
		Changed();
	}

	public void Save()
	{
		RW_Main.UserFlightPlan = plan;
		MenuMaster.instance.Back();
	}

	public override void Back()
	{
		RW_Main.FlightPlan = RW_Main.UserFlightPlan;
		MenuMaster.instance.Back();
	}

	void Changed()
	{
		Map.RouteChanged();
		if (Route != null) Route.RouteChanged();
		Refresh();
	}

	void Refresh()
	{
		LblSelected.text = selected == null ? string.Empty : selected.Ident;
		LblRoute.text = string.Join(" - ", plan.Points.Select(p => p.Ident).ToArray());
	}
}

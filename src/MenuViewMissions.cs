/*
 * Shows the mission screen for the current scenario and starts the selected play box. Play copies
 * the user flight plan for the 0601–0604 boxes. For flight-simulator boxes in "real" weather mode,
 * it also takes the origin or destination weather and METAR from that plan and moves it to the
 * current UTC time. Then it opens the Loading view.
 */
using UnityEngine;

public class MenuViewMissions : MenuView {

	public GameObject BtnPlan;
	public GameObject[] ScenarioImages;
	public UILabelWriter ScenarioTitle;

	public override void InitView(){

		base.InitView ();
		
		// The plan button appears only in the FlightSim scenario. Only the image named after the
		// scenario stays active.
		BtnPlan.SetActive(Master.Scenario == "FlightSim");

		foreach (GameObject image in ScenarioImages) {

			image.SetActive(image.name == Master.Scenario);

		}

		ScenarioTitle.setText (Localization.Get (Master.Scenario), false);

	}

	public override void Back(){

		MenuMaster.instance.LoadView ("Home");

	}

	public void Play(){

		// Nothing starts without a selection.
		if (Master.SelectedPlayBox == null) {

			return;

		}

		switch (Master.SelectedPlayBox.ID) {

		case "0601":
		case "0602":
		case "0603":
		case "0604":

			RW_Main.FlightPlan = RW_Main.UserFlightPlan;

			break;
			
		}

		// The weather block below reads RW_Main.FlightPlan, which the ID switch above may have
		// just set.
		if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.FlightSimulator && Master.WeatherEngine == "real") {

			switch(Master.SelectedPlayBox.ID){

			case "0601":
			case "0603":

				Master.SelectedPlayBox.weather = RW_Main.FlightPlan.GetOriginWeather();
				Master.SelectedPlayBox.BoxDescription = Master.SelectedPlayBox.ButtonDescription + "\n\nMETAR: " + RW_Main.FlightPlan.GetOriginMetar();

				break;

			case "0602":

				Master.SelectedPlayBox.weather = RW_Main.FlightPlan.GetDestinationWeather();
				Master.SelectedPlayBox.BoxDescription = Master.SelectedPlayBox.ButtonDescription + "\n\nMETAR: " + RW_Main.FlightPlan.GetDestinationMetar();

				break;

			}
			
			// The weather date is first cut to midnight, then given the current UTC hour and
			// minute. For example, a weather date of day D at 14:37 UTC becomes D 14:37.
			Master.SelectedPlayBox.weather.Date = new System.DateTime (
				Master.SelectedPlayBox.weather.Date.Year,
				Master.SelectedPlayBox.weather.Date.Month,
				Master.SelectedPlayBox.weather.Date.Day
				);

			Master.SelectedPlayBox.weather.Date = Master.SelectedPlayBox.weather.Date.AddHours(System.DateTime.UtcNow.Hour);

			Master.SelectedPlayBox.weather.Date = Master.SelectedPlayBox.weather.Date.AddMinutes(System.DateTime.UtcNow.Minute);


		}

		if (Master.SelectedPlayBox.randomAircraft) {

			Master.Aircraft = Master.GetRandomAircraft ();

		}

		MenuMaster.instance.LoadViewImmediate ("Loading");

	}

	public void Plan(){

		MenuMaster.instance.LoadView ("World");

	}

}

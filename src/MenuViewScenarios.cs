/*
 * Scenario picker. Select keeps a scenario that is in ScenariosAvailable or sends the user to the
 * Store for it. Back restores the saved scenario, and Plan switches to "FlightSim" and loads the
 * World view.
 */
using UnityEngine;
using System.Linq;

public class MenuViewScenarios : MenuView
{
	public ScenarioListManager scenarioListManager;

	public override void InitView()
	{
		base.InitView();
	}
	
	public override void Back()
	{
		// Discards an unconfirmed choice; "Islands" is used when none is saved.
		Master.Scenario = PlayerPrefs.GetString("Scenario", "Islands");
		
		MenuMaster.instance.LoadView("Home");	
	}

	public void Select()
	{	
		Debug.Log(Master.Scenario);
		if(!Master.ScenariosAvailable.Any(a => a.ID == Master.Scenario)) 
		{	
			// Passes the product and the calling menu to the Store view through static fields.
			MenuViewStore.SourceMenu = "Scenarios";
			MenuViewStore.ProductID = Master.Scenario;
			MenuViewStore.SourceView = MenuMaster.instance.ActiveMenuView.name;
	        MenuMaster.instance.LoadView("Store");
		}
		else
		{	
			PlayerPrefs.SetString("Scenario", Master.Scenario);
			MenuMaster.instance.LoadView("Home");
		}
	}

	public void Plan()
	{	
		Master.Scenario = "FlightSim";
		scenarioListManager.refreshSlideScenario();
		MenuMaster.instance.LoadView("World");
	}

}

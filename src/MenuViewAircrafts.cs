/*
 * Aircraft picker view. Leaving with Back restores the saved aircraft. Select and HangarClick save
 * the chosen aircraft only if it is available, otherwise they open the Store for it.
 */
using System.Linq;
using UnityEngine;

public class MenuViewAircrafts : MenuView
{
	public override void InitView()
	{
		base.InitView();
	}

	public override void Back()
	{
		// Drops the browsed choice and falls back to the saved aircraft, "F18" if none was saved.
		Master.Aircraft = PlayerPrefs.GetString("Aircraft", "F18");
		MenuMaster.instance.LoadView("Home");
	}

	public void Select()
	{
		// The Store receives the product and the current view so it can return here.
		if (!Master.AircraftsAvailable.Any(a => a.ID == Master.Aircraft))
		{
			MenuViewStore.SourceMenu = "Aircrafts";
			MenuViewStore.ProductID = Master.Aircraft;
			MenuViewStore.SourceView = MenuMaster.instance.ActiveMenuView.name;
			MenuMaster.instance.LoadView("Store");
			return;
		}
		else 
		{
			PlayerPrefs.SetString("Aircraft", Master.Aircraft);
			MenuMaster.instance.LoadView("Home");
		}
	}

	public void HangarClick()
	{
		if (!Master.AircraftsAvailable.Any(a => a.ID == Master.Aircraft))
		{
			MenuViewStore.SourceMenu = "Aircrafts";
			MenuViewStore.ProductID = Master.Aircraft;
			MenuViewStore.SourceView = MenuMaster.instance.ActiveMenuView.name;
			MenuMaster.instance.LoadView("Store");
			return;
		}
		
		PlayerPrefs.SetString("Aircraft", Master.Aircraft);
		MenuMaster.instance.LoadView("Hangar");
	}
}

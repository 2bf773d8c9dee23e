/*
 * Keeps a tile's status label current and handles its button. While enabled, it re-reads the entry
 * matching ID twice a second. It looks first in Master.Scenarios, then in Master.StoreItems, and
 * shows buy, update, installed or download progress. ActionClick uses the scenario cached by the
 * last refresh to open the store, call Restore or open the scenario's view.
 */
using System.Linq;
using UnityEngine;


public class ContentBox : MonoBehaviour
{
	#region ContentBox variables

	public string ID = string.Empty;

	public UILabel LblStatus;

	protected ScenarioItem si;

	
	#endregion
	#region ContentBox functions

	private void OnEnable()
	{
		InvokeRepeating("RefreshItem", 0, 0.5f);
	}

	private void OnDisable()
	{
		CancelInvoke("RefreshItem");
	}

	public void RefreshItem()
	{
		si = Master.Scenarios.FirstOrDefault(a => (a.ID == ID));
		if (si != null)
		{
			// Download progress wins whenever the scenario is not installed (state 2) and progress
			// has begun; for example 0.42 reaches the format string as 42.
			if (si.State != 2 && si.DownloadProgress > 0)
				LblStatus.text = string.Format(Localization.Get("STORE_DOWNLOAD"), si.DownloadProgress * 100);
			else
				switch (si.State)
				{
					case 0:
						LblStatus.text = Localization.Get("STORE_BUY");
						break; 
					
					case 1:
						LblStatus.text = Localization.Get("STORE_UPDATE");
						break;

					case 2:
						LblStatus.text = Localization.Get("STORE_INSTALLED");
						break;
				}
		}
		else
		{
			StoreItem item = Master.StoreItems.FirstOrDefault(a => (a.ID == ID));
			if (item != null)
				switch (item.State)
				{
					case 0:
						LblStatus.text = Localization.Get("STORE_BUY");
						break;

					case 1:
						LblStatus.text = Localization.Get("STORE_UPDATE");
						break;

					case 2:
						LblStatus.text = Localization.Get("STORE_INSTALLED");
						break;
				}
		}
	}

	public void ActionClick()
	{
		// si is whatever the latest RefreshItem found; when it is null the store item list is
		// searched again here.
		if (si != null)
		{
			if (si.State == 0)
			{
				MenuViewStore.ProductID = ID;
				// The product and the current view are handed to the store view through static
				// fields before it loads.
				MenuViewStore.SourceView = MenuMaster.instance.ActiveMenuView.name;
				MenuMaster.instance.LoadView("Store");
			}
			else if (si.State == 1)
			{
				Master.StoreManager.Restore();
			}
			else
			{
				switch (si.ID)
				{
					case "Canyon":
					case "Artic":
					case "Arc":
					case "Vulcano":
						Master.Scenario = si.ID;
						// Saves the chosen scenario under the "Scenario" key.
						PlayerPrefs.SetString("Scenario", Master.Scenario);
						MenuMaster.instance.LoadView("Career");
						break;

					case "FlightSim":
						MenuMaster.instance.LoadView("FlightSimulator");
						break;
				}
			}
		}
		else
		{
			StoreItem item = Master.StoreItems.FirstOrDefault(a => (a.ID == ID));
			if (item != null)
			{
				if (item.State == 0)
				{
					MenuViewStore.ProductID = ID;
					MenuViewStore.SourceView = MenuMaster.instance.ActiveMenuView.name;
					MenuMaster.instance.LoadView("Store");
				}
				else if (item.State == 1)
				{
					Master.StoreManager.Restore();
				}
			}
		}
	}
	
	#endregion
}

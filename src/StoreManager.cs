using System.Linq;
using UnityEngine;

// Talks to the platform store (Billing) and keeps the bought product IDs in "PurchasedItems".
public class StoreManager
{
	public bool Buy(string productId)
	{
		if (!Billing.Buy(productId))
			return false;
		AddPurchases(new[] { productId });
		return true;
	}

	public void Restore()
	{
		AddPurchases(Billing.Restore());
	}

	void AddPurchases(string[] productIds)
	{
		foreach (string id in productIds)
			if (!Master.PurchasedItems.Contains(id))
				Master.PurchasedItems.Add(id);
		PlayerPrefs.SetString("PurchasedItems", string.Join(";", Master.PurchasedItems.Where(a => a != string.Empty)));
		PlayerPrefs.Save();

		// Same unlocks as at start: scenarios, aircraft, then no ads once a store product is owned.
		Master.InitScenarios();
		Master.InitAircrafts();
		Master.LoadStoreItems();
		if (Master.StoreItems.Any(a => a.State == 2))
			Master.Ads = false;
	}
}

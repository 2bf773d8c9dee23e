using System.Linq;
using UnityEngine;

// A product of the store. State: 0 to buy, 1 owned but to restore or update, 2 installed.
public class StoreItem
{
	public string ID;
	public string ProductID;
	public int State;

	public StoreItem(string id, string productId)
	{
		ID = id;
		ProductID = productId;
		RefreshState();
	}

	public void RefreshState()
	{
		State = PlayerPrefs.GetString("PurchasedItems", string.Empty).Split(';').Contains(ProductID) ? 2 : 0;
	}
}

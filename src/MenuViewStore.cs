using System.Linq;
using UnityEngine;

// View "Store": ProductID is the StoreItem ID on offer ("" = the first one not owned); a purchase
// goes through the StoreManager and returns to SourceView.
public class MenuViewStore : MenuView
{
	public static string SourceMenu = string.Empty;
	public static string ProductID = string.Empty;
	public static string SourceView = string.Empty;

	public UILabel LblProduct;

	public override void InitView()
	{
		base.InitView();
		if (string.IsNullOrEmpty(ProductID))
			Next();
		else
			LblProduct.text = Localization.Get(ProductID);
	}

	public void Next()
	{
		var items = Master.StoreItems.Where(a => a.State == 0).ToList();
		if (items.Count == 0)
			return;
		ProductID = items[(items.FindIndex(a => a.ID == ProductID) + 1) % items.Count].ID;
		LblProduct.text = Localization.Get(ProductID);
	}

	public void Buy()
	{
		StoreItem item = Master.StoreItems.FirstOrDefault(a => a.ID == ProductID);
		if (item != null && Master.StoreManager.Buy(item.ProductID))
			Back();
	}

	public void Restore()
	{
		Master.StoreManager.Restore();
	}

	public override void Back()
	{
		MenuMaster.instance.LoadView(string.IsNullOrEmpty(SourceView) ? "Home" : SourceView);
	}
}

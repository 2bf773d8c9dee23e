// Aircraft and scenario catalogues seen through Master: locked in the free build until the store reports a purchase.
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CatalogueTests : Fresh
{
    [Fact]
    public void Unpaid_store_unlocks_nothing_and_a_tests_purchase_unlocks_its_item()
    {
        // A list holding one empty entry stands for nothing bought. Rebuilding the catalogues from
        // it leaves the free build with only the F18 and without FlightSim.
        Master.PurchasedItems = new List<string> { string.Empty };
        Master.InitScenarios();
        Master.InitAircrafts();
        Assert.True(Master.LiteVersion);
        Assert.Equal(new[] { "F18" }, Master.AircraftsAvailable.Select(a => a.ID));
        Assert.DoesNotContain(Master.ScenariosAvailable, s => s.ID == "FlightSim");

        // Buy returns false while the store has no purchase to report. The Restore after it
        // changes neither the scenario list nor the item's State of 0.
        Assert.False(Master.StoreManager.Buy("flightsim"));
        Master.StoreManager.Restore();
        Assert.DoesNotContain(Master.ScenariosAvailable, s => s.ID == "FlightSim");
        Assert.Equal(0, Master.StoreItems.First(i => i.ID == "FlightSim").State);

        // TestPurchase only records the product IDs with the store. The Restore after it brings
        // them into Master: the scenario with its scene6 and the F14 become available, the item's
        // State becomes 2 and Ads turns off.
        Billing.TestPurchase("flightsim");
        Billing.TestPurchase("aircraft.f14");
        Master.StoreManager.Restore();
        Assert.Contains(Master.ScenariosAvailable, s => s.ID == "FlightSim" && s.Scene == "scene6");
        Assert.Contains(Master.AircraftsAvailable, a => a.ID == "F14");
        Assert.Equal(2, Master.StoreItems.First(i => i.ID == "FlightSim").State);
        Assert.False(Master.Ads);

        // After Restart both purchases are read back from the semicolon-separated PurchasedItems
        // preference.
        Restart();
        string[] saved = UnityEngine.PlayerPrefs.GetString("PurchasedItems").Split(';');
        Assert.Contains("flightsim", saved);
        Assert.Contains("aircraft.f14", saved);
    }
}

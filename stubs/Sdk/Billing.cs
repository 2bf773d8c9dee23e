// Stand-in for the platform store's in-app billing: nothing is paid here, so a purchase fails and a
// restore finds nothing, unless a test has recorded the purchase with TestPurchase.
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
    static readonly List<string> owned = new List<string>();

    public static bool Buy(string productId)
    {
        bool paid = owned.Contains(productId);
        Debug.Log("Billing.Buy " + productId + (paid ? ": owned" : ": not paid"));
        return paid;
    }

    public static string[] Restore()
    {
        Debug.Log("Billing.Restore: " + owned.Count + " owned");
        return owned.ToArray();
    }

    public static void TestPurchase(string productId)
    {
        if (!owned.Contains(productId)) owned.Add(productId);
    }

    // A test takes back the purchases it recorded, so the next test meets an unpaid store.
    public static void TestRefund(string productId)
    {
        owned.Remove(productId);
    }
}

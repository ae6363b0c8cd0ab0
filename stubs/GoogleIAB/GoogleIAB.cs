// Stand-in for the Prime31 Google IAB plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string productId;
}

public class GoogleSkuInfo
{
    public string productId;
    public string price;
    public long priceAmountMicros;
}

// The plugin's answers arrive as events, never inside the call that asked.
public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;

    internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
    internal static void InventoryAnswered(List<GooglePurchase> p, List<GoogleSkuInfo> s)
    {
        if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s);
    }
    internal static void Purchased(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
    internal static void PurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
}

// Billing is supported, the store has no price list, and no money ever moves: every purchase
// answers unpaid unless a test sets TestPaid.
public static class GoogleIAB
{
    // For tests only: when true, purchaseProduct answers paid (purchaseSucceededEvent).
    // Host.Reset sets it back to false.
    public static bool TestPaid;

    // Paid purchases not consumed yet (only ever filled through TestPaid).
    static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

    static GoogleIAB()
    {
        Host.Resetting += () =>
        {
            TestPaid = false;
            owned.Clear();
        };
    }

    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB: init");
        NextFrame.Run(GoogleIABManager.BillingSupported);
    }

    public static bool areSubscriptionsSupported()
    {
        return true;
    }

    public static void queryInventory(string[] skus)
    {
        Debug.Log("GoogleIAB: queryInventory " + (skus == null ? "" : string.Join(", ", skus)));
        List<GooglePurchase> purchases = new List<GooglePurchase>(owned);
        // Each sku asked for is known, at an unknown price ("?", 0 micros).
        List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
        foreach (string sku in skus ?? new string[0])
        {
            infos.Add(new GoogleSkuInfo { productId = sku, price = "?", priceAmountMicros = 0 });
        }
        NextFrame.Run(() => GoogleIABManager.InventoryAnswered(purchases, infos));
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB: purchaseProduct " + sku);
        if (TestPaid)
        {
            GooglePurchase p = new GooglePurchase { productId = sku };
            owned.Add(p);
            NextFrame.Run(() => GoogleIABManager.Purchased(p));
        }
        else
        {
            // 1 is Google's BILLING_RESPONSE_RESULT_USER_CANCELED: nothing was paid.
            NextFrame.Run(() => GoogleIABManager.PurchaseFailed("purchase not paid: " + sku, 1));
        }
    }

    public static void consumeProduct(string sku)
    {
        Debug.Log("GoogleIAB: consumeProduct " + sku);
        owned.RemoveAll(p => p.productId == sku);
    }
}

// Queues SDK answers to run after this frame's coroutines (answers queued meanwhile wait a frame).
// Host.Reset drops answers still waiting.
internal static class NextFrame
{
    static List<Action> queue = new List<Action>();

    static NextFrame()
    {
        Host.Resetting += () => queue.Clear();
    }

    public static void Run(Action action)
    {
        queue.Add(action);
        Host.AfterCoroutines -= Drain;
        Host.AfterCoroutines += Drain;
    }

    static void Drain()
    {
        Host.AfterCoroutines -= Drain;
        List<Action> now = queue;
        queue = new List<Action>();
        foreach (Action action in now)
        {
            Engine.Call(action);
        }
    }
}

// Stand-in for the OpenIAB (OnePF) event manager: raises the billing events on the next frame, as the native side does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF;

public class OpenIABEventManager : MonoBehaviour
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<Inventory> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<Purchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;
    public static event Action restoreSucceededEvent;
    public static event Action<string> restoreFailedEvent;
    public static event Action<string> transactionRestoredEvent;

    static OpenIABEventManager instance;
    readonly List<Action> pending = new();

    internal static void BillingSupported() => Post(() => billingSupportedEvent?.Invoke());
    internal static void InventoryQueried(Inventory i) => Post(() => queryInventorySucceededEvent?.Invoke(i));
    internal static void Purchased(Purchase p) => Post(() => purchaseSucceededEvent?.Invoke(p));
    internal static void PurchaseFailed(int code, string message) => Post(() => purchaseFailedEvent?.Invoke(code, message));
    internal static void Consumed(Purchase p) => Post(() => consumePurchaseSucceededEvent?.Invoke(p));
    internal static void Restored() => Post(() => restoreSucceededEvent?.Invoke());

    /// <summary>
    /// In this stub, events come from a queue that a hidden, persistent object drains on its next
    /// Update. OpenIAB instead gets them from the native billing plugin.
    /// </summary>
    static void Post(Action raise)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("OpenIABEventManager");
            DontDestroyOnLoad(go);
            instance = (OpenIABEventManager)go.AddComponent(typeof(OpenIABEventManager));
        }
        instance.pending.Add(raise);
    }

    void Update()
    {
        Action[] due = pending.ToArray();
        pending.Clear();
        foreach (Action raise in due)
            raise();
    }
}

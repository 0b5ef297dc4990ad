// Stand-in for the Upsight (PlayHaven) cross-promotion wrapper: shows no content, keeps every call and logs it.
using System.Collections.Generic;
using OnePF;
using UnityEngine;

public static class UpsightMgr
{
    public static bool enabled { get; private set; }
    public static bool paused { get; private set; }
    public static readonly List<string> preloads = new();
    public static readonly List<(string placement, bool showsOverlayImmediately)> contentRequests = new();
    public static readonly List<(Purchase purchase, double price)> purchases = new();

    public static void Reset() { enabled = paused = false; preloads.Clear(); contentRequests.Clear(); purchases.Clear(); }

    public static void PreloadContentRequest(string placement) { preloads.Add(placement); Debug.Log("Upsight PreloadContentRequest " + placement); }

    /// <summary>
    /// Nothing is requested from Upsight or shown in this stub, so no overlay ever appears. The
    /// placement is only recorded and logged.
    /// </summary>
    public static void SendContentRequest(string placement, bool showsOverlayImmediately)
    {
        contentRequests.Add((placement, showsOverlayImmediately));
        Debug.Log("Upsight SendContentRequest " + placement + " showsOverlayImmediately=" + showsOverlayImmediately);
    }

    public static void OnApplicationPause(bool paused) { UpsightMgr.paused = paused; Debug.Log("Upsight OnApplicationPause " + paused); }

    public static void OnEnable() { enabled = true; Debug.Log("Upsight OnEnable"); }

    public static void OnDisable() { enabled = false; Debug.Log("Upsight OnDisable"); }

    public static void TrackInAppPurchase(Purchase purchase, int quantity, UpsightAndroidPurchaseResolution resolution, double price,
        string orderId, string store, string receipt)
    {
        purchases.Add((purchase, price));
        Debug.Log("Upsight TrackInAppPurchase " + purchase?.Sku + " x" + quantity + " " + resolution + " price=" + price + " order=" + orderId + " store=" + store);
    }
}

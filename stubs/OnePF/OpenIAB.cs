// Stand-in for the OpenIAB (OnePF) billing plugin: a local store that answers unpaid; only a test's call makes it pay.
using System.Collections.Generic;

namespace OnePF;

public class Options
{
    public int discoveryTimeoutMs;
    public Dictionary<string, string> storeKeys;
}

public class OpenIAB_Android
{
    public const string STORE_GOOGLE = "com.google.play";
}

public class OpenIAB
{
    // The stand-in store's catalogue, by store SKU; prices in US dollars.
    static readonly Dictionary<string, (string title, string description, string price)> catalogue = new() {
        { "gold_2x", ("Gold Doubler", "Double gold", "2.99") },
        { "gold_00", ("Gold Pouch", "Some gold", "0.99") },
        { "gold_01", ("Gold Bag", "More gold", "1.99") },
        { "gold_02", ("Gold Sack", "Much gold", "4.99") },
        { "gold_03", ("Gold Chest", "Lots of gold", "9.99") },
        { "gold_04", ("Gold Vault", "Heaps of gold", "19.99") },
        { "gold_2x_vgp", ("Gold Doubler", "Double gold", "2.99") },
        { "gold_00_vgp", ("Gold Pouch", "Some gold", "0.99") },
        { "gold_01_vgp", ("Gold Bag", "More gold", "1.99") },
        { "gold_02_vgp", ("Gold Sack", "Much gold", "4.99") },
        { "gold_03_vgp", ("Gold Chest", "Lots of gold", "9.99") },
        { "gold_04_vgp", ("Gold Vault", "Heaps of gold", "19.99") },
    };
    const string defaultPrice = "0.99";
    static readonly Dictionary<string, string> storeSkus = new();
    static readonly Inventory inventory = new();
    static bool paid;
    static int orders;

    // Test hook: true makes purchases succeed as if paid; false (the default) answers unpaid and forgets the purchases.
    public static void SetPaidForTest(bool paid)
    {
        OpenIAB.paid = paid;
        if (!paid)
            inventory.purchases.Clear();
    }

    /// <summary>
    /// The store name is ignored in this stub, so one mapping serves every store, while OpenIAB
    /// keeps a separate SKU mapping for each store.
    /// </summary>
    public static void mapSku(string sku, string storeName, string storeSku) { storeSkus[sku] = storeSku; }

    /// <summary>
    /// The options are ignored and billing is always reported as supported in this stub, unlike
    /// OpenIAB, which binds to a store and can raise billingNotSupportedEvent instead.
    /// </summary>
    public static void init(Options options) { OpenIABEventManager.BillingSupported(); }

    // Ends the session: the SKU mapping and details go; the purchases stay with the store.
    public static void unbindService()
    {
        storeSkus.Clear();
        inventory.details.Clear();
    }

    public static void queryInventory(string[] skus)
    {
        foreach (string sku in skus)
        {
            if (!catalogue.TryGetValue(storeSkus.TryGetValue(sku, out string storeSku) ? storeSku : sku, out var item))
                item = (sku, "", defaultPrice);
            inventory.details[sku] = new SkuDetails {
                Sku = sku, Title = item.title, Description = item.description, Price = "$" + item.price, PriceValue = item.price
            };
        }
        OpenIABEventManager.InventoryQueried(inventory);
    }

    /// <summary>
    /// No store purchase flow runs in this stub. Until SetPaidForTest(true) is called, every
    /// purchase fails with code 6. After it, every purchase succeeds at once with the next numbered
    /// order id.
    /// </summary>
    public static void purchaseProduct(string sku, string developerPayload)
    {
        if (!paid)
        {
            OpenIABEventManager.PurchaseFailed(6, "Payment not made: the stand-in store takes no payment (" + sku + " unpaid)");
            return;
        }
        string orderId = "GPA.0000-0000-0000-" + (++orders).ToString("D5");
        Purchase purchase = new Purchase { Sku = sku, DeveloperPayload = developerPayload, OrderId = orderId, AppstoreName = OpenIAB_Android.STORE_GOOGLE };
        inventory.purchases[sku] = purchase;
        OpenIABEventManager.Purchased(purchase);
    }

    public static void consumeProduct(Purchase purchase)
    {
        if (purchase != null)
            inventory.purchases.Remove(purchase.Sku);
        OpenIABEventManager.Consumed(purchase);
    }

    public static void restoreTransactions() { OpenIABEventManager.Restored(); }
}

public class Inventory
{
    internal readonly Dictionary<string, SkuDetails> details = new();
    internal readonly Dictionary<string, Purchase> purchases = new();

    public SkuDetails GetSkuDetails(string sku) => details.TryGetValue(sku, out SkuDetails d) ? d : null;

    public Purchase GetPurchase(string sku) => purchases.TryGetValue(sku, out Purchase p) ? p : null;

    public int GetSkuCount() => details.Count;
}

public class SkuDetails
{
    public string Sku { get; internal set; }
    public string Title { get; internal set; }
    public string Description { get; internal set; }
    public string Price { get; internal set; }
    public string PriceValue { get; internal set; }
}

public class Purchase
{
    public string Sku { get; internal set; }
    public string DeveloperPayload { get; internal set; }
    public string OrderId { get; internal set; }
    public string AppstoreName { get; internal set; }

    public override string ToString() => "Purchase " + Sku + " order=" + OrderId + " payload=" + DeveloperPayload;
}

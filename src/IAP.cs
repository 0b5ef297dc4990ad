/*
 * Wraps the OpenIAB billing plugin in a singleton MonoBehaviour. Init subscribes handlers to
 * OpenIABEventManager events, maps every SKU to the Google store and starts the plugin.
 * billingSupportedEvent then queries the inventory, and queryInventorySucceededEvent stores it and
 * finishes initialization. A purchase runs from RequestBuy through the plugin's success or failure
 * events into OnPurchaseComplete or OnPurchaseFailed. Callers poll PurchaseFinished or
 * RestoreFinished and must call ProcessPurchase or ProcessRestore before another request is
 * accepted. The inventory and restore state are static and shared by all instances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using OnePF;

public class IAP : MonoBehaviour
{
	/// <summary>
	/// Snapshot of a store listing built by GetProductData. price holds the store's display text,
	/// while priceValue is the text that OnIAPReceiptVerified and GetProductPriceValue parse as a
	/// number.
	/// </summary>
	public class ProductData
	{
		public string name;
		public string description;
		public string price;
		public string priceValue;

		public ProductData()
		{
		}

		public ProductData( string _name, string _description, string _price, string _priceValue )
		{
			name = _name;
			description = _description;
			price = _price;
			priceValue = _priceValue;
		}
	}

	/// <summary>
	/// Out-parameter for the OnVGP coroutine, since a coroutine cannot return a value. It starts as
	/// PURCHASE_FAILED, so the caller sees failure if OnVGP ends without finishing a purchase, for
	/// example when purchases are disabled.
	/// </summary>
	public class VGPResult
	{
		public PurchaseState result = PurchaseState.PURCHASE_FAILED;
		
		public VGPResult()
		{
		}

		public bool Failed()
		{
			return ( result != PurchaseState.PURCHASE_COMPLETE );
		}
	}

	/// <summary>
	/// Set in Awake to the component that woke last. HasBought uses it to verify payloads, so it
	/// must be set before HasBought runs.
	/// </summary>
	public static IAP instance;

	private string lastError = String.Empty;

	/// <summary>
	/// How many more Init attempts billingNotSupportedEvent may schedule. Each scheduled retry
	/// lowers it by one, so at most five retries follow the first attempt.
	/// </summary>
	private int retryCount = 5;
	/// <summary>
	/// Details of the purchase in flight, captured by RequestBuy so the purchase events can report
	/// its price and SKU. purchaseSucceededEvent clears it after use.
	/// </summary>
	private SkuDetails currentPurchaseDetails = null;

	public enum State{
		UNINITIALIZED,
		INITIALIZING,
		INITIALIZED,
		INIT_FAILED,
		DESTROYED
	}
	
	public enum PurchaseState
	{
		NONE,
		PURCHASING,
		PURCHASE_COMPLETE,
		PURCHASE_FAILED
	}

	private enum PurchaseEnabledState{
		UNKNOWN,
		ENABLED,
		DISABLED
	}

	public enum RestoreState
	{
		RESTORE_NONE,
		RESTORING,
		RESTORE_OK,
		RESTORE_ERROR
	}
	
	public enum PurchaseType
	{
		MANAGED,
		COUSUMABLE,
		AUTO_CONSUMABLE
	}
	
	/// <summary>
	/// Each value indexes purchaseSku and purchaseType directly, so this order must match those
	/// arrays. COUNT is the number of real entries and bounds the consume loop in OnInitialized.
	/// </summary>
	public enum PurchaseID
	{
		GOLD_2X,
		GOLD_00,
		GOLD_01,
		GOLD_02,
		GOLD_03,
		GOLD_04,
		GOLD_2X_VGP,
		GOLD_00_VGP,
		GOLD_01_VGP,
		GOLD_02_VGP,
		GOLD_03_VGP,
		GOLD_04_VGP,
		COUNT
	};

	/// <summary>
	/// Stays UNKNOWN until the billing-supported or billing-not-supported event arrives. OnVGP goes
	/// ahead only while it is not DISABLED.
	/// </summary>
	private PurchaseEnabledState purchasesEnabled = PurchaseEnabledState.UNKNOWN;
	/// <summary>
	/// Static and filled only by queryInventorySucceededEvent. GetProductData checks it for null;
	/// the other readers run after initialization has set it.
	/// </summary>
	private static Inventory inventory = null;

	public State state = State.UNINITIALIZED;
	
	/// <summary>
	/// Set by billingNotSupportedEvent and consumed by Update, so the retried Init runs from the
	/// frame loop rather than inside the plugin's failure callback.
	/// </summary>
	private bool retryInit = false;

	/// <summary>
	/// Moves from NONE to PURCHASING to PURCHASE_COMPLETE or PURCHASE_FAILED. RequestBuy starts a
	/// purchase only from NONE, and ProcessPurchase resets it to NONE.
	/// </summary>
	public PurchaseState purchaseState;

	//IMPORTANT: set your Google Play public key string when sending your app to the store
	public static string public_key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	/// <summary>
	/// The position of each SKU in this array is its PurchaseID value and its index into
	/// purchaseType.
	/// </summary>
	public static string[] purchaseSku = asID.purchaseSku;
	public static PurchaseType[] purchaseType = asID.purchaseType;

	/// <summary>
	/// Follows the same cycle as purchaseState: RestoreCompletedTransactions starts it, the restore
	/// events finish it and ProcessRestore resets it.
	/// </summary>
	public static RestoreState restoreState = RestoreState.RESTORE_NONE;
	public static string lastRestoreError = String.Empty;
	
	void Awake()
	{
		instance = this;

	}
	
	public string GetLastError()
	{
		return lastError;
	}

	public void SetLastError( string error )
	{
		lastError = error;
	}

	/// <summary>
	/// Maps a SKU back to its index by linear search and returns -1 for an unknown SKU. For
	/// example, the SKU at position 3 yields 3, which casts to PurchaseID.GOLD_02.
	/// </summary>
	private static int Purchase2ID( string purchaseName )
	{
		for( int i = 0; i < IAP.purchaseSku.Length; i++ )
		{
			if ( IAP.purchaseSku[i] == purchaseName )
			{
				return i;
			}
		}
		return -1;
	}
	
	public void OnEnable()
	{
	}

	/// <summary>
	/// Resets purchaseState to NONE on every call. It subscribes and starts the plugin only from
	/// UNINITIALIZED or INIT_FAILED, so a call while INITIALIZING or INITIALIZED leaves the plugin
	/// alone. The result arrives later through the billing and inventory events.
	/// </summary>
	public void Init()
	{
		purchaseState = PurchaseState.NONE;
		
		if (( state == State.UNINITIALIZED ) ||
		    ( state == State.INIT_FAILED ))
		{
			Debug.Log("\nIAP Create");
			
			state = State.INITIALIZING;
			
			//billing supported
			OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
			 
			//querry inventory
			OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			
			//purchases
			OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;

			OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
            OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;			
			
			OpenIABEventManager.restoreSucceededEvent += OnRestoreSuceededEvent;
			OpenIABEventManager.restoreFailedEvent += OnRestoreFailedEvent;
			OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
			
			try
			{
                for (int i = 0; i < purchaseSku.Length; i++)
                {
				    // Maps each SKU to the same identifier on the Google store, so the rest of the
				    // class uses one name per product.
				    OpenIAB.mapSku(purchaseSku[i], OpenIAB_Android.STORE_GOOGLE, purchaseSku[i]);
                }
				Options options = new Options();
				// Store discovery gives up after 10000 ms, that is ten seconds.
				options.discoveryTimeoutMs = 10000;
				options.storeKeys = new Dictionary<string, string>{{OpenIAB_Android.STORE_GOOGLE, public_key}};
				
				OpenIAB.init(options);
			}
			catch( Exception )
			{
				Debug.Log("Error initializing OpenIAB. There is probably no Internet connection");
				
				// Only exceptions thrown during this setup call land here. A billing failure
				// reported later arrives through billingNotSupportedEvent instead.
				state = State.INIT_FAILED;
			}

		}

	}
	
	void OnApplicationQuit()
	{
		Destroy();
	}
	
	/// <summary>
	/// The DESTROYED check makes the unsubscribes and the service unbind run at most once, whether
	/// Destroy is called directly or from OnApplicationQuit. Afterwards StateFailed reports true.
	/// </summary>
	public void Destroy()
	{
		if (state != State.DESTROYED)
		{
			state = State.DESTROYED;
			
			//billing supported
			OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
			OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
			
			//querry inventory
			OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
			OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
			
			//purchases
			OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
			OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;

			OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
            OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;			
			
			OpenIABEventManager.restoreSucceededEvent -= OnRestoreSuceededEvent;
			OpenIABEventManager.restoreFailedEvent -= OnRestoreFailedEvent;
			OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
			
	    	OpenIAB.unbindService();
		}
	}
	
	
	public void RequestBuy (PurchaseID id)
	{
		RequestBuy( id, 1 );
	}
	
	public void RequestBuy (PurchaseID id, int amount)
	{
		RequestBuy( IAP.purchaseSku[(int)id], amount );
	}
	
	/// <summary>
	/// Ignored unless the previous purchase was reset with ProcessPurchase. Any product that is not
	/// MANAGED gets a fresh random order id as its payload; MANAGED products get an empty one.
	/// </summary>
	public void RequestBuy (string purchaseID, int amount)
	{
		if ( purchaseState == PurchaseState.NONE )
		{
			purchaseState = PurchaseState.PURCHASING;
			
			currentPurchaseDetails = inventory.GetSkuDetails( purchaseID );
			OpenIAB.purchaseProduct( purchaseID, ComputePayload( purchaseType[Purchase2ID(purchaseID)] != PurchaseType.MANAGED ) );
		}
	}

	//restore transactions
	public static void RestoreCompletedTransactions()
	{
		// A restore that is still running, or finished but not yet acknowledged with
		// ProcessRestore, blocks a new request.
		if ( restoreState == RestoreState.RESTORE_NONE )
		{
			restoreState = RestoreState.RESTORING;
			OpenIAB.restoreTransactions();
		}
	}

	public static void ShowStore()
	{
	}
	
	/// <summary>
	/// Returns null before the inventory arrives, or when the store returned no details for the
	/// SKU.
	/// </summary>
	public static ProductData GetProductData(string productID)
	{
        Debug.Log("GetProductData: " + productID);
		if (IAP.inventory != null)
		{
			SkuDetails product = inventory.GetSkuDetails(productID);
			if (product != null)
			{
				return new ProductData(product.Title, product.Description, product.Price, product.PriceValue);
			}
		}
		return null;
	}
	
	
	public static bool PurchasesAvailable()
	{
		return true;
	}
	
	public bool PurchasesEnabled()
	{
		return ( purchasesEnabled == PurchaseEnabledState.ENABLED );
	}

	public bool PurchasesDisabled()
	{
		return ( purchasesEnabled == PurchaseEnabledState.DISABLED );
	}

	public bool StateReady()
	{
		return ( state == State.INITIALIZED );
	}

	public bool StateFailed()
	{
		return (( state == State.INIT_FAILED ) ||
		    ( state == State.DESTROYED ));
	}

	/// <summary>
	/// Needs billing enabled, the INITIALIZED state and details for every configured SKU. If one
	/// SKU is missing from the inventory it stays false, and OnVGP keeps waiting.
	/// </summary>
	public bool Ready()
	{
		if ( PurchasesAvailable() && PurchasesEnabled() && StateReady() )
		{
            Debug.Log("Expected SKU count: " + purchaseSku.Length + " Found SKU count: " + inventory.GetSkuCount());
            return (inventory.GetSkuCount() == purchaseSku.Length);
		}

		return false;
	}

	/// <summary>
	/// Counts a purchase only when the inventory holds it and its payload passes
	/// VerifyDeveloperPayload. For MANAGED products that check always passes.
	/// </summary>
	public static bool HasBought( PurchaseID product )
	{
        Purchase purchase = inventory.GetPurchase(purchaseSku[(int)product]);
		return ((purchase != null) && instance.VerifyDeveloperPayload(purchase.DeveloperPayload, purchaseType[(int)product] != PurchaseType.MANAGED));
	}

	public static string GetProductID(int id)
	{
        return purchaseSku[id];
	}
	
	/// <summary>
	/// The restore handlers only record the outcome. The per-item work happens in
	/// OnTransactionRestored, which runs once for each restored SKU.
	/// </summary>
	public void OnRestoreSuceededEvent()
	{
		if (restoreState != RestoreState.RESTORE_OK)
		{
			restoreState = RestoreState.RESTORE_OK;
			Debug.Log( "Restore Suceeded!" );
		}
	}

	public void OnRestoreFailedEvent( string msg )
	{
		if (restoreState != RestoreState.RESTORE_ERROR)
		{
			lastRestoreError = msg;
			restoreState = RestoreState.RESTORE_ERROR;
			Debug.Log( "Restore failed: " + msg );
		}
	}
	
	/// <summary>
	/// Unknown SKUs are ignored. Known ones are handed to SaveData as completed purchases.
	/// </summary>
	public void OnTransactionRestored(string sku)
	{
        Debug.Log("OnTransactionRestored: " + sku);

		int id = Purchase2ID(sku);
        if (id >= 0 && SaveData.instance != null)
        {
            SaveData.instance.OnPurchaseComplete(id, true);
        }
	}
	
	public static bool RestoreFinished()
	{
		return (( restoreState == RestoreState.RESTORE_OK ) ||
		    ( restoreState == RestoreState.RESTORE_ERROR ));
	}
	
	public static void ProcessRestore()
	{
		restoreState = RestoreState.RESTORE_NONE;
	}

	/// <summary>
	/// Waits for the request to finish. A response body equal to "success", ignoring case, counts
	/// as verification and is passed to OnIAPReceiptVerified; an error is only logged.
	/// </summary>
	private IEnumerator WaitForServerReceiptCheck(WWW www, Purchase product)
	{
		yield return www;
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.data);
            if( www.data.ToLower() == "success" )
            {
                OnIAPReceiptVerified( product );
            }
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
	}

	/// <summary>
	/// Converts the parsed price to whole cents with rounding, so a priceValue of 0.99 becomes 99,
	/// and sends that to analytics and to SaveData.OnIAP. If the listing is missing or the price
	/// text does not parse, nothing is reported.
	/// </summary>
	void OnIAPReceiptVerified( Purchase product )
	{
		PurchaseID id = (PurchaseID)Purchase2ID( product.Sku );
		ProductData data = GetProductData( product.Sku );
		if ( data != null )
		{
			float price = 0;
			if ( float.TryParse( data.priceValue, out price ) )
			{
				int priceInCents = (int)Mathf.Round( price * 100 );
				SaveData.SendKontagentEvent( "iap_purchase", string.Empty, id.ToString(), priceInCents.ToString() );
				KontagentBinding.revenueTracking( priceInCents, null );
				SaveData.instance.OnIAP( id.ToString(), priceInCents.ToString() );
			}
		}
	}
	
	/// <summary>
	/// A null or unknown product marks the purchase failed with a localized error. Auto-consumable
	/// items are only consumed here, and OnConsumePurchaseSucceeded grants them later. Other types
	/// go to SaveData at once, and the last branch runs only when SaveData has no instance.
	/// </summary>
	public void OnPurchaseComplete( Purchase product, int quantity )
	{
		Debug.Log("OnPurchaseComplete");

		if ( product == null )
		{
			lastError = LocMgr.GetText ("#INCORRECT_PURCHASE");
			
			Debug.Log( "INCORRECT_PURCHASE: product == null" );
			
			purchaseState = PurchaseState.PURCHASE_FAILED;
		
			return;
		}
		
		int id = Purchase2ID(product.Sku);
		if ( id < 0 )
		{
			lastError = LocMgr.GetText ("#INCORRECT_PURCHASE");
			
			Debug.Log( "INCORRECT_PURCHASE: id < 0" );
			
			purchaseState = PurchaseState.PURCHASE_FAILED;
			
			return;
		}

		purchaseState = PurchaseState.PURCHASE_COMPLETE;
		
		Debug.Log( "TransactionCompleted: " + product.Sku + ", " + quantity );
		
		if ( purchaseType[id] == PurchaseType.AUTO_CONSUMABLE )
		{
            Debug.Log( "AUTO_CONSUMABLE purchase" );
			OpenIAB.consumeProduct( product );
		}
		else if ((purchaseType[id] != PurchaseType.AUTO_CONSUMABLE) &&
		         (SaveData.instance != null ))
		{
			SaveData.instance.OnPurchaseComplete(id, true);
		}
		else
		{
			lastError = LocMgr.GetText ("#INCORRECT_PURCHASE");
			purchaseState = PurchaseState.PURCHASE_FAILED;
		}
	}
	
	/// <summary>
	/// Keeps the message of the first failure. Repeated failure events are ignored until
	/// ProcessPurchase resets the state.
	/// </summary>
	public void OnPurchaseFailed( string productID, int quantity, string localizedDescription )
	{
		if ( purchaseState != PurchaseState.PURCHASE_FAILED)
		{
			purchaseState = PurchaseState.PURCHASE_FAILED;
			
			Debug.Log ("TransactionFailed: " + productID + ", " + quantity + ", " + localizedDescription );
			lastError = localizedDescription;
		}
	}
	
	public bool PurchaseFinished()
	{
		return (( purchaseState == PurchaseState.PURCHASE_COMPLETE ) ||
		    ( purchaseState == PurchaseState.PURCHASE_FAILED ));
	}
	
	/// <summary>
	/// Callers read purchaseState after PurchaseFinished returns true, then call this so the next
	/// RequestBuy is accepted.
	/// </summary>
	public void ProcessPurchase()
	{
		purchaseState = PurchaseState.NONE;
	}

	/// <summary>
	/// Runs its body once, on the first inventory success. It sets the gold multiplier from GOLD_2X
	/// ownership: gold data entry 0 when owned, otherwise 1. It also consumes any auto-consumable
	/// purchase still in the inventory whose payload matches the stored order id, which grants the
	/// item through OnConsumePurchaseSucceeded.
	/// </summary>
	void OnInitialized()
	{
		if (state != State.INITIALIZED)
		{
			state = State.INITIALIZED;

			Debug.Log( "\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\nIAP Initialization Completed" );
			if (HasBought(PurchaseID.GOLD_2X))
			{
                Debug.Log("PurchaseID.GOLD_2X item bought");
				Profile.GoldData gold = ConstData.instance.GetGoldData(0);
				if (gold != null)
				{
					SaveData.instance.SetGoldMultiplier(gold.multiplier);
				}
			}
			else
			{
                Debug.Log("PurchaseID.GOLD_2X item NOT bought");
				SaveData.instance.SetGoldMultiplier(1);
			}

            for (int i = 0; i < (int)PurchaseID.COUNT; i++)
            {
                if (purchaseType[i] == PurchaseType.AUTO_CONSUMABLE)
                {
                    Purchase purchase = inventory.GetPurchase(purchaseSku[i]);
                    if (purchase != null && VerifyDeveloperPayload(purchase.DeveloperPayload, true))
                    {
                        OpenIAB.consumeProduct(inventory.GetPurchase(purchaseSku[i]));
                    }
                }
            }
		}
	}

    /// <summary>
    /// The 62 characters allowed in a random payload.
    /// </summary>
    private static string characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
    private static int payloadLength = 15;

    /// <summary>
    /// Draws 15 characters by rejection sampling so every character is equally likely. With 62
    /// characters, limit is 256 - (256 % 62) = 248. Bytes 248 to 255 are discarded, and each
    /// remaining byte maps by modulo, so every character is hit by exactly four byte values.
    /// </summary>
    public static string ComputeRandomString()
    {
        string randomString = string.Empty;
        RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        byte[] buffer = new byte[1];
        int limit = 256 - (256 % characters.Length);
        while (randomString.Length < payloadLength)
        {
            rng.GetBytes(buffer);
            if (buffer[0] < limit)
            {
                randomString += characters[buffer[0] % characters.Length];
            }
        }
        return randomString;
    }

    /// <summary>
    /// Only consumable purchases get a payload. The value is saved as lastOrderId and flushed
    /// before the purchase starts, so VerifyDeveloperPayload can compare against it later. Only one
    /// order id is kept, so each new consumable purchase replaces the previous one.
    /// </summary>
    public static string ComputePayload(bool consumable)
    {
        if (consumable)
        {
            string orderId = ComputeRandomString();
            CustomPlayerPrefs.SetString("lastOrderId", orderId);
            CustomPlayerPrefs.Flush();
            return orderId;
        }
        return string.Empty;
    }

    /// <summary>
    /// A consumable payload must equal the single stored lastOrderId. Non-consumables pass without
    /// any check.
    /// </summary>
    bool VerifyDeveloperPayload(string developerPayload, bool consumable)
    {
        string currentPayload = CustomPlayerPrefs.GetString("lastOrderId");
        if (consumable)
        {
            Debug.Log("developerPayload: " + developerPayload + " currentPayload: " + currentPayload);
            return ( currentPayload == developerPayload );
        }
        {
            Debug.Log("Non-consumable product. No payload");
            return true;
        }
    }

    void TrackUmengPayment(string paycode)
    {
    }

    void TrackUmengPayment(string paycode, int price)
    {
    }

    //IAP event handlers
    //===========================================================
    void billingSupportedEvent()
    {
        Debug.Log("\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\nbillingSupportedEvent SUCCESS");

        // Second step of initialization: billing is enabled, and the inventory query for all SKUs
        // reports back through the queryInventory events.
        purchasesEnabled = PurchaseEnabledState.ENABLED;
        OpenIAB.queryInventory(purchaseSku);
    }
	
    /// <summary>
    /// Marks the failure once per attempt and, while retries remain, asks Update to call Init
    /// again. For example, with retryCount at 5 a first failure leaves 4 and schedules one retry.
    /// Init's INITIALIZING state lets the next failure pass the guard.
    /// </summary>
    void billingNotSupportedEvent( string error )
    {
        if (state != State.INIT_FAILED)
        {
            if (error != null)
            {
                Debug.Log("\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\nbillingNotSupportedEvent ERROR: " + error);
            }
            state = State.INIT_FAILED;
            purchasesEnabled = PurchaseEnabledState.DISABLED;

            if (retryCount > 0)
            {
                retryCount--;
                retryInit = true;
                Debug.Log("Retry init: " + retryCount);
            }
        }
    }
	
	void queryInventorySucceededEvent( Inventory _inventory )
	{
		// Storing the shared inventory is the last step of initialization.
		inventory = _inventory;
		OnInitialized();
	}
	
	/// <summary>
	/// This path schedules no retry; only billingNotSupportedEvent does.
	/// </summary>
	void queryInventoryFailedEvent( string error )
	{
		if (state != State.INIT_FAILED)
		{
            Debug.Log("\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\nQueryInventoryFailedEvent: " + error);

            state = State.INIT_FAILED;
		}
	}
	
	
	/// <summary>
	/// Reports the price from the details captured at RequestBuy to purchase tracking, then
	/// processes the purchase with a quantity of 1.
	/// </summary>
	void purchaseSucceededEvent (Purchase purchase)
	{
        Debug.Log("\npurchaseSucceededEvent\n");
        if (currentPurchaseDetails != null)
        {
            float price = 0;
            if (float.TryParse(currentPurchaseDetails.PriceValue, out price))
            {
                double priceInDollars = (double)price;
                UpsightMgr.TrackInAppPurchase(purchase, 1, UpsightAndroidPurchaseResolution.Bought, priceInDollars, purchase.OrderId, purchase.AppstoreName, string.Empty);
            }
            currentPurchaseDetails = null;
        }

        OnPurchaseComplete(purchase, 1);
	}
	
	void purchaseFailedEvent (int errorCode, String errorMessage)
	{
        Debug.Log("purchaseFailedEvent");
		// The plugin's error code is not used. The SKU comes from the captured details, or is
		// empty when none were captured.
		OnPurchaseFailed( currentPurchaseDetails != null ? currentPurchaseDetails.Sku : string.Empty, 1, errorMessage );
	}

    void OnConsumePurchaseSucceeded(Purchase purchase)
    {
        Debug.Log("Consume purchase succeded: " + purchase.ToString());

        // Grants the consumed item only when its payload still matches the stored order id.
        if (SaveData.instance != null && purchase != null && VerifyDeveloperPayload(purchase.DeveloperPayload, true))
        {
            int id = Purchase2ID(purchase.Sku);
            SaveData.instance.OnPurchaseComplete(id, true);
        }
    }

    void OnConsumePurchaseFailed(string error)
    {
        Debug.Log("Consume purchase failed: " + error);
    }

    /// <summary>
    /// Runs a whole purchase as a coroutine. It starts Init if needed, waits frame by frame until
    /// Ready, buys, waits until the purchase finishes, copies the outcome into result and resets
    /// the state. While purchases are disabled it ends at once and leaves result at its default
    /// failure. No timeout applies to either wait.
    /// </summary>
    public IEnumerator OnVGP(string productIdentifier, int quantity, VGPResult result)
	{
        if (PurchasesAvailable() && !PurchasesDisabled())
        {
            if (!Ready())
            {
                Init();
            }

            while (!Ready())
            {
                yield return 0;
            }

            RequestBuy(productIdentifier, quantity);

            while (!PurchaseFinished())
            {
                yield return 0;
            }

            if (result != null)
            {
                result.result = this.purchaseState;
            }
            ProcessPurchase();
        }
	}
	
	public static string GetProductPriceValue( int productID )
	{
		ProductData data = IAP.GetProductData( IAP.purchaseSku[productID] );

		// Falls back to the text "0" when no listing is available.
		return ( data != null ? data.priceValue : "0" );
	}

	void Update ()
	{
		// Performs the retry scheduled by billingNotSupportedEvent, one Init per set flag.
		if (retryInit)
		{
			retryInit = false;

			Init();
		}
	}
}

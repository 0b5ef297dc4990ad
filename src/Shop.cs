/*
 * Builds the shop menu at runtime out of ButtonEx objects. Init adds the fixed close and mode
 * buttons once, while SetMode destroys and rebuilds the item buttons under a child "Items" object
 * whenever the mode changes or a purchase ends. OnButtonPressed dispatches on each button's tag:
 * "Close", an item index, or a ShopMode name. Coin prices come from ConstData scaled by
 * coinPriceMultiplier, and every purchase path ends in OnBuyEnd, which saves, restores locked
 * coins, sets the message and redraws.
 */
using UnityEngine;
using System.Collections;

// The shop: a button per mode, a close button and one button per item of the current mode.
// Boosters, upgrades and projectiles are bought with coins through the profile, gold packs through
// IAP; every purchase is saved.
[System.Serializable]
public class Shop : ButtonExMgr
{
	public ShopType shopType;
	public ShopMode shopMode;
	public Vector3 position = new Vector3(0f, 3.5f, -0.5f);
	public float itemSpacing = 1.2f;
	// Items go in columns of itemRows, so that all lie inside the HUD camera's view.
	public int itemRows = 6;
	public float columnSpacing = 6f;
	public float textSize = 12f;
	public float textFontSize = 0.3f;
	public string message = string.Empty;
	/// <summary>
	/// Parent of the current mode's item buttons; replaced on each SetMode, while the close and
	/// mode buttons stay on the shop's own transform.
	/// </summary>
	GameObject items;

	// Due once, when the coins first reach the cheapest booster.
	public static bool ShowShopTut()
	{
		Profile profile = SaveData.instance.CurrentProfile();
		if (profile.GetTutorial(Profile.Tutorial.SHOP))
			return false;
		// This starts at int.MaxValue, so with no boosters defined the tutorial is due only when
		// coins reach int.MaxValue.
		int cheapest = int.MaxValue;
		for (int i = 0; i < ConstData.instance.booster.Length; i++)
			cheapest = Mathf.Min(cheapest, ConstData.instance.booster[i].GetPrice() * ConstData.instance.coinPriceMultiplier);
		return profile.GetCoins() >= cheapest;
	}

	public virtual void Init(ShopType type, ShopMode mode)
	{
		// shopMode is not set here; SetMode sets it below.
		shopType = type;
		transform.localPosition = position;
		// The Close button sits above the mode row, at x = 4 and y = itemSpacing.
		AddButton(transform, "Close", LocMgr.GetText("#SHOP_CLOSE"), new Vector3(4f, itemSpacing, 0f));
		for (int i = 0; i <= (int)ShopMode.GOLD_MODE; i++)
			AddButton(transform, ((ShopMode)i).ToString(), LocMgr.GetText("#SHOP_" + (ShopMode)i), new Vector3((i - 1.5f) * 2f, 0f, 0f));
		SetMode(mode);
	}

	public virtual void SetMode(ShopMode mode)
	{
		shopMode = mode;
		// Unity destroys objects at the end of the frame, so the old and new Items objects both
		// exist until then.
		if (items)
			Destroy(items);
		items = new GameObject("Items");
		items.layer = gameObject.layer;
		items.transform.parent = transform;
		items.transform.localPosition = new Vector3(0f, -itemSpacing, 0f);
		Profile profile = SaveData.instance.CurrentProfile();
		for (int i = 0; i < ItemCount(); i++)
			AddButton(items.transform, ItemName(i), i.ToString(), ItemText(profile, i), new Vector3((i / itemRows - 1) * columnSpacing, -(i % itemRows) * itemSpacing, 0f));
	}

	public override void Update()
	{
		// Only the shop registered as GlobalObj.instance.shop handles buttons and Escape; any
		// other instance stays idle.
		if (GlobalObj.instance.shop != this)
			return;
		UpdateButtons(Time.deltaTime);
		if (Input.GetKeyDown(KeyCode.Escape))
			Close();
	}

	public override void OnButtonPressed(ButtonEx button)
	{
		// The press is ignored when OnPressedCommon returns false.
		if (!OnPressedCommon(button))
			return;
		int item;
		// The tests run in this order: "Close", then a numeric tag for an item, then a mode name.
		// Mode names never parse as ints, so the cases stay apart. Enum.Parse throws on any other
		// tag.
		if (button.buttonTag == "Close")
			Close();
		else if (int.TryParse(button.buttonTag, out item))
			Buy(item);
		else
			SetMode((ShopMode)System.Enum.Parse(typeof(ShopMode), button.buttonTag));
	}

	public virtual void Close()
	{
		// The coroutine runs on GlobalObj.instance, so it is not bound to this shop's own
		// coroutines.
		GlobalObj.instance.StartCoroutine(GlobalObj.instance.OnCloseShop());
	}

	// A coin purchase fails, changing nothing, when the coins are short or the item is at its top level.
	public virtual void Buy(int item)
	{
		if (shopMode == ShopMode.GOLD_MODE)
		{
			StartCoroutine(BuyGold(item));
			return;
		}
		Profile profile = SaveData.instance.CurrentProfile();
		bool bought;
		if (shopMode == ShopMode.BOOSTER_MODE)
			bought = profile.ShopBooster(item, 0);
		else if (shopMode == ShopMode.IMPROVEMENT_MODE)
			bought = profile.ShopImprovement(item, profile.GetImprovement(item) + 1);
		else
			bought = profile.ShopProjectile(item, profile.GetProjectileLevel(item) + 1);
		// Either result goes through OnBuyEnd, so a failed coin purchase still saves and redraws.
		OnBuyEnd(item, bought ? "#SHOP_BOUGHT" : "#SHOP_NO_COINS", string.Empty);
	}

	public virtual IEnumerator BuyGold(int item)
	{
		IAP.VGPResult result = new IAP.VGPResult();
		// BuyGold waits for the IAP coroutine to finish before reading result. The same item index
		// picks both the SKU here and the gold entry in ItemText.
		yield return StartCoroutine(IAP.instance.OnVGP(IAP.purchaseSku[item], 1, result));
		// The last IAP error is passed as argument {1}; only the "#SHOP_IAP_FAILED" text shows it.
		OnBuyEnd(item, result.Failed() ? "#SHOP_IAP_FAILED" : "#SHOP_BOUGHT", IAP.instance.GetLastError());
	}

	void OnBuyEnd(int item, string text, string error)
	{
		GlobalObj.instance.OnSave();
		GlobalObj.instance.RestoreLockCoins();
		// {0} is the item name and {1} is the error string, which is empty for coin purchases.
		message = string.Format(LocMgr.GetText(text), ItemName(item), error);
		Debug.Log("Shop: " + message + " (" + SaveData.instance.CurrentProfile().GetCoins() + " coins)");
		// Rebuilding the same mode refreshes the counts, levels and prices shown after a purchase.
		SetMode(shopMode);
	}

	int ItemCount()
	{
		switch (shopMode)
		{
			case ShopMode.BOOSTER_MODE: return ConstData.instance.booster.Length;
			case ShopMode.IMPROVEMENT_MODE: return ConstData.instance.improvement.Length;
			case ShopMode.PROJECTILE_MODE: return ConstData.instance.projectile.Length;
			// GOLD_MODE takes the default branch. ConstData.GetGold() and IAP.purchaseSku are
			// indexed by the same item number, so they must line up.
			default: return ConstData.instance.GetGold().Length;
		}
	}

	string ItemName(int i)
	{
		switch (shopMode)
		{
			case ShopMode.BOOSTER_MODE: return ConstData.instance.booster[i].name;
			case ShopMode.IMPROVEMENT_MODE: return ConstData.instance.improvement[i].name;
			case ShopMode.PROJECTILE_MODE: return ConstData.instance.projectile[i].name;
			default: return IAP.purchaseSku[i];
		}
	}

	// The name, what the profile holds and the price of the next one, e.g. "PIG 1 -> 2: 800".
	string ItemText(Profile profile, int i)
	{
		int mult = ConstData.instance.coinPriceMultiplier;
		switch (shopMode)
		{
			case ShopMode.BOOSTER_MODE:
				// Example: a booster held twice, priced 40 with a multiplier of 10, reads "name
				// x2: 400".
				return ItemName(i) + " x" + profile.GetBoosterCount(i) + ": " + ConstData.instance.booster[i].GetPrice() * mult;
			case ShopMode.IMPROVEMENT_MODE:
				return LevelText(i, profile.GetImprovement(i), ConstData.instance.improvement[i].data, mult);
			case ShopMode.PROJECTILE_MODE:
				return LevelText(i, profile.GetProjectileLevel(i), ConstData.instance.projectile[i].data, mult);
			default:
				IAP.ProductData data = IAP.GetProductData(IAP.purchaseSku[i]);
				// A product with no product data shows "-" as its price.
				return ConstData.instance.GetGold()[i].desc + ": " + (data != null ? data.price : "-");
		}
	}

	string LevelText(int i, int level, Profile.ImprovementData.Level[] levels, int mult)
	{
		// A level's next entry is levels[level + 1]. With 3 levels, level 2 shows "max", and level
		// 1 shows "name 1 -> 2:" followed by the price of levels[2] times mult.
		if (level + 1 >= levels.Length)
			return ItemName(i) + " " + level + ": " + LocMgr.GetText("#SHOP_MAX");
		return ItemName(i) + " " + level + " -> " + (level + 1) + ": " + levels[level + 1].GetPrice() * mult;
	}

	void AddButton(Transform parent, string tag, string text, Vector3 pos)
	{
		// The tag doubles as the object name, as the close and mode buttons need.
		AddButton(parent, tag, tag, text, pos);
	}

	void AddButton(Transform parent, string name, string tag, string text, Vector3 pos)
	{
		GameObject go = new GameObject("Shop_" + name);
		go.layer = gameObject.layer;
		go.transform.parent = parent;
		go.transform.localPosition = pos;
		go.AddComponent(typeof(BoxCollider));
		ButtonEx button = go.AddComponent(typeof(ButtonEx)) as ButtonEx;
		button.buttonTag = tag;
		// SetButtonMgr links the button back to this shop.
		button.SetButtonMgr(this);
		GameObject label = new GameObject("Text");
		label.layer = go.layer;
		label.transform.parent = go.transform;
		label.transform.localPosition = Vector3.zero;
		ShopTextData.AddText(label);
		new ShopTextData(go.transform, textSize, textFontSize, 1).SetText(text);
	}
}

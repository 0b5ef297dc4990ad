public class asID
{
	// one per IAP.PurchaseID, in its order
	public static string[] purchaseSku =
	{
		"gold_2x",
		"gold_00",
		"gold_01",
		"gold_02",
		"gold_03",
		"gold_04",
		"gold_2x_vgp",
		"gold_00_vgp",
		"gold_01_vgp",
		"gold_02_vgp",
		"gold_03_vgp",
		"gold_04_vgp"
	};

	// the 2x gold is owned for good; gold packs are consumed as soon as they are bought
	public static IAP.PurchaseType[] purchaseType =
	{
		IAP.PurchaseType.MANAGED,
		IAP.PurchaseType.AUTO_CONSUMABLE,
		IAP.PurchaseType.AUTO_CONSUMABLE,
		IAP.PurchaseType.AUTO_CONSUMABLE,
		IAP.PurchaseType.AUTO_CONSUMABLE,
		IAP.PurchaseType.AUTO_CONSUMABLE,
		IAP.PurchaseType.MANAGED,
		IAP.PurchaseType.AUTO_CONSUMABLE,
		IAP.PurchaseType.AUTO_CONSUMABLE,
		IAP.PurchaseType.AUTO_CONSUMABLE,
		IAP.PurchaseType.AUTO_CONSUMABLE,
		IAP.PurchaseType.AUTO_CONSUMABLE
	};

	public static string profileKey = "profile";

	//IMPORTANT: set your Kontagent API key when sending your app to the store
	public static string kontagentProd = "YOUR_KONTAGENT_API_KEY";
}

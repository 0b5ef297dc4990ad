using UnityEngine;

[System.Serializable]
public class Shop : MonoBehaviour
{
	public static bool ShowShopTut()
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}
}

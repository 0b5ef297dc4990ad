using UnityEngine;

[System.Serializable]
public class PickObjMgr : MonoBehaviour
{
	[System.Serializable]
	public enum PickObjectPropType
	{
		PICK_OBJ_NONE,
		PICK_OBJ_COIN_SILVER,
		PICK_OBJ_COIN_GOLD
	}

	// The coins each pick object is worth, indexed by PickObjectPropType.
	[System.NonSerialized]
	public static int[] coinValue = { 0, 10, 50 };
}

using UnityEngine;

[System.Serializable]
public class PickObjMgr : MonoBehaviour
{
	[System.Serializable]
	public enum PickObjectPropType
	{
		PICK_OBJ_COIN_SILVER,
		PICK_OBJ_COIN_GOLD,
		PICK_OBJ_NONE
	}
}

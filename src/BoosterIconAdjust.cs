using UnityEngine;

[System.Serializable]
public class BoosterIconAdjust : MonoBehaviour
{
	[System.Serializable]
	public enum BoosterPlacement
	{
		LOBBY
	}
}

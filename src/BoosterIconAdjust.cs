using UnityEngine;

// Places a booster icon for where it is shown: one local offset and scale per BoosterPlacement.
[System.Serializable]
public class BoosterIconAdjust : MonoBehaviour
{
	[System.Serializable]
	public enum BoosterPlacement
	{
		LOBBY
	}

	public Vector3[] offset = new Vector3[1];
	public float[] scale = { 1f };

	public virtual void Adjust(BoosterPlacement placement)
	{
		transform.localPosition = offset[(int)placement];
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one * scale[(int)placement];
	}
}

using UnityEngine;

// A button showing one booster's icon: a lobby slot, or one booster of a slot's fan (option is its
// place in the fan, 0 for the slot itself).
[System.Serializable]
public class LobbyBoosterButton : ButtonEx
{
	public Profile.Booster booster = Profile.Booster.COUNT;
	public int option;
	GameObject icon;

	public virtual void Init(Transform anchor, int boosterIndex, int option, LobbyButtonMgr mgr, string tag, BoosterIconAdjust.BoosterPlacement placement)
	{
		this.option = option;
		if (anchor)
		{
			transform.parent = anchor;
			gameObject.layer = anchor.gameObject.layer;
		}
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		buttonTag = tag;
		SetButtonMgr(mgr);
		SetIcon(boosterIndex, placement);
	}

	// Booster.COUNT (or any index outside the booster table) leaves the button empty.
	public virtual void SetIcon(int boosterIndex, BoosterIconAdjust.BoosterPlacement placement)
	{
		if (icon)
			Destroy(icon);
		icon = null;
		booster = Profile.Booster.COUNT;
		if (boosterIndex < 0 || boosterIndex >= ConstData.instance.booster.Length)
			return;
		booster = (Profile.Booster)boosterIndex;
		GameObject prefab = ConstData.instance.booster[boosterIndex].shopIconPrefab;
		icon = prefab ? Instantiate(prefab) as GameObject : new GameObject(ConstData.instance.booster[boosterIndex].name);
		icon.layer = gameObject.layer;
		icon.transform.parent = transform;
		BoosterIconAdjust adjust = icon.GetComponent(typeof(BoosterIconAdjust)) as BoosterIconAdjust;
		if (adjust)
			adjust.Adjust(placement);
		else
		{
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = Vector3.one;
		}
	}
}

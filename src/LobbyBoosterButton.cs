using UnityEngine;

[System.Serializable]
public class LobbyBoosterButton : ButtonEx
{
	public virtual void Init(Transform anchor, int boosterIndex, int option, LobbyButtonMgr mgr, string tag, BoosterIconAdjust.BoosterPlacement placement)
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}

	public virtual void SetIcon(int boosterIndex, BoosterIconAdjust.BoosterPlacement placement)
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}
}

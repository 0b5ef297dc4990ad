[System.Serializable]
public class LobbyBoosterButtonMgr : FanSpreadButtonMgr
{
	public virtual void Init(int slot)
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}

	public virtual void SetupBoosterButton()
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}

	public virtual void SetDirty()
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}
}

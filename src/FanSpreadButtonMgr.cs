[System.Serializable]
public class FanSpreadButtonMgr : ButtonExMgr
{
	public int buttonCount;
	public bool disabledSpread;

	public virtual void StartSpreadIn()
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}
}

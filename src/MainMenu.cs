using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour
{
	[System.NonSerialized]
	public static MainMenu instance;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void OnCredits()
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void OnDisclaimer()
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void OnCreditsEnd()
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void OnProfileStatsEnd()
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}
}

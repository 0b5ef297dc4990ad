using UnityEngine;

// The plank menus of the HUD (settings, pause, level end...) and the mode they show.
[System.Serializable]
public class MenuPlankData
{
	[System.Serializable]
	public enum MenuPlankMode
	{
		PLANK_SETTINGS,
		PLANK_PROFILE,
		PLANK_STATS,
		PLANK_CREDITS,
		PLANK_PAUSE,
		PLANK_CHALLENGE_PAUSE,
		PLANK_ENDLESS_ASSAULT_PAUSE,
		PLANK_WINNER,
		PLANK_LOSER_REWARD,
		PLANK_LEVEL_UPDATE,
		PLANK_CHALLENGE_DONE,
		PLANK_CHALLENGE_DONE_COINS,
		PLANK_CHALLENGE_SUCCESS,
		PLANK_CHALLENGE_FAIL,
		PLANK_ENDLESS_ASSAULT_END,
		PLANK_SHOP
	}

	public MenuPlankMode menuPlankMode = MenuPlankMode.PLANK_SETTINGS;
	public GameObject planksDownPrefab;

	public virtual void SetupMenuPlanks(MenuPlankMode mode)
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void OnMenuPlanksButtonHit()
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void SetRightHand(bool b)
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void SetAudioEnabled(bool audio, bool music)
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void ScrollOutTitle()
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}
}

using UnityEngine;
using System.Collections;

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
	// The level's title bar over the planks; tutorials scroll it up out of view.
	public Transform title;
	public float titleScrollOffset = 4f;
	Vector3 titlePos;
	bool titlePosKept;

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

	// In real time, so it also scrolls while the game is paused.
	public virtual void ScrollOutTitle()
	{
		if (!title)
			return;
		KeepTitlePos();
		iTween.MoveTo(title.gameObject, new Hashtable { { "y", titlePos.y + titleScrollOffset }, { "islocal", true }, { "time", 0.3f }, { "ignoretimescale", true } });
	}

	public virtual void ShowTitle(bool b)
	{
		if (!title)
			return;
		KeepTitlePos();
		iTween.Stop(title.gameObject);
		title.localPosition = titlePos;
		title.gameObject.SetActive(b);
	}

	void KeepTitlePos()
	{
		if (!titlePosKept)
			titlePos = title.localPosition;
		titlePosKept = true;
	}
}

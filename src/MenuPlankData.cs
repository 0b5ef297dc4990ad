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

	// The planks of each mode, indexed by MenuPlankMode (none for the modes MainMenu shows itself).
	public GameObject[] modePlanks = new GameObject[(int)MenuPlankMode.PLANK_SHOP + 1];
	public TextMesh handText;
	public TextMesh audioText;

	// Shows the planks of mode alone and makes their buttons the active set, with their texts.
	public virtual void SetupMenuPlanks(MenuPlankMode mode)
	{
		GlobalObj g = GlobalObj.instance;
		menuPlankMode = mode;
		for (int i = 0; i < modePlanks.Length; i++)
			if (modePlanks[i])
				modePlanks[i].SetActive(false);
		GameObject planks = modePlanks[(int)mode];
		GlobalButtonData data = mode == MenuPlankMode.PLANK_SETTINGS ? g.settingsButtonData : mode == MenuPlankMode.PLANK_PROFILE ? g.profileButtonData : g.pausedButtonData;
		string[] names = mode == MenuPlankMode.PLANK_SETTINGS ? g.settingsButtonNames : mode == MenuPlankMode.PLANK_PROFILE ? g.profileButtonNames : g.pausedButtonNames;
		data.buttonData = new DropDownButtonData[names.Length];
		data.pressedButton = -1;
		if (!planks)
			return;
		planks.SetActive(true);
		g.RecursiveInitializeCustomMenu(planks.transform, data.buttonData, names);
		Profile profile = SaveData.instance.CurrentProfile();
		SetText(planks, "Reward", g.coinReward.ToString());
		SetText(planks, "Points", g.levelPoints.Get().ToString());
		SetText(planks, "Profile", string.Format(LocMgr.GetText("#PROFILE_INFO"), profile.GetPlayerLevel(), profile.GetCoins(), profile.ComputeStarCount()));
		if (mode == MenuPlankMode.PLANK_SETTINGS)
		{
			SetRightHand(profile.IsRightHanded());
			SetAudioEnabled(profile.AudioEnabled(), profile.MusicEnabled());
		}
	}

	static void SetText(GameObject planks, string name, string text)
	{
		Transform t = planks.transform.Find(name);
		TextMesh mesh = t ? t.GetComponent(typeof(TextMesh)) as TextMesh : null;
		if (mesh)
			ShopTextData.OverrideFont(mesh).text = text;
	}

	// The planks knock: their sound plays again.
	public virtual void OnMenuPlanksButtonHit()
	{
		PlayPlanksSound();
	}

	public virtual void PlayPlanksSound()
	{
		if (planksDownPrefab && planksDownPrefab.audio && SaveData.instance.CurrentProfile().AudioEnabled())
			planksDownPrefab.audio.Play();
	}

	public virtual void SetRightHand(bool b)
	{
		if (handText)
			ShopTextData.OverrideFont(handText).text = LocMgr.GetText(b ? "#HAND_RIGHT" : "#HAND_LEFT");
	}

	public virtual void SetAudioEnabled(bool audio, bool music)
	{
		if (audioText)
			ShopTextData.OverrideFont(audioText).text = LocMgr.GetText(music ? "#AUDIO_ALL" : audio ? "#AUDIO_SOUND" : "#AUDIO_OFF");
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

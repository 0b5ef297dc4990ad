using UnityEngine;
using System.Collections;

public partial class GlobalObj : MonoBehaviour
{
	[System.NonSerialized]
	public static GlobalObj instance;
	[System.NonSerialized]
	public static string FLURRY_API = "FLURRY_API_KEY";
	[System.NonSerialized]
	public static Vector3 g_DefDialogPos = Vector3.zero;

	// layers
	public int menuButtonLayer = 8;
	public int handlesLayer = 9;
	public int groundLayer = 10;
	public int hudHandleLayer = 11;

	// time and pause
	public bool mgrUpdate = true;
	public float timeSpeed = 1f;
	public float bakTimeSpeed = 1f;
	public float bakSpeed = 1f;
	public PauseButtonMode pauseButtonMode = PauseButtonMode.PAUSE_DISABLED;
	public PauseReason pauseReason = PauseReason.COUNT;
	public bool pauseRequested;
	public bool skipRequested;
	public bool autoPauseEnabled;
	public Transform[] inGamePauseTrans = new Transform[2];
	public Component boosterMgr;

	// plank buttons
	public bool touchInput;
	public int selectedButton = -1;
	public float buttonBlinkTime;
	public float buttonSelectBlinkFrequency = 10f;
	public float buttonCoolDownSpeed = 2f;
	public GlobalButtonData settingsButtonData = new GlobalButtonData();
	public GlobalButtonData profileButtonData = new GlobalButtonData();
	public MenuPlankData menuPlankData = new MenuPlankData();
	public GameObject dropDown;
	public DropDownMenuState dropDownMenuState = DropDownMenuState.DISABLED;

	// music
	public bool bgMusicPlaying;
	public AudioSource musicAudioSource;
	public string lastMusic = string.Empty;
	public bool lastMusicLoop;

	// current game
	public int currentStageIndex = -1;
	public int currentLevelIndex = -1;
	public int currentChallenge = -1;
	public int endlessAssaultDay = -1;
	public string currentLevel = string.Empty;
	public int lastTutotial = -1;
	public int lastPlayedLevel = -1;
	public int lastPlayedStage = -1;

	// level end
	public bool onLevelEndScreen;
	public int coinReward;
	public bool coinCounterEnabled = true;
	public SecureInt levelPoints = new SecureInt(0);
	public SecureInt levelCoins = new SecureInt(0);
	public float waitForBlinkTime;
	public int waitForBlinkButton = -1;
	public bool victoryDropDownShown;
	public int consecutiveDefeats;
	public Shop shop;
	public ButtonEx shopShortcut;
	public int shopReminderDefeats = 3;

	// HUD
	public HudCamera hudCamera;
	public Camera currentHudCam;
	public Transform hudRoot;
	public Transform inGameRoot;
	public Transform inGameCurrentRockRoot;
	public Transform inGameCurrentPowerUpRoot;
	public Transform menuPlanksRoot;
	public Transform inGamePauseRoot;
	public Transform pauseMenuRoot;
	public Transform pauseMenuLoseRoot;
	public Transform pauseMenuWinRoot;
	public Transform shopShortcutRoot;
	public Transform starCountRoot;
	public float inGameHudLayerAlpha;
	public GameObject dialog;
	public bool dialogAbort;
	// the dialog ShowDialog opens without a prefab of its own, and its growing time
	public GameObject dialogPrefab;
	public float dialogTime = 0.25f;
	// the in-game message's fade time and punch
	public float inGameMsgFadeTime = 0.5f;
	public float inGameMsgPunchScale = 1.5f;
	string inGameMsgText = string.Empty;
	public GameObject starCountPrefab;
	public StarCount starCount;
	public HudButtonMgr hudButtonMgr;
	// Index 27 is the warning banner.
	public GameObject[] hudMsgGO = new GameObject[28];
	public WarningState warningState = WarningState.WARNING_OFF;
	public int warningSequenceNumber;

	// highlights
	public HighlightMesh[] highlighters = new HighlightMesh[16];
	public int highlighterCount;
	public int currentHighlightMesh = -1;
	public float highlighterTime;
	public float lastHighlighterTime;
	public Vector2 highlightDelay = new Vector2(2f, 5f);
	public GameObject highlighterPrefab;

	// tutorials and dialogs
	public GameObject handPrefab;
	public GameObject handGO;
	public GameObject tutPrefab;
	public GameObject optInPrefab;
	public GameObject ratePrefab;
	public HudTutorial hudTut;

	// back button and lobby
	public ButtonEx backButton;
	public bool backPushed;
	public Lobby lobby;
	public GameObject boosterSlotPrefab;
	bool backButtonDisabled;

	// app lifecycle
	public bool appPaused;
	public float accumulatedTime;
	public float lastResume;

	public virtual void Awake()
	{
		// The last Awake wins, and the object lives across scene loads.
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void Start()
	{
		lastResume = Time.realtimeSinceStartup;
		bgMusicPlaying = UtilPlugin.IsMusicPlaying();
		KontagentInit();
		IAP.instance.Init();
		UnityAdsMgr.instance.Initialize();
		EnableAudio(SaveData.instance.CurrentProfile().AudioEnabled());
	}

	public virtual void Update()
	{
		Time.timeScale = timeSpeed;
		UpdateDropDownMenu();
		UpdateInGameHud();
		UpdateHudButtonMgr();
		UpdateHighlightMeshMgr();
		if (!backButtonDisabled && Input.GetKeyDown(KeyCode.Escape))
			OnBackKey();
	}

	public virtual void OnApplicationQuit()
	{
		OnAppQuit();
	}

	// input
	public virtual bool GetInput()
	{
		return Input.GetMouseButton(0);
	}

	public virtual bool GetInputDown()
	{
		return Input.GetMouseButtonDown(0);
	}

	public virtual bool GetInputUp()
	{
		return Input.GetMouseButtonUp(0);
	}

	public virtual Vector3 GetInputPos()
	{
		return Input.mousePosition;
	}

	// game modes
	public virtual bool IsChallenge()
	{
		return currentChallenge >= 0;
	}

	public virtual bool IsEndlessAssault()
	{
		return endlessAssaultDay >= 0;
	}

	public virtual void EndEndlessAssault()
	{
		endlessAssaultDay = -1;
	}

	public virtual string GetStageSelectLevelName()
	{
		return "StageSelect";
	}

	public virtual string GetLevelSelectName(int stageIndex)
	{
		return "LevelSelect" + (stageIndex + 1);
	}

	public virtual void LoadStageSelect()
	{
		Application.LoadLevel(GetStageSelectLevelName());
	}

	public virtual void LoadLevelSelect()
	{
		Application.LoadLevel(GetLevelSelectName(currentStageIndex));
	}

	public virtual void LoadChallengeSelect()
	{
		Application.LoadLevel("ChallengeSelect");
	}

	public virtual void OnSave()
	{
		SaveData.instance.Save();
	}

	// time
	public virtual void PauseTime(PauseReason reason)
	{
		bakTimeSpeed = timeSpeed;
		timeSpeed = 0f;
		pauseReason = reason;
	}

	public virtual void UnPauseTime()
	{
		timeSpeed = bakTimeSpeed;
		pauseReason = PauseReason.COUNT;
	}

	// buttons
	public virtual void DisableButtons(DropDownButtonData[] buttons)
	{
		if (buttons == null)
			return;
		for (int i = 0; i < buttons.Length; i++)
			if (buttons[i] != null)
				buttons[i].active = false;
	}

	// Also blocks the device's back key.
	public virtual void DisableBackButton(bool b)
	{
		backButtonDisabled = b;
		if (backButton)
			backButton.buttonEnabled = !b;
	}

	public virtual void ShowBoosterMgr(bool b)
	{
		if (boosterMgr)
			boosterMgr.gameObject.SetActive(b);
	}

	public virtual Renderer GetHudMsgRenderer(HUD_Message msg)
	{
		return hudMsgGO[(int)msg].renderer;
	}

	public virtual bool GetShopActive()
	{
		return shop != null;
	}

	// music
	public virtual void SetMusic(string name, bool loop)
	{
		SetMusic(name, loop, 0f);
	}

	// Music clips are loaded from Resources/Music; nothing plays while the device's own player
	// plays or the profile has music off, but the clip is kept.
	public virtual void SetMusic(string name, bool loop, float fade)
	{
		lastMusic = name;
		lastMusicLoop = loop;
		if (!musicAudioSource)
			return;
		StopCoroutine("DoMusicFade");
		musicAudioSource.Stop();
		musicAudioSource.clip = Resources.Load("Music/" + name) as AudioClip;
		musicAudioSource.loop = loop;
		if (!musicAudioSource.clip || UtilPlugin.IsMusicPlaying() || !SaveData.instance.CurrentProfile().MusicEnabled())
			return;
		musicAudioSource.volume = fade > 0 ? 0f : 1f;
		musicAudioSource.Play();
		if (fade > 0)
			MusicFadeTo(1f, fade);
	}

	public virtual void SetNewMusic(string name, bool loop, float fade)
	{
		if (name != lastMusic || !musicAudioSource || !musicAudioSource.isPlaying)
			SetMusic(name, loop, fade);
	}

	public virtual void StopMusic()
	{
		if (!musicAudioSource)
			return;
		StopCoroutine("DoMusicFade");
		musicAudioSource.Stop();
	}

	public virtual void StopMusic(float fade)
	{
		if (!musicAudioSource)
			return;
		StopCoroutine("DoMusicFade");
		StartCoroutine(DoMusicFade(0f, fade, true));
	}

	public virtual void MusicFadeTo(float volume, float time)
	{
		if (!musicAudioSource)
			return;
		StopCoroutine("DoMusicFade");
		StartCoroutine(DoMusicFade(volume, time, false));
	}

	// Fades in real time, so it also runs while the game is paused.
	public virtual IEnumerator DoMusicFade(float volume, float time, bool stopAtEnd)
	{
		float from = musicAudioSource.volume;
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < time)
		{
			musicAudioSource.volume = Mathf.Lerp(from, volume, (Time.realtimeSinceStartup - start) / time);
			yield return null;
		}
		musicAudioSource.volume = volume;
		if (stopAtEnd)
			musicAudioSource.Stop();
	}

	// Audio settings cycle: sound and music, sound only, off.
	public virtual void NextAudioSettings()
	{
		Profile profile = SaveData.instance.CurrentProfile();
		if (profile.MusicEnabled())
			profile.SetMusicEnabled(false);
		else if (profile.AudioEnabled())
			profile.SetAudioEnabled(false);
		else
			profile.SetAudioEnabled(true);
		EnableAudio(profile.AudioEnabled());
		if (profile.MusicEnabled())
			SetMusic(lastMusic, lastMusicLoop);
		else
			StopMusic();
	}

	// analytics
	public virtual void SendKontagentEvent(string st1, string st2, string v)
	{
		SaveData.SendKontagentEvent(st1, st2, EventName(), v);
	}

	public virtual void SendKontagentStageEvent(string st1, string st2, string v)
	{
		SaveData.SendKontagentEvent(st1, st2, EventStageName(), v);
	}

	public virtual void SendKontagentChallengeEvent(string st1, string st2, string v)
	{
		SaveData.SendKontagentEvent(st1, st2, EventChallengeName(), v);
	}

	public virtual void SendKontagentEaEvent(string st1, string st2, string v)
	{
		SaveData.SendKontagentEvent(st1, st2, EventEaName(), v);
	}

	public virtual string KontagentEventStageName()
	{
		return EventName();
	}

	// Started by name by the fortress when its door falls, so OnLevelEnd can stop it.
	public virtual IEnumerator DoInvade()
	{
		OnInvaded();
		if (SlingShot.instance)
			SlingShot.instance.OnInvaded();
		yield return null;
		OnLevelEnd(false);
	}

	// plank menus: the buttons of the settings, profile, pause and level end planks
	public string[] settingsButtonNames = { "Profile", "Hand", "Credits", "Achievements", "Leaderboards", "Restore", "Audio", "Disclaimer" };
	public string[] profileButtonNames = { "Stats" };
	// waitForBlinkButton indexes these.
	public string[] pausedButtonNames = { "Menu", "Next", "Restart", "Resume" };
	public GlobalButtonData pausedButtonData = new GlobalButtonData();
	public GameObject[] levelStars = new GameObject[3];
	public float starDelay = 0.5f;
	public float endlessDayDelay = 5f;
	float lastPlankTime;

	// in-game HUD: counters, the door's bar, the warning while the door is hit
	public float inGameHudFadeTime = 0.5f;
	public TextMesh counter;
	public GameObject radialCounter;
	public Transform hpTrans;
	public Transform hpFill;
	public float hpBarWidth = 4f;
	public float warningHoldTime = 2f;
	float lastDoorHP = -1f;
	float lastDoorHitTime = -100f;

	// The assault begins: the in-game HUD fades in, with its pause button, and the game pauses
	// itself when the application comes back from the background.
	public virtual void OnAssaultStart()
	{
		pauseReason = PauseReason.COUNT;
		SetPauseMode(PauseButtonMode.PAUSE_PAUSE);
		SetHudMode(HudMode.IN_GAME);
		InitWarning();
		lastDoorHP = -1f;
		autoPauseEnabled = true;
	}

	// The counter, the door's bar and the warning banner follow the level while the HUD shows.
	public virtual void UpdateInGameHud()
	{
		if (!inGameRoot || !inGameRoot.gameObject.activeInHierarchy)
			return;
		int count = coinCounterEnabled ? levelCoins.Get() : levelPoints.Get();
		if (counter)
		{
			if (count > 0 && !counter.gameObject.activeSelf)
				EnableCounter(true);
			ShopTextData.OverrideFont(counter).text = count.ToString();
		}
		if (!Fortress.instance)
			return;
		float hp = Fortress.instance.GetDoorHP();
		if (hpFill)
			hpFill.localScale = new Vector3(Mathf.Clamp01(hp / Profile.GetFortressHP()), 1f, 1f);
		if (lastDoorHP >= 0f && hp < lastDoorHP)
		{
			lastDoorHitTime = Time.time;
			ShowWarning();
		}
		else if (Time.time - lastDoorHitTime > warningHoldTime)
			HideWarning();
		lastDoorHP = hp;
	}

	// The plank menu that is down takes the pointer; time is real, as the game may be paused.
	public virtual void UpdateDropDownMenu()
	{
		float delta = Time.realtimeSinceStartup - lastPlankTime;
		lastPlankTime = Time.realtimeSinceStartup;
		if (dropDownMenuState != DropDownMenuState.SHOWN)
			return;
		switch (menuPlankData.menuPlankMode)
		{
			case MenuPlankData.MenuPlankMode.PLANK_SETTINGS:
				UpdateWaitForSettingsButton(delta);
				break;
			case MenuPlankData.MenuPlankMode.PLANK_PROFILE:
				UpdateWaitForProfileButton(delta);
				break;
			case MenuPlankData.MenuPlankMode.PLANK_CREDITS:
			case MenuPlankData.MenuPlankMode.PLANK_STATS:
			case MenuPlankData.MenuPlankMode.PLANK_SHOP:
				break;
			default:
				UpdateWaitForPausedButton(delta);
				break;
		}
	}

	public virtual void UpdateWaitForProfileButton(float delta)
	{
		if (UpdateButtons(delta, profileButtonData, 1 << (menuButtonLayer & 31)) != 0)
			return;
		DisableButtons(profileButtonData.buttonData);
		menuPlankData.SetupMenuPlanks(MenuPlankData.MenuPlankMode.PLANK_STATS);
		StartMenuPlanksHide();
		MainMenu.instance.OnProfileStats();
	}

	// The pause and level end buttons; the one waitForBlinkButton names blinks once
	// waitForBlinkTime has passed.
	public virtual void UpdateWaitForPausedButton(float delta)
	{
		DropDownButtonData[] buttons = pausedButtonData.buttonData;
		if (waitForBlinkTime > 0f)
		{
			waitForBlinkTime -= delta;
			if (waitForBlinkTime <= 0f && waitForBlinkButton >= 0 && waitForBlinkButton < buttons.Length && buttons[waitForBlinkButton] != null)
				buttons[waitForBlinkButton].blinking = true;
		}
		int hit = UpdateButtons(delta, pausedButtonData, 1 << (menuButtonLayer & 31));
		if (hit < 0)
			return;
		DisableButtons(buttons);
		dropDownMenuState = DropDownMenuState.DISABLED;
		switch (hit)
		{
			case 0:
				StartCoroutine(OnMenuHit());
				break;
			case 1:
				OnNextLevelHit();
				break;
			case 2:
				StartCoroutine(OnRestartHit());
				break;
			case 3:
				OnResumeHit();
				break;
		}
	}

	// The device's back key: the back button where it shows, the plank menu's way back, resume
	// from the pause planks, else a pause by the pause button's rules.
	public virtual void OnBackKey()
	{
		InitializeHudButtonMgr();
		if (hudButtonMgr.OnBackPressed() || shop != null)
			return;
		MenuPlankData.MenuPlankMode mode = menuPlankData.menuPlankMode;
		if (dropDownMenuState == DropDownMenuState.SHOWN)
		{
			if (mode == MenuPlankData.MenuPlankMode.PLANK_PAUSE || mode == MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_PAUSE ||
				mode == MenuPlankData.MenuPlankMode.PLANK_ENDLESS_ASSAULT_PAUSE)
			{
				dropDownMenuState = DropDownMenuState.DISABLED;
				OnResumeHit();
			}
			else
				OnMenuReturnHit();
		}
		else if (mode == MenuPlankData.MenuPlankMode.PLANK_CREDITS || mode == MenuPlankData.MenuPlankMode.PLANK_STATS)
			OnMenuReturnHit();
		else if (pauseReason == PauseReason.COUNT)
			OnPauseHit();
	}

	// The winner planks' stars come in one by one, each one punching the star counter.
	public virtual IEnumerator DoAnimateStars()
	{
		InitializeStarCount();
		ShowStarCount(true);
		for (int i = 0; i < levelStars.Length; i++)
			if (levelStars[i])
				levelStars[i].SetActive(false);
		for (int i = 0; i < levelStars.Length; i++)
		{
			if (!CheckGoal(i))
				continue;
			yield return StartCoroutine(Util.WaitForRealTime(starDelay));
			if (levelStars[i])
				levelStars[i].SetActive(true);
			PunchStarCount();
		}
	}

	// A goal of a won level: a star the scene manages (an object to destroy) when it set one up,
	// otherwise the share of the door's hit points left, in percent, at least the star's count.
	public virtual bool CheckGoal(int goal)
	{
		if (Fortress.instance == null || Fortress.instance.IsInvaded() || currentStageIndex < 0 || currentLevelIndex < 0)
			return false;
		SceneDefs scene = SceneDefs.instance;
		if (scene && scene.starManagementData != null && goal < scene.starManagementData.Length && scene.starManagementData[goal] != null)
			return scene.starManagementData[goal].achieved;
		ConstData.StarStaticData star = ConstData.instance.GetAssaultData(currentStageIndex, currentLevelIndex).starData[goal];
		return Fortress.instance.GetDoorHP() * 100f >= star.count * Profile.GetFortressHP();
	}

	// Records the challenge as won; true the first time only, when its reward is due.
	public virtual bool OnChallengeSucceeded()
	{
		Profile profile = SaveData.instance.CurrentProfile();
		profile.InitChallengeData();
		if (profile.challenge[currentChallenge] == Profile.PlayState.LEVEL_WON)
			return false;
		profile.challenge[currentChallenge] = Profile.PlayState.LEVEL_WON;
		return true;
	}

	// A day won: its coins are the day's, the points add up over the days. The next day's assault
	// follows after a pause the pause button, in skip mode, cuts short.
	public virtual void OnEndlessAssaultDayEnd()
	{
		endlessAssaultDay++;
		levelCoins = 0;
		inGameRoot.gameObject.SetActive(true);
		SetPauseMode(PauseButtonMode.PAUSE_SKIP);
		StartCoroutine(DoEndlessNextDay());
	}

	public virtual IEnumerator DoEndlessNextDay()
	{
		float end = Time.realtimeSinceStartup + endlessDayDelay;
		while (Time.realtimeSinceStartup < end && pauseButtonMode == PauseButtonMode.PAUSE_SKIP)
			yield return null;
		if (!IsEndlessAssault())
			yield break;
		SetPauseMode(PauseButtonMode.PAUSE_DISABLED);
		onLevelEndScreen = false;
		pauseReason = PauseReason.COUNT;
		LoadEndlessAssault();
	}

	// The endless assault's scene for the current day, which plays the first stage's levels in
	// turn; the run's points carry over.
	public virtual void LoadEndlessAssault()
	{
		currentStageIndex = 0;
		currentLevelIndex = endlessAssaultDay % ConstData.instance.stageData[0].levelData.Length;
		Application.LoadLevel(ConstData.instance.stageData[0].sceneName);
	}

	// The best day reached is kept in the profile.
	public virtual void OnEndlessAssaultEnd()
	{
		Profile profile = SaveData.instance.CurrentProfile();
		if (endlessAssaultDay + 1 > profile.GetProperty((int)Profile.Property.BEST_EA_DAY))
			profile.SetProperty((int)Profile.Property.BEST_EA_DAY, endlessAssaultDay + 1);
	}

	public virtual void InitializeEndlessAssaultMode()
	{
		endlessAssaultDay = 0;
		currentChallenge = -1;
	}

	// Endless assaults play on the first stage's assault scene.
	public virtual void LoadEndlessFirstAssault()
	{
		LoadEndlessAssault();
	}

	// Loads the current stage's assault scene; challenges, which have no stage, play on the first.
	public virtual void RestartLevel()
	{
		Application.LoadLevel(ConstData.instance.stageData[Mathf.Max(currentStageIndex, 0)].sceneName);
	}

	// The next level of the stage, or its level select after the last one; a challenge goes back
	// to the challenge select.
	public virtual void OnLoadNextLevel()
	{
		pauseReason = PauseReason.COUNT;
		timeSpeed = 1f;
		bakTimeSpeed = 1f;
		if (IsChallenge())
		{
			LoadChallengeSelect();
			return;
		}
		if (currentLevelIndex + 1 < ConstData.instance.stageData[currentStageIndex].levelData.Length)
		{
			currentLevelIndex++;
			RestartLevel();
		}
		else
			LoadLevelSelect();
	}

	public virtual void OnLevelEndProceedToNextOne()
	{
		OnNextLevelHit();
	}

	// The in-game HUD goes, and with it the pause button.
	public virtual void LevelEndHideHUD()
	{
		StopCoroutine("DoShowInGameHudLayer");
		SetPauseMode(PauseButtonMode.PAUSE_DISABLED);
		HideInGameMsg();
		if (inGameRoot)
			inGameRoot.gameObject.SetActive(false);
	}

	// Unlock all: every level locked by play (not reached yet) opens; a level locked for purchase
	// stays so.
	public virtual void EnableCheat(Cheat cheat, bool b)
	{
		if (cheat != Cheat.CHEAT_UNLOCK_ALL || !b)
			return;
		Profile.StageData[] stages = SaveData.instance.CurrentProfile().stageData;
		for (int i = 0; i < stages.Length; i++)
			if ((int)stages[i].currentLevel < stages[i].levelData.Length - 1)
				stages[i].currentLevel = stages[i].levelData.Length - 1;
		Debug.Log("Cheat " + cheat + ": every level reached");
		OnSave();
	}

	// Coins collected count the 2x gold's multiplier, and double again with the ad's bonus.
	public virtual int GetCoinMultiplier()
	{
		return SaveData.instance.GetGoldMultiplier() * (UnityAdsMgr.instance.DoubleCoins() ? 2 : 1);
	}

	// A level's first win gives its reward: a booster, which the booster tutorial shows, or a new
	// projectile, whose tutorial then leads on to the next level.
	public virtual void OnLevelReward()
	{
		ConstData.LevelStaticData level = ConstData.instance.GetAssaultData(currentStageIndex, currentLevelIndex);
		Profile profile = SaveData.instance.CurrentProfile();
		if (level.rewardBooster != Profile.Booster.COUNT)
		{
			profile.AddBooster((int)level.rewardBooster);
			StartCoroutine(DoBoosterReward(level.rewardBooster));
		}
		if (level.rewardProjectile != Profile.Projectile.COUNT && !profile.HasProjectile((int)level.rewardProjectile))
		{
			profile.SetProjectileLevel((int)level.rewardProjectile, 1);
			NewProjectileAvailable tut = OnNewProjectileAvailable();
			tut.Initialize(false);
			tut.OnTutorial();
		}
	}

	// The won booster's icon shows over the planks while the tutorial talks about it.
	public virtual IEnumerator DoBoosterReward(Profile.Booster booster)
	{
		LobbyBoosterButton icon = new GameObject("BoosterReward").AddComponent(typeof(LobbyBoosterButton)) as LobbyBoosterButton;
		icon.Init(hudRoot, (int)booster, 0, null, string.Empty, BoosterIconAdjust.BoosterPlacement.LOBBY);
		icon.transform.localPosition = new Vector3(0f, 1f, -0.5f);
		BoosterTutorial tut = OnBoosterTutorial();
		tut.Initialize(false);
		yield return StartCoroutine(tut.OnBoosterReward(icon.gameObject));
		Destroy(icon.gameObject);
	}

	// The boosters the current level or challenge does not allow; null allows all.
	public virtual Profile.Booster[] GetDisableBoosters()
	{
		if (IsChallenge())
			return ConstData.instance.challengeData[currentChallenge].disabledBoosters;
		if (!IsEndlessAssault() && currentStageIndex >= 0 && currentLevelIndex >= 0)
			return ConstData.instance.GetAssaultData(currentStageIndex, currentLevelIndex).disabledBoosters;
		return null;
	}

	// The planks go up while MainMenu shows a page of its own; the menu stays in its mode.
	public virtual void StartMenuPlanksHide()
	{
		StartDropDownHide(false);
	}

	public virtual void StartDropDownShow(MenuPlankData.MenuPlankMode mode)
	{
		StopCoroutine("DoDropDownHide");
		StopCoroutine("DoDropDownShow");
		StartCoroutine(DoDropDownShow(mode, 0f, false, false));
	}

	// b: the planks knock as they go.
	public virtual void StartDropDownHide(bool b)
	{
		StopCoroutine("DoDropDownShow");
		StopCoroutine("DoDropDownHide");
		StartCoroutine(DoDropDownHide(b, OnPlanksHidden.NONE, false));
	}

	public virtual void StartPausedDropDownShow(MenuPlankData.MenuPlankMode mode)
	{
		StartPausedDropDownShow(mode, 0f, false, false);
	}

	// The pause and level end planks come down after delay; pause also stops the game's time and
	// shortcut keeps the shop shortcut beside them. A won level's results are recorded at once.
	public virtual void StartPausedDropDownShow(MenuPlankData.MenuPlankMode mode, float delay, bool pause, bool shortcut)
	{
		if (mode == MenuPlankData.MenuPlankMode.PLANK_WINNER)
			OnLevelWon();
		StopCoroutine("DoDropDownHide");
		StopCoroutine("DoDropDownShow");
		StartCoroutine(DoDropDownShow(mode, delay, pause, shortcut));
	}

	public virtual IEnumerator DoDropDownShow(MenuPlankData.MenuPlankMode mode, float delay, bool pause, bool shortcut)
	{
		dropDownMenuState = DropDownMenuState.DISABLED;
		if (delay > 0)
			yield return StartCoroutine(Util.WaitForRealTime(delay));
		if (pause && timeSpeed > 0)
		{
			bakTimeSpeed = timeSpeed;
			timeSpeed = 0f;
		}
		menuPlankData.SetupMenuPlanks(mode);
		SetHudMode(HudMode.MENU_DROP_DOWN);
		if (shortcut)
			SetHudLayer(HudLayer.SHOP_SHORTCUT, true);
		menuPlankData.PlayPlanksSound();
		if (mode == MenuPlankData.MenuPlankMode.PLANK_WINNER)
			StartCoroutine(DoAnimateStars());
		else if (mode == MenuPlankData.MenuPlankMode.PLANK_LOSER_REWARD || mode == MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_FAIL ||
			mode == MenuPlankData.MenuPlankMode.PLANK_ENDLESS_ASSAULT_END)
			StartCoroutine(PlayDefeat());
		yield return StartCoroutine(PlayDropDown("ShowMenu"));
		dropDownMenuState = DropDownMenuState.SHOWN;
		Debug.Log("Planks down: " + mode);
		if (mode == MenuPlankData.MenuPlankMode.PLANK_LOSER_REWARD)
			CheckShopReminder();
		else if (mode == MenuPlankData.MenuPlankMode.PLANK_WINNER && ShowRateDialog())
			OnRateDialog();
	}

	// Plays the drop-down's animation and waits for it in real time.
	public virtual IEnumerator PlayDropDown(string anim)
	{
		float length = 0f;
		if (dropDown)
		{
			dropDown.SetActive(true);
			if (dropDown.animation && dropDown.animation[anim] != null)
			{
				dropDown.animation.Play(anim);
				length = dropDown.animation[anim].length;
			}
		}
		yield return StartCoroutine(Util.WaitForRealTime(length));
	}

	// The level's results in the profile: won, the stars of its goals, the best score, and the
	// next level open; a first win gives the level's reward.
	public virtual void OnLevelWon()
	{
		Profile profile = SaveData.instance.CurrentProfile();
		Profile.StageData stage = profile.stageData[currentStageIndex];
		Profile.LevelData level = stage.levelData[currentLevelIndex];
		int boosters = 0;
		for (int i = 0; i < profile.selectedBooster.Length; i++)
			if (profile.selectedBooster[i] != Profile.Booster.COUNT)
				boosters++;
		if (profile.OnLevelWon(currentStageIndex, currentLevelIndex, boosters))
			OnLevelReward();
		for (int i = 0; i < level.stars.Length; i++)
			if (CheckGoal(i))
				level.stars[i] = true;
		level.bestScore = Mathf.Max(level.bestScore, levelPoints.Get());
		if ((int)stage.currentLevel <= currentLevelIndex)
			stage.OnNextLevel();
		Debug.Log("Level won: " + level.GetStarCount() + " stars");
	}

	// b: the planks knock as they go. What follows runs once they are up; leaving the level (restart,
	// menu) takes them away at once, as the scene changes.
	public virtual void StartPausedDropDownHide(bool b, OnPlanksHidden onHidden)
	{
		StopCoroutine("DoDropDownShow");
		StopCoroutine("DoDropDownHide");
		StartCoroutine(DoDropDownHide(b, onHidden, true));
	}

	public virtual IEnumerator DoDropDownHide(bool b, OnPlanksHidden onHidden, bool paused)
	{
		dropDownMenuState = DropDownMenuState.DISABLED;
		waitForBlinkTime = 0f;
		StopCoroutine("DoAnimateStars");
		if (b)
			menuPlankData.PlayPlanksSound();
		if (!paused || onHidden == OnPlanksHidden.WAIT_FOR_PAUSE || onHidden == OnPlanksHidden.LOAD_NEXT_LEVEL)
			yield return StartCoroutine(PlayDropDown("HideMenu"));
		SetHudLayer(HudLayer.MENU_PLANKS, false);
		SetHudLayer(HudLayer.DROP_DOWN, false);
		DestroyStarCount();
		Debug.Log("Planks up: " + menuPlankData.menuPlankMode);
		if (!paused)
			yield break;
		switch (onHidden)
		{
			case OnPlanksHidden.WAIT_FOR_PAUSE:
				OnResumeComplete();
				break;
			case OnPlanksHidden.LOAD_NEXT_LEVEL:
				OnLoadNextLevel();
				break;
			default:
				DestroyShopShortcut();
				break;
		}
	}

	// The drop-down in mode at once; the caller plays its animation.
	public virtual void DropDownShow(MenuPlankData.MenuPlankMode mode)
	{
		menuPlankData.SetupMenuPlanks(mode);
		SetHudMode(HudMode.MENU_DROP_DOWN);
		if (dropDown)
			dropDown.SetActive(true);
		dropDownMenuState = DropDownMenuState.SHOWN;
	}

	public virtual void HideDropDown()
	{
		dropDownMenuState = DropDownMenuState.DISABLED;
		DestroyStarCount();
		if (dropDown)
			dropDown.SetActive(false);
	}

	// The dialog's text and buttons: Accept for SHOW_ACCEPT, Accept and Cancel for SHOW_BOTH,
	// none for SHOW_NONE. Without an open dialog the default one opens in the HUD's middle.
	public virtual void InitDialog(string text, DialogButtonConfig conf)
	{
		if (!dialog)
			OpenDialog(dialogPrefab, DefaultDialogPos(), hudHandleLayer);
		Transform trans = dialog.transform;
		Transform textTrans = trans.Find("Dialog");
		if (textTrans && text != string.Empty)
			new ShopTextData(textTrans, 15f, 0.4f, 2).SetText(text);
		Transform accept = trans.Find("Accept");
		Transform cancel = trans.Find("Cancel");
		if (accept)
			accept.gameObject.SetActive(conf != DialogButtonConfig.SHOW_NONE);
		if (cancel)
			cancel.gameObject.SetActive(conf == DialogButtonConfig.SHOW_BOTH);
	}

	public virtual void ShowDialog(string text, CompilerGenerated.DialogSelectCB onSelect, object onSelectData, DialogButtonConfig conf)
	{
		StartCoroutine(ShowDialog(text, DefaultDialogPos(), onSelect, onSelectData, conf, g_DefDialogPos, hudHandleLayer, null));
	}

	// The dialog (prefab, or the default one) grows out of pos to dialogPos in the HUD, on layer,
	// in real time. Accept calls onSelect(1, onSelectData), Cancel onSelect(0, onSelectData), once
	// the dialog is gone; another dialog or dialogAbort takes it away without a call.
	public virtual IEnumerator ShowDialog(string text, Vector3 pos, CompilerGenerated.DialogSelectCB onSelect, object onSelectData, DialogButtonConfig conf, Vector3 dialogPos, int layer, GameObject prefab)
	{
		GameObject mine = OpenDialog(prefab ? prefab : dialogPrefab, pos, layer);
		InitDialog(text, conf);
		Vector3 target = hudRoot.TransformPoint(dialogPos);
		target.z = pos.z;
		mine.transform.localScale = Vector3.zero;
		iTween.MoveTo(mine, iTween.Hash("x", target.x, "y", target.y, "z", target.z, "time", dialogTime, "ignoretimescale", true));
		iTween.ScaleTo(mine, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", dialogTime, "ignoretimescale", true));
		Transform pressed = null;
		int selected = -1;
		while (selected < 0 && dialog == mine && !dialogAbort)
		{
			yield return null;
			RaycastHit hit = default(RaycastHit);
			Transform under = Physics.Raycast(currentHudCam.ScreenPointToRay(GetInputPos()), out hit, Mathf.Infinity, 1 << layer) ? hit.transform : null;
			if (GetInputDown())
				pressed = under;
			else if (GetInputUp() && pressed && pressed == under)
				selected = pressed.name == "Accept" ? 1 : pressed.name == "Cancel" ? 0 : -1;
		}
		if (dialog == mine)
		{
			Debug.Log("Dialog " + mine.name + (selected == 1 ? ": Accept" : selected == 0 ? ": Cancel" : " closed"));
			Destroy(mine);
			dialog = null;
			dialogAbort = false;
		}
		if (selected >= 0 && onSelect != null)
			onSelect(selected, onSelectData);
	}

	// In the middle of the HUD, in front of its camera.
	public virtual Vector3 DefaultDialogPos()
	{
		return currentHudCam.transform.position + currentHudCam.transform.forward * 1.5f;
	}

	// A new dialog takes the place of the open one.
	public virtual GameObject OpenDialog(GameObject prefab, Vector3 pos, int layer)
	{
		if (dialog)
			Destroy(dialog);
		dialogAbort = false;
		dialog = (GameObject)Instantiate(prefab, pos, Quaternion.identity);
		dialog.transform.parent = hudRoot;
		foreach (Transform t in dialog.GetComponentsInChildren(typeof(Transform), true))
			t.gameObject.layer = layer;
		Debug.Log("Dialog " + dialog.name + " opens");
		return dialog;
	}

	public virtual IEnumerator WaitForDialog()
	{
		while (dialog)
			yield return null;
	}

	public virtual void HideInGameMsg()
	{
		GameObject msg = hudMsgGO[(int)HUD_Message.INGAME_MSG];
		if (msg)
			msg.SetActive(false);
	}

	// The in-game message: shown at once or fading in, punched (it pops bigger and shrinks back)
	// when asked, and read for a second plus a tenth for each word.
	public virtual void ShowInGameMsg(string text, bool punch, Color color, bool fadeIn)
	{
		GameObject msg = hudMsgGO[(int)HUD_Message.INGAME_MSG];
		msg.SetActive(true);
		iTween.Stop(msg);
		inGameMsgText = text;
		TextMesh mesh = msg.GetComponent(typeof(TextMesh)) as TextMesh;
		if (mesh)
			ShopTextData.OverrideFont(mesh).text = text;
		msg.transform.localScale = Vector3.one;
		msg.renderer.enabled = true;
		color.a = fadeIn ? 0f : 1f;
		msg.renderer.material.color = color;
		if (fadeIn)
			iTween.ColorTo(msg, iTween.Hash("a", 1f, "time", inGameMsgFadeTime));
		if (punch)
			PunchInGameMsg();
		Debug.Log("In-game message: " + text);
	}

	public virtual void PunchInGameMsg()
	{
		GameObject msg = hudMsgGO[(int)HUD_Message.INGAME_MSG];
		msg.transform.localScale = Vector3.one * inGameMsgPunchScale;
		iTween.ScaleTo(msg, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", inGameMsgFadeTime));
	}

	public virtual float GetInGameTextReadTime()
	{
		return 1f + 0.1f * inGameMsgText.Split(' ').Length;
	}

	// Returns the fade's time.
	public virtual float MsgFadeOut(HUD_Message msg)
	{
		iTween.ColorTo(hudMsgGO[(int)msg], iTween.Hash("a", 0f, "time", inGameMsgFadeTime));
		return inGameMsgFadeTime;
	}

	// The counter of the level's coins (its points when coinCounterEnabled is off).
	public virtual void EnableCounter(bool b)
	{
		if (counter)
			counter.gameObject.SetActive(b);
	}

	// The radial counter of a booster's time left.
	public virtual void EnableRadialCounter(bool b)
	{
		if (radialCounter)
			radialCounter.SetActive(b);
	}

	public virtual void DisablePowerUps()
	{
		for (int i = 0; i < inGameCurrentPowerUpRoot.childCount; i++)
			inGameCurrentPowerUpRoot.GetChild(i).gameObject.SetActive(false);
	}

	public virtual void ShowInGameHudLayer()
	{
		ShowInGameHudLayer(inGameHudFadeTime);
	}

	// The in-game HUD fades in over time, in real time. Meanwhile the pause button keeps its mode
	// but is disabled, so a hit waits until it is enabled again, and that waits for a pause to end.
	public virtual void ShowInGameHudLayer(float time)
	{
		StopCoroutine("DoShowInGameHudLayer");
		StartCoroutine(DoShowInGameHudLayer(time));
	}

	public virtual IEnumerator DoShowInGameHudLayer(float time)
	{
		if (pauseButtonMode == PauseButtonMode.PAUSE_PAUSE)
			SetPauseMode(PauseButtonMode.PAUSE_PAUSE_DISABLED);
		else if (pauseButtonMode == PauseButtonMode.PAUSE_SKIP)
			SetPauseMode(PauseButtonMode.PAUSE_SKIP_DISABLED);
		inGameRoot.gameObject.SetActive(true);
		float from = inGameHudLayerAlpha;
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - start < time)
		{
			SetInGameHudAlpha(Mathf.Lerp(from, 1f, (Time.realtimeSinceStartup - start) / time));
			yield return null;
		}
		SetInGameHudAlpha(1f);
		while (pauseReason != PauseReason.COUNT)
			yield return null;
		if (pauseButtonMode == PauseButtonMode.PAUSE_PAUSE_DISABLED)
			SetPauseMode(PauseButtonMode.PAUSE_PAUSE);
		else if (pauseButtonMode == PauseButtonMode.PAUSE_SKIP_DISABLED)
			SetPauseMode(PauseButtonMode.PAUSE_SKIP);
	}

	public virtual void SetInGameHudAlpha(float alpha)
	{
		inGameHudLayerAlpha = alpha;
		foreach (Component c in inGameRoot.GetComponentsInChildren(typeof(Renderer), true))
		{
			Material m = ((Renderer)c).material;
			Color color = m.color;
			color.a = alpha;
			m.color = color;
		}
	}

	// The door's bar is as long as its hit points, hpBarWidth for those of a new profile.
	public virtual void SetupDoorHpWidth()
	{
		if (!hpTrans)
			return;
		Vector3 scale = hpTrans.localScale;
		scale.x = hpBarWidth * Profile.GetFortressHP() / ConstData.instance.improvement[(int)Profile.Improvement.FORTRESS_HP].data[0].value;
		hpTrans.localScale = scale;
	}

	public virtual void ShowHP_Bar(bool b)
	{
		if (hpTrans)
			hpTrans.gameObject.SetActive(b);
	}

	// The right end of the door's HP bar (centred on its place) in the in-game HUD.
	public virtual float GetHpTransRightPos()
	{
		return hpTrans ? hpTrans.localPosition.x + hpTrans.localScale.x * 0.5f : 0f;
	}

	public virtual void SetHpTransRightPos(float x)
	{
		if (hpTrans)
			hpTrans.localPosition = new Vector3(x - hpTrans.localScale.x * 0.5f, hpTrans.localPosition.y, hpTrans.localPosition.z);
	}

	public virtual void ShowTitleBar(bool b)
	{
		menuPlankData.ShowTitle(b);
	}

	// The briefing is the level's lobby's.
	public virtual void ShowBriefingPlanks()
	{
		lobby = Lobby.instance;
		SetHudMode(HudMode.BRIEFING);
	}

	// "Loading" under the HUD root fades in while the lobby fades out, and goes once the lobby is gone.
	public virtual void FadeinLoading()
	{
		Transform loading = hudRoot ? hudRoot.Find("Loading") : null;
		if (loading)
			StartCoroutine(DoFadeLoading(loading.gameObject));
	}

	public virtual IEnumerator DoFadeLoading(GameObject loading)
	{
		loading.SetActive(true);
		iTween.ColorTo(loading, new Hashtable { { "a", 1f }, { "time", 0.33f }, { "ignoretimescale", true } });
		while (Lobby.instance)
			yield return null;
		iTween.ColorTo(loading, new Hashtable { { "a", 0f }, { "time", 0.33f }, { "ignoretimescale", true } });
		yield return StartCoroutine(Util.WaitForRealTime(0.33f));
		loading.SetActive(false);
	}

	// The briefing is over: the lobby goes and the assault begins.
	public virtual void DestroyLobby()
	{
		Lobby l = lobby ? lobby : Lobby.instance;
		if (l)
			Destroy(l.gameObject);
		lobby = null;
		// Back from the lobby leaves for the select screen that OnBack picked.
		if (backPushed)
		{
			backPushed = false;
			Application.LoadLevel(currentLevel);
			return;
		}
		if (SceneDefs.instance)
			SceneDefs.instance.BeginAssault();
		OnAssaultStart();
	}

	// From the select screens, where the HUD may be off.
	public virtual void OnShowShop(ShopType type)
	{
		if (currentHudCam)
			SetHudRootActive(true);
		OnShopHit(type);
	}

	public virtual void OnShopHit(ShopType type)
	{
		OnShopHit(type, ShopMode.BOOSTER_MODE);
	}

	// One shop at a time, under the HUD root; the shortcut is locked while it is open. The first
	// time the player can pay for something, the shop tutorial explains it.
	public virtual void OnShopHit(ShopType type, ShopMode mode)
	{
		if (shop != null)
			return;
		GameObject go = new GameObject("Shop");
		if (hudRoot)
		{
			go.layer = hudRoot.gameObject.layer;
			go.transform.parent = hudRoot;
		}
		shop = go.AddComponent(typeof(Shop)) as Shop;
		shop.Init(type, mode);
		if (shopShortcut)
			shopShortcut.buttonActive = false;
		if (Shop.ShowShopTut())
			OnShopTut();
	}

	// The shop scales out in real time and goes; a lobby shop hands back to the lobby.
	public virtual IEnumerator OnCloseShop()
	{
		Shop closing = shop;
		if (closing == null)
			yield break;
		shop = null;
		iTween.ScaleTo(closing.gameObject, new Hashtable { { "x", 0f }, { "y", 0f }, { "z", 0f }, { "time", 0.25f }, { "ignoretimescale", true } });
		yield return StartCoroutine(Util.WaitForRealTime(0.25f));
		Destroy(closing.gameObject);
		UnlockShopShortcut();
		RestoreLockCoins();
		if (closing.shopType == ShopType.LOBBY_SHOP && Lobby.instance != null)
			Lobby.instance.OnBackFromShop();
	}

	// Every shopReminderDefeats-th defeat in a row.
	public virtual bool ShowShopReminder()
	{
		return consecutiveDefeats > 0 && consecutiveDefeats % shopReminderDefeats == 0;
	}

	// The shop shortcut: a HUD button under the shortcut root showing the player's coins; its tag
	// tells HudButtonMgr which shop it opens.
	public virtual void InitializeShopShortcut(string tag)
	{
		InitializeHudButtonMgr();
		if (shopShortcut == null)
		{
			Transform root = shopShortcutRoot ? shopShortcutRoot : hudRoot;
			GameObject go = new GameObject("ShopShortcutButton");
			go.layer = root.gameObject.layer;
			go.transform.parent = root;
			go.transform.localPosition = Vector3.zero;
			go.AddComponent(typeof(BoxCollider));
			shopShortcut = go.AddComponent(typeof(ButtonEx)) as ButtonEx;
			GameObject coins = new GameObject("Coins");
			coins.layer = go.layer;
			coins.transform.parent = go.transform;
			coins.transform.localPosition = new Vector3(0f, -0.8f, 0f);
			ShopTextData.AddText(coins);
		}
		shopShortcut.buttonTag = tag;
		shopShortcut.SetButtonMgr(hudButtonMgr);
		UnlockShopShortcut();
		RestoreLockCoins();
	}

	public virtual void ShowShopShortcut(bool b)
	{
		if (b)
			SetHudMode(HudMode.SHOP_SHORTCUT);
		if (shopShortcut)
			shopShortcut.gameObject.SetActive(b);
	}

	public virtual void DestroyShopShortcut()
	{
		if (shopShortcut)
			Destroy(shopShortcut.gameObject);
		shopShortcut = null;
	}

	public virtual void UnlockShopShortcut()
	{
		if (shopShortcut)
			shopShortcut.buttonActive = true;
	}

	// The shortcut shows the coins the profile holds now.
	public virtual void RestoreLockCoins()
	{
		TextMesh coins = shopShortcut ? shopShortcut.transform.Find("Coins").GetComponent(typeof(TextMesh)) as TextMesh : null;
		if (coins)
			ShopTextData.OverrideFont(coins).text = SaveData.instance.CurrentProfile().GetCoins().ToString();
	}
}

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
		KontagentInit();
	}

	public virtual void Update()
	{
		Time.timeScale = timeSpeed;
		if (menuPlankData != null && menuPlankData.menuPlankMode == MenuPlankData.MenuPlankMode.PLANK_SETTINGS &&
			dropDownMenuState == DropDownMenuState.SHOWN)
			UpdateWaitForSettingsButton(Time.deltaTime);
		UpdateHudButtonMgr();
		UpdateHighlightMeshMgr();
		if (hudButtonMgr && !backButtonDisabled && Input.GetKeyDown(KeyCode.Escape))
			hudButtonMgr.OnBackPressed();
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
		if (!musicAudioSource.clip || bgMusicPlaying || !SaveData.instance.CurrentProfile().MusicEnabled())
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

	public virtual IEnumerator DoAnimateStars()
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual bool CheckGoal(int goal)
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual bool OnChallengeSucceeded()
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void OnEndlessAssaultDayEnd()
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void OnEndlessAssaultEnd()
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void InitializeEndlessAssaultMode()
	{
		endlessAssaultDay = 0;
		currentChallenge = -1;
	}

	// Endless assaults play on the first stage's assault scene.
	public virtual void LoadEndlessFirstAssault()
	{
		Application.LoadLevel(ConstData.instance.stageData[0].sceneName);
	}

	// Loads the current stage's assault scene; challenges, which have no stage, play on the first.
	public virtual void RestartLevel()
	{
		Application.LoadLevel(ConstData.instance.stageData[Mathf.Max(currentStageIndex, 0)].sceneName);
	}

	public virtual void OnLoadNextLevel()
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void OnLevelEndProceedToNextOne()
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void LevelEndHideHUD()
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void EnableCheat(Cheat cheat, bool b)
	{
		// Job 16: view helpers and editor actions
		throw new System.NotImplementedException("job 16");
	}

	public virtual Profile.Booster[] GetDisableBoosters()
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}

	public virtual void StartMenuPlanksHide()
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void StartDropDownShow(MenuPlankData.MenuPlankMode mode)
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void StartDropDownHide(bool b)
	{
		// Job 10: settings menu
		throw new System.NotImplementedException("job 10");
	}

	public virtual void StartPausedDropDownShow(MenuPlankData.MenuPlankMode mode)
	{
		// Job 8: pause, resume and HUD buttons
		throw new System.NotImplementedException("job 8");
	}

	public virtual void StartPausedDropDownShow(MenuPlankData.MenuPlankMode mode, float delay, bool b1, bool b2)
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void StartPausedDropDownHide(bool b, OnPlanksHidden onHidden)
	{
		// Job 8: pause, resume and HUD buttons
		throw new System.NotImplementedException("job 8");
	}

	public virtual void DropDownShow(MenuPlankData.MenuPlankMode mode)
	{
		// Job 11: tutorial overlays and hand
		throw new System.NotImplementedException("job 11");
	}

	public virtual void HideDropDown()
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	// The dialog's text and buttons: Accept for SHOW_ACCEPT, Accept and Cancel for SHOW_BOTH,
	// none for SHOW_NONE. Without an open dialog the default one opens in the HUD's middle.
	public virtual void InitDialog(string text, DialogButtonConfig conf)
	{
		if (!dialog)
			OpenDialog(dialogPrefab, currentHudCam.transform.position + currentHudCam.transform.forward * 1.5f, hudHandleLayer);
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

	public virtual void ShowDialog(string text, CompilerGenerated.adz onSelect, object onSelectData, DialogButtonConfig conf)
	{
		Vector3 pos = currentHudCam.transform.position + currentHudCam.transform.forward * 1.5f;
		StartCoroutine(ShowDialog(text, pos, onSelect, onSelectData, conf, g_DefDialogPos, hudHandleLayer, null));
	}

	// The dialog (prefab, or the default one) grows out of pos to dialogPos in the HUD, on layer,
	// in real time. Accept calls onSelect(1, onSelectData), Cancel onSelect(0, onSelectData), once
	// the dialog is gone; another dialog or dialogAbort takes it away without a call.
	public virtual IEnumerator ShowDialog(string text, Vector3 pos, CompilerGenerated.adz onSelect, object onSelectData, DialogButtonConfig conf, Vector3 dialogPos, int layer, GameObject prefab)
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
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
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
			mesh.text = text;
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

	public virtual void EnableCounter(bool b)
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	public virtual void EnableRadialCounter(bool b)
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	public virtual void DisablePowerUps()
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	public virtual void ShowInGameHudLayer()
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	public virtual void ShowInGameHudLayer(float time)
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	public virtual void SetupDoorHpWidth()
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	public virtual void ShowHP_Bar(bool b)
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	// The right end of the door's HP bar (centred on its place) in the in-game HUD.
	public virtual float GetHpTransRightPos()
	{
		Transform hp = inGameRoot.Find("HP_Bar");
		return hp ? hp.localPosition.x + hp.localScale.x * 0.5f : 0f;
	}

	public virtual void SetHpTransRightPos(float x)
	{
		Transform hp = inGameRoot.Find("HP_Bar");
		if (hp)
			hp.localPosition = new Vector3(x - hp.localScale.x * 0.5f, hp.localPosition.y, hp.localPosition.z);
	}

	public virtual void ShowTitleBar(bool b)
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}

	public virtual void ShowBriefingPlanks()
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}

	public virtual void FadeinLoading()
	{
		// Job 4: booster lobby
		throw new System.NotImplementedException("job 4");
	}

	// The briefing is over: the lobby goes and the assault begins.
	public virtual void DestroyLobby()
	{
		Lobby l = lobby ? lobby : Lobby.instance;
		if (l)
			Destroy(l.gameObject);
		lobby = null;
		if (SceneDefs.instance)
			SceneDefs.instance.BeginAssault();
	}

	public virtual void OnShowShop(ShopType type)
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	public virtual void OnShopHit(ShopType type)
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	public virtual void OnShopHit(ShopType type, ShopMode mode)
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	public virtual IEnumerator OnCloseShop()
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	public virtual bool ShowShopReminder()
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	public virtual void InitializeShopShortcut(string tag)
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	public virtual void ShowShopShortcut(bool b)
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	public virtual void DestroyShopShortcut()
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	public virtual void UnlockShopShortcut()
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}

	public virtual void RestoreLockCoins()
	{
		// Job 7: shop
		throw new System.NotImplementedException("job 7");
	}
}

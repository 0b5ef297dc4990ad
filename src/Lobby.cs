/*
 * Runs the lobby screen where the player picks boosters before starting play. Init finds the child
 * elements named in lobbyElementName, records their scales, builds booster slot objects and
 * buttons, zeroes every element's scale and starts a staggered fade-in. lobbyState then moves
 * through IN, READY, OUT and NONE, and each fade coroutine stops early when another one changes
 * that state. Most public On* handlers return early while lobbyActive is false. OnBack and OnStart
 * fade out and destroy the lobby; opening the shop fades out without destroying, so OnBackFromShop
 * can rebuild the slots and fade back in.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class Lobby : MonoBehaviour
{
	[System.NonSerialized]
 	public static new Lobby 	instance;

 	/// <summary>
 	/// Child paths under this transform, indexed by LobbyElement values. lobbyElementTrans,
 	/// lobbyElementPos and lobbyElementScale are parallel to it, so all four must keep the same
 	/// length and order.
 	/// </summary>
 	static public string[] lobbyElementName =
	{
		"Booster_Slot_Root/Booster_Slot_01",
 		"Booster_Slot_Root/Booster_Slot_02",
 		"Booster_Slot_Root/Booster_Slot_03",
		"SelectBoosters",
		"TapHere",
		"TapHere/Start_Text"
	};

	Transform 				trans;

	[HideInInspector]
	public bool lobbyEnd;

	Transform[] 			lobbyElementTrans = new Transform[6];
	Vector3[] 				lobbyElementPos = new Vector3[6];
	/// <summary>
	/// Scales recorded in Init before the elements are zeroed; FadeIn and OnSpreadIn scale back to
	/// these values.
	/// </summary>
	Vector3[] 				lobbyElementScale = new Vector3[6];

	/// <summary>
	/// Entry i is built from textTypeElement[i], textTypeSize[i], textFontSize[i],
	/// multiLineCount[i] and textMsg[i], so these arrays must stay in step.
	/// </summary>
	ShopTextData[] 			textData = new ShopTextData[2];

 	// Text data
	static public LobbyElement[] textTypeElement =
	{
		LobbyElement.SELECT_BOOSTER,
		LobbyElement.TAP_HERE_TEXT
	};

	static public float[] textTypeSize =
	{
		13.5f,
		9.0f
	};

	static public float[] textFontSize =
	{
		0.2f,
		0.19f
	};

	[System.NonSerialized]
	static public int[] multiLineCount = new int[2];
	[System.NonSerialized]
	static public string[] textMsg =
	{
		"#LOBBY_SELECT_BOOSTERS",	// Top text
		"#LOBBY_TAP"				// Bottom text
	};

	[System.NonSerialized]
	static public int[] g_slot_01 = { 1 };
	[System.NonSerialized]
	static public int[] g_slot_02 = { 0, 2 };
	[System.NonSerialized]
	static public int[] g_slot_03 = { 0, 1, 2 };

	[System.NonSerialized]
	static public string[] lobbyTag =
	{
		"Booster_01",
		"Booster_02",
		"Booster_03",
		"Start"
	};

	[System.NonSerialized]
	static public LobbyElement[] lobbyButtonIndex =
	{
		LobbyElement.BOOSTER_SLOT_01,
		LobbyElement.BOOSTER_SLOT_02,
		LobbyElement.BOOSTER_SLOT_03,
		LobbyElement.TAP_HERE_BUTTON
	};

	public LobbyState 		lobbyState = LobbyState.NONE;

	LobbyButtonMgr 			buttonMgr;

	LobbyBoosterButton[]	boosterSlot;
	LobbyBoosterButtonMgr[]	boosterSlotButtonMgr;

	ButtonEx[]				lobbyButton = new ButtonEx[4];

	/// <summary>
	/// fadeTime is the delay between successive elements during a fade; fadeInSpeed is each
	/// element's tween duration, for both fade-in and fade-out.
	/// </summary>
	public float 			fadeTime = 0.15f;
	public float			fadeInSpeed = 0.5f;
	int 				boosterCount;
	/// <summary>
	/// True for a slot whose booster fan is spread out, so StartFadeOut can fold it before hiding
	/// the lobby.
	/// </summary>
	bool[]				spreadOut = new bool[3];

	public bool				lobbyActive = true;

	bool					adsShown;
	bool					adOptIn;

	public virtual void Awake () {
		instance = this;

		}

	// Use this for initialization
	public virtual void Start () {

		Init();

		}

	public virtual void OnDestroy () {
		if (GlobalObj.instance != null)
			GlobalObj.instance.ShowBackButton(false);
		
		}

	public virtual void Init () {

		// Setup bakc button
		GlobalObj.instance.DisableBackButton(false);

		lobbyEnd = false;
		for (int i = 0; i < spreadOut.Length; i++)
			spreadOut[i] = false;

		// Check the selected booster :/
		SaveData.instance.CurrentProfile().SelectBoosters(GlobalObj.instance.GetDisableBoosters());

		// Get object position information
		trans = transform;
		// Scales must be captured here, before the hide loop below sets every found element to
		// zero; otherwise FadeIn would tween back to zero.
		for (int i = 0; i < lobbyElementName.Length; i++)
		{
			lobbyElementTrans[i] = trans.Find(lobbyElementName[i]);

			if (lobbyElementTrans[i] != null)
			{
				lobbyElementPos[i]		= lobbyElementTrans[i].localPosition;
				lobbyElementScale[i]	= lobbyElementTrans[i].localScale;
			}
		}
				
		// InitButtonMgr runs before InitBoosterSlots, so the slots get the lobby's buttonMgr.
		InitButtonMgr();
		// Fills lobbyButton from position 0 with the slot objects. InitButtons then fills only the
		// entries still null, so it must run after this.
		InitBoosterSlots();
		InitButtons();
		InitButtonsHighlight();
		InitTexts();

		// Hide All elements
		for (int i = 0; i < lobbyElementTrans.Length; i++)
			if (lobbyElementTrans[i] != null)
				lobbyElementTrans[i].localScale = new Vector3(0, 0, 0);

		// lobbyState starts as NONE, so the fade-in guard passes on first entry.
		StartCoroutine(StartFadeIn());
		
		GlobalObj.instance.ShowBackButton(true);

		GlobalObj.instance.SetNewMusic("Vikings_loop_Endmusic", true, 1.5f);
	}

	public virtual void DestroyBoosterSlotButtonMgr () {
		// Each manager sits on its instantiated slot GameObject, so destroying that object removes
		// the slot button too.
		if (boosterSlotButtonMgr != null)
		{
		
		for (int i = 0; i < boosterSlotButtonMgr.Length; i++)
			if (boosterSlotButtonMgr[i])
				Destroy(boosterSlotButtonMgr[i].gameObject);			
		
		boosterSlotButtonMgr = null;
		boosterSlot = null;
		}
	}

	public virtual void InitBoosterSlots () {
		// Remove prev instance
		DestroyBoosterSlotButtonMgr();

		Profile profile = SaveData.instance.CurrentProfile();

		int[] bslot_arr = null;
		// The slot count improvement picks the layout: 0 gives one centred slot, 1 gives the two outer
		// slots, any higher value all three.
		int Lvl = profile.GetImprovement((int)Profile.Improvement.BOOSTER_SLOT_COUNT);
		if (Lvl == 0) bslot_arr = g_slot_01;
		else if (Lvl == 1) bslot_arr = g_slot_02;
		else bslot_arr = g_slot_03;

		boosterSlot = new LobbyBoosterButton[bslot_arr.Length];
		boosterSlotButtonMgr = new LobbyBoosterButtonMgr[bslot_arr.Length];

		int b_inst = 0;
		for (int b = 0; b < bslot_arr.Length; b++) {
			// Example: improvement level 1 gives bslot_arr {0, 2}. b=0 uses anchor
			// BOOSTER_SLOT_01+0 as Slot0 with selectedBooster[0]. b=1 uses anchor
			// BOOSTER_SLOT_01+2 as Slot1 with selectedBooster[1] and tag Booster_02.
			int i = (int)LobbyElement.BOOSTER_SLOT_01 + bslot_arr[b];

			// Copy prefab
			GameObject new_slot = (GameObject)GameObject.Instantiate(GlobalObj.instance.boosterSlotPrefab);

			if (new_slot) {
				// b_inst counts only slots whose prefab copy succeeded. It indexes boosterSlot,
				// boosterSlotButtonMgr, lobbyTag and selectedBooster, while bslot_arr[b] picks
				// only the anchor.
				new_slot.name = "Slot" + b_inst;

				boosterSlot[b_inst] = (LobbyBoosterButton)new_slot.GetComponent(typeof(LobbyBoosterButton));
				if (boosterSlot[b_inst] != null) {
					boosterSlot[b_inst].Init(lobbyElementTrans[i], (int)profile.selectedBooster[b_inst], 0, buttonMgr, lobbyTag[b_inst], BoosterIconAdjust.BoosterPlacement.LOBBY);
					// Slot buttons start active, unlike those set up in InitButtons; they are
					// still unreachable until the fade-in restores their anchors' scale.
					boosterSlot[b_inst].buttonActive = true;

					lobbyButton[(int)LobbyElement.BOOSTER_SLOT_01 + b_inst] = boosterSlot[b_inst];

					boosterSlotButtonMgr[b_inst] = new_slot.GetComponent(typeof(LobbyBoosterButtonMgr)) as LobbyBoosterButtonMgr;
					if (boosterSlotButtonMgr[b_inst] == null)	// Bad Load
						boosterSlotButtonMgr[b_inst] = new_slot.AddComponent(typeof(LobbyBoosterButtonMgr)) as LobbyBoosterButtonMgr;

					boosterSlotButtonMgr[b_inst].Init(b_inst);
					boosterSlotButtonMgr[b_inst].SetupBoosterButton();
				}
				b_inst++;
			}

		}
	}

	public virtual void InitButtonMgr () {
		// The manager is looked up or added only once and is reused when InitBoosterSlots runs
		// again from OnBackFromShop.
		if (buttonMgr == null) {
			buttonMgr = this.gameObject.GetComponent(typeof(LobbyButtonMgr)) as LobbyButtonMgr;

			if (buttonMgr == null)	// Bad Load
				buttonMgr = this.gameObject.AddComponent(typeof(LobbyButtonMgr)) as LobbyButtonMgr;
			
			}

		}

	public virtual void InitButtons () {
		Transform buttonTrans;

		for (int i = 0; i < 4; i++) {
			if (lobbyButton[i] == null) {
				buttonTrans = lobbyElementTrans[(int)lobbyButtonIndex[i]];
				if (buttonTrans != null && buttonTrans.gameObject != null) {
					// Found among the element's children and wired to the shared buttonMgr. It
					// stays inactive until EnableButtons(true) in StartReady.
					lobbyButton[i] = buttonTrans.gameObject.GetComponentInChildren(typeof(ButtonEx)) as ButtonEx;
					if (lobbyButton[i] != null) {
						lobbyButton[i].SetButtonMgr(buttonMgr);
						lobbyButton[i].buttonActive = false;
						}
					}

				}
			}

		} // Init buttons

	public virtual void InitButtonsHighlight () {
		// Position 3 is the TAP_HERE_BUTTON entry of lobbyButtonIndex, so the start button is the
		// one highlighted and blinking.
		if (lobbyButton[3] != null)
		{
 			GlobalObj.instance.HighlightGO(lobbyButton[3].gameObject);
 			lobbyButton[3].blinking = true;
		}
	}

	public virtual void EnableButtons (bool b) {
		for (int i = 0; i < 4; i++)
			if (lobbyButton[i] != null)
				lobbyButton[i].buttonActive = b;

		}

	public virtual void SetupBoosterButtons () {
		for (int i = 0; i < boosterSlotButtonMgr.Length; i++)
			boosterSlotButtonMgr[i].SetupBoosterButton();

		}

	public virtual void OnShop () {
		if(lobbyActive){
			GlobalObj.instance.ShowBackButton(false);
			ShowLobby(false);
			GlobalObj.instance.OnShopHit(ShopType.LOBBY_SHOP, ShopMode.BOOSTER_MODE);
		}
	}

	public virtual void OnBooster(int slot)
		{
		if(!lobbyActive) return;
		// single instance
		LobbyBoosterButtonMgr bm = boosterSlotButtonMgr[slot];

		// With at most one button in the slot manager, tapping the slot goes straight to the shop.
		if(bm != null)
			if (bm.buttonCount <= 1)
				{
				instance.OnShop();
				}
		}

	// Set new button icon
	public virtual void OnBoosterSelected (int slot, string boosterName) {
		if(!lobbyActive) return;
		Profile profile = SaveData.instance.CurrentProfile();

		int booster_index = ConstData.instance.FindBooster(boosterName);

		// A name FindBooster cannot resolve stores Profile.Booster.COUNT. OnStart then treats that
		// slot as empty and sends no event for it.
		if (booster_index >= 0) {
			profile.selectedBooster[slot] = (Profile.Booster)booster_index;
			boosterSlot[slot].SetIcon(booster_index, BoosterIconAdjust.BoosterPlacement.LOBBY);
		} else {
			profile.selectedBooster[slot] = Profile.Booster.COUNT;
			boosterSlot[slot].SetIcon((int)Profile.Booster.COUNT, BoosterIconAdjust.BoosterPlacement.LOBBY);
			}

		// Other slots are flagged dirty because their offers can depend on this choice; the
		// changed slot already has its new icon.
		for (int i = 0; i < boosterSlotButtonMgr.Length; i++)
			if (i != slot)
				boosterSlotButtonMgr[i].SetDirty();

		}

	// Setup text
	public virtual void InitTexts () {
		for (int i = 0; i < 2; i++)
		{
			// Looked up again by path rather than from lobbyElementTrans, so this works whether or
			// not Init's lookup found it.
			Transform boundBox = trans.Find(lobbyElementName[(int)textTypeElement[i]]);

			if (boundBox != null)
			{
				textData[i] = new ShopTextData(boundBox, textTypeSize[i], textFontSize[i], multiLineCount[i]);
				textData[i].SetText(LocMgr.GetText(textMsg[i]));
			}
		}
	}

	// Update is called once per frame
	public virtual void Update () {
		if(!lobbyActive) return;
		if (lobbyState == LobbyState.READY)
			UpdateLobbyReady();
		}

	public virtual IEnumerator StartFadeIn ()
	{
		// Guard keeps a second call from restarting a fade already running.
		if (lobbyState != LobbyState.IN) {
			lobbyState = LobbyState.IN;

			// enable spreading on all booster slots
			for (int i = 0; i < boosterSlotButtonMgr.Length; i++)
				boosterSlotButtonMgr[i].disabledSpread = false;

			yield return StartCoroutine(
					FadeIn (new LobbyElement[] {
						LobbyElement.SELECT_BOOSTER ,
						LobbyElement.BOOSTER_SLOT_01 ,
						LobbyElement.BOOSTER_SLOT_02 ,
						LobbyElement.BOOSTER_SLOT_03 ,
						LobbyElement.TAP_HERE_BUTTON ,
						LobbyElement.TAP_HERE_TEXT }) );

			// If StartFadeOut set OUT while the elements were appearing, the lobby must not become
			// READY.
			if (lobbyState != LobbyState.IN)
				yield break;
			
			StartReady ();
			}

		}

	public virtual IEnumerator FadeIn (LobbyElement[] element)
	{
		LobbyState currentState = lobbyState;

		// Walks lobbyElementTrans by position, one step per entry of element. Example with
		// defaults: six steps of 0.15 s end after 0.9 s, while the last spring tween, started at
		// 0.75 s, runs until 1.25 s.
		for (int i = 0; i < element.Length; i++)
		{
			if (lobbyElementTrans[i] != null)
			{
				iTween.Stop(lobbyElementTrans[i].gameObject);
				
				iTween.ScaleTo(lobbyElementTrans[i].gameObject, new Hashtable()
				{
					{"x", lobbyElementScale[i].x},
					{"y", lobbyElementScale[i].y},
					{"z", lobbyElementScale[i].z},
					{"easeType","spring"},
					{"time", fadeInSpeed}
				});
			}

			yield return new WaitForSeconds (fadeTime);

			// Another coroutine changed the state, so this fade stops and leaves the rest as they
			// are.
			if (lobbyState != currentState)
				yield break;
		}

	}





	// GUI interface
	public virtual void OnBack () {
		if(!lobbyActive) return;
		lobbyEnd = true;

		// Check endless assault state
		if(GlobalObj.instance.IsEndlessAssault())	GlobalObj.instance.EndEndlessAssault();

		// Back btn signal
		GlobalObj.instance.backPushed = true;

		// Hide back btn
		GlobalObj.instance.ShowBackButton(false);

		if (GlobalObj.instance != null)
			GlobalObj.instance.DestroyShopShortcut();

		EnableButtons(false);
		GlobalObj.instance.ShowTitleBar(true);

		StartCoroutine(StartFadeOut(true));
		}

	public virtual IEnumerator StartFadeOut (bool destroyAtEnd)
	{

		// Spread fans are folded first; OnSpreadIn accepts the call here even when lobbyActive is
		// false because the state is now OUT.
		if (lobbyState != LobbyState.OUT) {
			lobbyState = LobbyState.OUT;

			for (int i = 0; i < spreadOut.Length; i++)
				if (spreadOut[i] && boosterSlotButtonMgr[i] != null) {
					boosterSlotButtonMgr[i].StartSpreadIn();
					OnSpreadIn(i);
				}

			yield return StartCoroutine(
				FadeOut (new LobbyElement[] {
					LobbyElement.SELECT_BOOSTER ,
					LobbyElement.BOOSTER_SLOT_01 ,
					LobbyElement.BOOSTER_SLOT_02 ,
					LobbyElement.BOOSTER_SLOT_03 ,
					LobbyElement.TAP_HERE_BUTTON ,
					LobbyElement.TAP_HERE_TEXT }) );

			// A ShowLobby(true) during the fade sets IN, so the lobby is neither reset to NONE nor
			// destroyed.
			if (lobbyState != LobbyState.OUT)
				yield break;

			lobbyState = LobbyState.NONE;

			// Only OnBack and OnStart pass true; ShowLobby(false) keeps the object alive for the
			// return from the shop.
			if (destroyAtEnd && GlobalObj.instance != null)
				GlobalObj.instance.DestroyLobby();

			}

		}

	public virtual IEnumerator FadeOut (LobbyElement[] element)
	{
		LobbyState currentState = lobbyState;

		for (int i = 0; i < element.Length; i++)
		{
			iTween.Stop(lobbyElementTrans[i].gameObject);
				
			iTween.ScaleTo(lobbyElementTrans[i].gameObject, new Hashtable()
			{
				{"x", 0 },
				{"y", 0 },
				{"z", 0 },
				{"easeType","easeInBack"},
				{"time", fadeInSpeed}
			});
			
			yield return new WaitForSeconds (fadeTime);

			if (lobbyState != currentState)
				yield break;
			}

		// Waits out the last tween. With defaults it starts at 0.75 s and lasts 0.5 s; the loop
		// ends at 0.9 s, plus 0.35 s here gives 1.25 s.
		yield return new WaitForSeconds (fadeInSpeed - fadeTime);

		}


	public virtual void StartReady () {
		if (lobbyState != LobbyState.READY) {
			// Runs on each entry to READY, including after the shop, but ShowAds exits at once
			// once an ad has been shown.
			StartCoroutine(ShowAds());
			lobbyState = LobbyState.READY;
			EnableButtons(true);

			ShowShopShortcut(true);
			}

		}

	public virtual void ShowShopShortcut(bool b) {
		
		GlobalObj.instance.InitializeShopShortcut("LoobyShopShortcut");
		GlobalObj.instance.ShowShopShortcut(b);

	}

	public virtual void UpdateLobbyReady () {
		// While the shop is active, lobby buttons get no updates, but slot managers still do.
		if (!GlobalObj.instance.GetShopActive())
			buttonMgr.UpdateButtons(Time.deltaTime);

		for (int i = 0; i < boosterSlotButtonMgr.Length; i++)
			boosterSlotButtonMgr[i].UpdateButtons(Time.deltaTime);
		
		}

	public virtual void OnStart () {
		if(!lobbyActive) return;
		// Stop music
		GlobalObj.instance.StopMusic(1.0f);
		lobbyEnd = true;

		// Hide back btn
		GlobalObj.instance.ShowBackButton(false);

		if (GlobalObj.instance != null)
			GlobalObj.instance.DestroyShopShortcut();

		EnableButtons(false);

		GlobalObj.instance.FadeinLoading();
		GlobalObj.instance.ShowTitleBar(true);

		// fadeout done start loading
		StartCoroutine(StartFadeOut(true));
		
		Profile profile = SaveData.instance.CurrentProfile();
		// Accumulated payments go as a string with each game_start event. They are reset only if
		// at least one booster was selected, so with no boosters they carry over to the next
		// start.
		string payments = profile.GetAccumulatedPayments().ToString();
		int sentCount = 0;
		
		for (int i = 0; i < profile.selectedBooster.Length; i++)
		{
			if (profile.selectedBooster[i] != Profile.Booster.COUNT)
			{
				GlobalObj.instance.SendKontagentEvent("game_start", profile.selectedBooster[i].ToString(), payments);
				sentCount++;
			}
		}

		if (sentCount > 0)
			profile.ResetAccumulatedPayments();
		
		if(GlobalObj.instance.IsEndlessAssault())
			{
			// In endless assault, game_play is sent only when endlessAssaultDay is 0.
			if (GlobalObj.instance.endlessAssaultDay == 0)
				{
 				SaveData.SendKontagentEvent("game_play", string.Empty, "endless_mode", string.Empty);
				}
			}
			else
			{
 			SaveData.SendKontagentEvent("game_play", string.Empty, GlobalObj.instance.KontagentEventStageName(), string.Empty);
			}
		}

	public virtual void OnSpreadOut (int slot) {
		if(!lobbyActive) return;
		spreadOut[slot] = true;

		for (int i = 0; i < lobbyButton.Length; i++)
		{
			// Every button except the one tagged for this slot is deactivated and shrunk to zero,
			// leaving room for the fan.
			if (lobbyButton[i] != null && lobbyButton[i].buttonTag != lobbyTag[slot])
			{
				lobbyButton[i].buttonActive = false;

				iTween.Stop(lobbyButton[i].gameObject);
				
				iTween.ScaleTo(lobbyButton[i].gameObject, new Hashtable()
				{
					{"x", 0 },
					{"y", 0 },
					{"z", 0 },
					{"easeType","easeInBack"},
					{"time", fadeInSpeed}
				});

			}
		}

		// Hide text
		iTween.Stop(lobbyElementTrans[(int)LobbyElement.SELECT_BOOSTER].gameObject);
				
		iTween.ScaleTo(lobbyElementTrans[(int)LobbyElement.SELECT_BOOSTER].gameObject, new Hashtable()
		{
			{"x", 0 },
			{"y", 0 },
			{"z", 0 },
			{"easeType","easeInBack"},
			{"time", fadeInSpeed}
		});

		// While one fan is out, other slots cannot spread; OnSpreadIn clears this on every slot.
		for (int i = 0; i < boosterSlotButtonMgr.Length; i++)
			if (i != slot)
				boosterSlotButtonMgr[i].disabledSpread = true;

		}

	public virtual void OnSpreadIn (int slot) {
		// StartFadeOut folds a spread fan also when ShowLobby(false) has already set the lobby
		// inactive.
		if(!lobbyActive && lobbyState != LobbyState.OUT) return;
		spreadOut[slot] = false;

		for (int i = 0; i < lobbyButton.Length; i++)
		{
			if (lobbyButton[i] != null && lobbyButton[i].buttonTag != lobbyTag[slot])
			{
				lobbyButton[i].buttonActive = true;

				iTween.Stop(lobbyButton[i].gameObject);
				
				iTween.ScaleTo(lobbyButton[i].gameObject, new Hashtable()
				{
					{"x", lobbyElementScale[(int)lobbyButtonIndex[i]].x },
					{"y", lobbyElementScale[(int)lobbyButtonIndex[i]].y },
					{"z", lobbyElementScale[(int)lobbyButtonIndex[i]].z },
					{"easeType","spring"},
					{"time", fadeInSpeed}
				});
			}
		}

		// Show Text
		iTween.Stop(lobbyElementTrans[(int)LobbyElement.SELECT_BOOSTER].gameObject);
				
		iTween.ScaleTo(lobbyElementTrans[(int)LobbyElement.SELECT_BOOSTER].gameObject, new Hashtable()
		{
			{"x", lobbyElementScale[(int)LobbyElement.SELECT_BOOSTER].x },
			{"y", lobbyElementScale[(int)LobbyElement.SELECT_BOOSTER].y },
			{"z", lobbyElementScale[(int)LobbyElement.SELECT_BOOSTER].z },
			{"easeType","spring"},
			{"time", fadeInSpeed}
		});

		for (int i = 0; i < boosterSlotButtonMgr.Length; i++)
			boosterSlotButtonMgr[i].disabledSpread = false;

		}

	public virtual void ShowLobby (bool b) {
		// Acts only on a change, so repeated calls do not restart fades.
		if (b != lobbyActive)
		{
			lobbyActive = b;
 			if (lobbyActive)
			{
				// The slot objects' own scale is reset to one, separately from the anchor scales
				// FadeIn restores.
				for (int i = 0; i < boosterSlot.Length; i++)
  					boosterSlot[i].transform.localScale = Vector3.one;
 				StartCoroutine(StartFadeIn());
			}
			else
				StartCoroutine(StartFadeOut(false));
		}
	}

	public virtual void OnBackFromShop () {
		// Check the selected booster :/
		SaveData.instance.CurrentProfile().SelectBoosters(GlobalObj.instance.GetDisableBoosters());

		// Regenerate boosterslots
		InitBoosterSlots();

		GlobalObj.instance.ShowBackButton(true);
		GlobalObj.instance.ShowBriefingPlanks();
		ShowLobby(true);
		ShowShopShortcut(true);
		}

	public virtual void SetAdOptIn () {
		adOptIn = true;
		}

	public virtual IEnumerator ShowAds()
		{
		if (adsShown)	yield break;

		if(UnityAdsMgr.instance != null)
			{
			// Set optin state
			adOptIn = false;

			// Check ad conditions
			if (UnityAdsMgr.instance.OnAssault() && UnityAdsMgr.instance.AdReady())
				{
				// Show only on assault
				OptInTutorial optInTut = GlobalObj.instance.OnOptInTutorial();

				if(optInTut)
					{
					optInTut.Initialize(false);
 					yield return StartCoroutine(optInTut.OnOptIn());
					}
				
				if(adOptIn == true && UnityAdsMgr.instance.OnAd())
					{
					// Show Ad
					adsShown = true;
					yield return StartCoroutine(UnityAdsMgr.instance.WaitForAd());

					if(UnityAdsMgr.instance.IsCurrentBonus())
						{
						BoosterTutorial boosterTut = GlobalObj.instance.OnBoosterTutorial();
						if(boosterTut)
							{
							boosterTut.Initialize(false);
							yield return StartCoroutine(boosterTut.OnAdBonus());
							}
						}
					}


				}
			}

		}

}

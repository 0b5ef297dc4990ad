// What the game's first Unity scene holds: the kept objects (ConstData, SaveData, GlobalObj with its
// HUD, cameras and managers) and the prefabs the code instantiates, as blank placeholders carrying
// the components and child names the code looks up.
using System;
using UnityEngine;

public static partial class Boot
{
	// The HUD camera looks at this spot, far above the world, so HUD rays never meet the world.
	public static readonly Vector3 hudOrigin = new Vector3(0f, 1000f, 0f);
	// Indexed like the managers' items: Rock.RockType, and the spawn point's prefab indices.
	public static GameObject[] rockPrefabs, vikingPrefabs;
	// The font the scene's texts are drawn with.
	public static readonly Font gameFont = new Font("GameFont");

	// The placeholders of each part: the HUD and its texts, the enemy, vehicle and carrier prefabs
	// (in prefab mode).
	static partial void BuildHud(GlobalObj g);
	/// <summary>
	/// Implemented in Ui.cs. FirstScene calls it after Hud, because it parents its title and
	/// loading text to the roots Hud made.
	/// </summary>
	static partial void BuildUiHud(GlobalObj g);
	/// <summary>
	/// Implemented in AssaultWorld.cs. Prefabs calls it last, once vikingPrefabs holds its base
	/// entries.
	/// </summary>
	static partial void BuildAssaultPrefabs();
	// The slingshot's HUD and the dialog prefabs, after the first scene is built.
	static partial void BuildSling(GlobalObj g);

	/// <summary>
	/// Builds the kept objects inside Engine.Build in a fixed order: the data objects and GlobalObj
	/// first, then the prefabs, which read GlobalObj's layers, then GlobalObj's children, then the
	/// HUD in three passes that each need the objects of the pass before.
	/// </summary>
	public static void FirstScene()
	{
		Engine.Build(() =>
		{
			Add("ConstData", null, Vector3.zero, 0, typeof(ConstData));
			Add("SaveData", null, Vector3.zero, 0, typeof(SaveData));
			GlobalObj g = (GlobalObj)Add("GlobalObj", null, Vector3.zero, 0, typeof(GlobalObj)).GetComponent(typeof(GlobalObj));
			Prefabs(g);
			Transform t = g.transform;
			Add("LocMgr", t, Vector3.zero, 0, typeof(LocMgr));
			// The main camera draws at depth -1, after the sky camera (-2) and before the HUD
			// camera (1).
			Camera main = Add("Main Camera", t, new Vector3(0f, 5f, -30f), 0, typeof(Camera), typeof(AudioListener)).camera;
			main.tag = "MainCamera";
			main.depth = -1f;
			// Layer 0 plus the handles and ground layers. With handlesLayer 8 and groundLayer 9,
			// for example, the mask is 1 | 256 | 512 = 769.
			main.cullingMask = 1 | 1 << g.handlesLayer | 1 << g.groundLayer;
			((InputMgr)Add("InputMgr", t, Vector3.zero, 0, typeof(InputMgr)).GetComponent(typeof(InputMgr))).currentCam = main;
			AudioMgr audio = (AudioMgr)Add("AudioMgr", t, Vector3.zero, 0, typeof(AudioSource), typeof(AudioMgr)).GetComponent(typeof(AudioMgr));
			// The manager's source keeps no clip of its own and doesn't play on load. clips is
			// sized by SoundType.COUNT, so each slot gets a half-second clip named after its
			// SoundType.
			Quiet(audio.audio, null);
			for (int i = 0; i < audio.clips.Length; i++)
				audio.clips[i] = new AudioClip(((SoundType)i).ToString(), 0.5f);
			Add("IAP", t, Vector3.zero, 0, typeof(IAP));
			g.musicAudioSource = Quiet(Add("Music", t, Vector3.zero, 0, typeof(AudioSource)).audio, null);
			g.menuPlankData.planksDownPrefab = Add("PlanksDown", t, Vector3.zero, 0, typeof(AudioSource));
			Quiet(g.menuPlankData.planksDownPrefab.audio, new AudioClip("PlanksDown", 1f));
			GameObject rtt = Add("RTT_Camera", t, Vector3.zero, 0, typeof(Camera));
			rtt.camera.enabled = false;
			rtt.camera.targetTexture = new RenderTexture(Screen.width, Screen.height, 24);
			rtt.SetActive(false);
			Hud(g);
			BuildHud(g);
			BuildUiHud(g);
		});
		// Runs after Engine.Build returns, and reaches GlobalObj through its static instance
		// rather than through g.
		BuildSling(GlobalObj.instance);
	}

	/// <summary>
	/// With GlobalObj at the origin, the HUD camera ends up at (0, 1000, -10) and the HUD root at
	/// (0, 1000, 0). The camera is orthographic, draws last at depth 1 and sees only the menu and
	/// HUD-handle layers, which are the two layers every HUD object here is put on.
	/// </summary>
	static void Hud(GlobalObj g)
	{
		int menu = g.menuButtonLayer, handle = g.hudHandleLayer;
		GameObject cam = Add("HUD_Camera", g.transform, hudOrigin + new Vector3(0f, 0f, -10f), menu, typeof(Camera), typeof(HudCamera));
		g.currentHudCam = cam.camera;
		g.currentHudCam.orthographic = true;
		g.currentHudCam.depth = 1f;
		g.currentHudCam.cullingMask = 1 << menu | 1 << handle;
		g.hudCamera = (HudCamera)cam.GetComponent(typeof(HudCamera));
		Transform hud = g.hudRoot = Add("HUD", g.transform, hudOrigin, menu).transform;
		g.inGameRoot = Add("InGame", hud, Vector3.zero, handle).transform;
		g.inGameCurrentRockRoot = Add("CurrentRock", g.inGameRoot, new Vector3(-7f, -4f, 0f), handle).transform;
		g.inGameCurrentPowerUpRoot = Add("CurrentPowerUp", g.inGameRoot, new Vector3(-5f, -4f, 0f), handle).transform;
		// Pause and Skip share one spot, and only the pause icon has a collider to be clicked.
		g.inGamePauseTrans[0] = Add("Pause_Icon", g.inGameRoot, new Vector3(8f, 4.2f, 0f), handle, typeof(MeshRenderer), typeof(BoxCollider)).transform;
		g.inGamePauseTrans[1] = Add("Skip_Icon", g.inGameRoot, new Vector3(8f, 4.2f, 0f), handle, typeof(MeshRenderer)).transform;
		// Slots 0 to 26 of hudMsgGO are text messages; slot 27 is the animated warning banner set
		// below.
		for (int i = 0; i < 27; i++)
			g.hudMsgGO[i] = Add(i == 0 ? "InGame_Msg" : "Msg_" + i, g.inGameRoot, new Vector3(0f, 2f, 0f), handle, typeof(MeshRenderer), typeof(TextMesh));
		g.menuPlanksRoot = Add("MenuPlanks", hud, Vector3.zero, menu).transform;
		g.inGamePauseRoot = Add("InGamePause", hud, Vector3.zero, menu).transform;
		g.pauseMenuRoot = Add("PauseMenu", hud, Vector3.zero, menu).transform;
		g.pauseMenuLoseRoot = Add("PauseMenuLose", hud, Vector3.zero, menu).transform;
		g.pauseMenuWinRoot = Add("PauseMenuWin", hud, Vector3.zero, menu).transform;
		g.shopShortcutRoot = Add("ShopShortcut", hud, new Vector3(7f, -3.5f, 0f), menu).transform;
		g.starCountRoot = Add("StarCount", hud, new Vector3(-7f, 4f, 0f), menu).transform;
		g.dropDown = Add("DropDown", hud, Vector3.zero, menu);
		g.hudMsgGO[27] = Add("WarningBanner", hud, new Vector3(0f, 3f, 0f), handle, typeof(MeshRenderer), typeof(Animation));
		Clips(g.hudMsgGO[27].animation, "start", 0.5f, "loop", 1f, "end", 0.5f);
		Add("Back", hud, new Vector3(-7.5f, 4f, 0f), menu, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonEx))
			.GetComponent<ButtonEx>().buttonTag = "Back";
	}

	/// <summary>
	/// Sets Engine.prefabMode for everything built here, BuildAssaultPrefabs included, and clears
	/// it in finally so that a throw midway doesn't leave it on.
	/// </summary>
	static void Prefabs(GlobalObj g)
	{
		Engine.prefabMode = true;
		try
		{
			int menu = g.menuButtonLayer, handle = g.hudHandleLayer;
			g.boosterSlotPrefab = Add("Booster_Slot", null, Vector3.zero, menu, typeof(MeshRenderer), typeof(BoxCollider), typeof(LobbyBoosterButton), typeof(LobbyBoosterButtonMgr));
			// The three dialogs share one layout and differ only in their buttons; only the rate
			// dialog also gets a RateDialog.
			g.tutPrefab = Tutorial("Tutorial", handle, "OkButton");
			g.optInPrefab = Tutorial("OptIn", handle, "OkButton", "NoButton");
			g.ratePrefab = Tutorial("Rate", handle, "OkButton", "NoButton");
			g.ratePrefab.AddComponent(typeof(RateDialog));
			g.handPrefab = Add("Hand", null, Vector3.zero, handle, typeof(MeshRenderer), typeof(Hand));
			g.highlighterPrefab = Add("Highlighter", null, Vector3.zero, menu, typeof(MeshFilter), typeof(MeshRenderer), typeof(HighlightMesh));
			g.starCountPrefab = Add("StarCount", null, Vector3.zero, menu, typeof(StarCount));
			UnityAdsMgr ads = (UnityAdsMgr)Add("UnityAdsMgr", null, Vector3.zero, 0, typeof(UnityAdsMgr)).GetComponent(typeof(UnityAdsMgr));
			for (int i = 0; i < ads.prefab.Length; i++)
				ads.prefab[i] = Add("Bonus_" + (UnityAdsMgr.RewardType)i, null, Vector3.zero, handle, typeof(MeshRenderer));
			Engine.RegisterResource("Prefabs/UnityAdsMgr", ads.gameObject);
			foreach (string music in new[] { "Vikings_loop_Endmusic:60", "Victory_01:6", "Victory_02:6", "Defeat_01:5" })
			{
				// Each entry is name:seconds, so Victory_01:6 registers Music/Victory_01 as a
				// 6-second clip. Names must hold no colon. The lengths are whole numbers, so the
				// culture float.Parse uses doesn't matter.
				string[] m = music.Split(':');
				Engine.RegisterResource("Music/" + m[0], new AudioClip(m[0], float.Parse(m[1])));
			}
			rockPrefabs = new GameObject[(int)Rock.RockType.ROCK_TYPE_COUNT];
			for (int i = 0; i < rockPrefabs.Length; i++)
			{
				// One rock prefab per Rock.RockType below ROCK_TYPE_COUNT, each told its own type
				// so that the prefab and its index agree.
				rockPrefabs[i] = Add("Rock_" + (Rock.RockType)i, null, Vector3.zero, 0, typeof(MeshRenderer), typeof(SphereCollider), typeof(Rigidbody), typeof(Rock));
				rockPrefabs[i].GetComponent<Rock>().rockType = (Rock.RockType)i;
			}
			// Fourteen base enemies; BuildAssaultPrefabs then adds the Viking component to each
			// and appends the last two types.
			vikingPrefabs = new GameObject[14];
			for (int i = 0; i < vikingPrefabs.Length; i++)
				vikingPrefabs[i] = Add("Viking_" + i, null, Vector3.zero, 0, typeof(MeshRenderer), typeof(BoxCollider), typeof(Animation));
			BuildAssaultPrefabs();
		}
		finally { Engine.prefabMode = false; }
	}

	// A tutorial overlay: the dimming filter, the guide who talks, the text line and its buttons.
	static GameObject Tutorial(string name, int layer, params string[] buttons)
	{
		// The root sits at z -2, between the HUD camera at z -10 and the HUD root at z 0, and the
		// filter's local z of 1 puts it at world z -1. Buttons are spaced 3 units apart along x at
		// y -3, so OkButton is at x 0 and NoButton at x 3.
		GameObject root = Add(name, null, hudOrigin + new Vector3(0f, 0f, -2f), layer);
		Add("Filter", root.transform, new Vector3(0f, 0f, 1f), layer, typeof(MeshRenderer), typeof(BoxCollider)).transform.localScale = new Vector3(18f, 10f, 1f);
		Clips(Add("Princess", root.transform, new Vector3(-5f, -1f, 0f), layer, typeof(MeshRenderer), typeof(Animation)).animation, "Idle", 1f, "Talk", 1f);
		Add("Text", root.transform, new Vector3(1f, 2f, 0f), layer, typeof(TextMesh));
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject b = Add(buttons[i], root.transform, new Vector3(3f * i, -3f, 0f), layer, typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonEx));
			b.GetComponent<ButtonEx>().buttonTag = buttons[i];
			Add("Text", b.transform, Vector3.zero, layer, typeof(TextMesh));
		}
		return root;
	}

	// A placeholder object: components added, placed under parent at pos, on layer.
	public static GameObject Add(string name, Transform parent, Vector3 pos, int layer, params Type[] components)
	{
		// The components are added at construction. The parent is set before localPosition, so pos
		// is relative to the parent, or in world space when parent is null.
		GameObject g = new GameObject(name, components);
		g.layer = layer;
		g.transform.parent = parent;
		g.transform.localPosition = pos;
		// a text mesh is drawn by a mesh renderer, in the scene's font
		TextMesh text = g.GetComponent(typeof(TextMesh)) as TextMesh;
		// A TextMesh needs a renderer to be drawn, so one is added when the component list lacks
		// it. Any renderer, whether for text or a mesh, then gets a new Diffuse material.
		if (text && !g.renderer)
			g.AddComponent(typeof(MeshRenderer));
		if (text)
			text.font = gameFont;
		if (g.renderer)
			g.renderer.material = new Material(Shader.Find("Diffuse"));
		return g;
	}

	// Name and length pairs, as placeholder clips.
	public static void Clips(Animation anim, params object[] clips)
	{
		// Reads the list two entries at a time, so it must have an even length; a trailing name
		// without a length makes clips[i + 1] throw.
		for (int i = 0; i < clips.Length; i += 2)
			anim.AddClip(new AnimationClip((string)clips[i], Convert.ToSingle(clips[i + 1])), (string)clips[i]);
	}

	/// <summary>
	/// Stops the source playing on load and sets its clip, null included, then returns the source
	/// so the call can sit inside an assignment.
	/// </summary>
	public static AudioSource Quiet(AudioSource source, AudioClip clip)
	{
		source.playOnAwake = false;
		source.clip = clip;
		return source;
	}
}

// The HUD's own placeholders: the fade, the in-game pause button, counters and door
// bar, the plank menus of every mode with their buttons, the star counter's children, the font
// override data; the main menu's screen; the level's sky.
using UnityEngine;

public static partial class Boot
{
	/// <summary>
	/// Runs after Hud and fills the roots it made: the fade under the HUD camera, the in-game
	/// widgets, one plank group per menu mode, the star counter prefab's children and the CJK font
	/// override.
	/// </summary>
	static partial void BuildHud(GlobalObj g)
	{
		int menu = g.menuButtonLayer, handle = g.hudHandleLayer;
		g.touchInput = true;
		HudCamera cam = g.hudCamera;
		// The fade is a child of the HUD camera, 1 unit along its z axis and scaled 20 by 12, and
		// it starts hidden.
		cam.fadeRenderer = Add("Fade", cam.transform, new Vector3(0f, 0f, 1f), menu, typeof(MeshRenderer)).renderer;
		cam.fadeRenderer.transform.localScale = new Vector3(20f, 12f, 1f);
		cam.fadeRenderer.enabled = false;

		g.inGamePauseTrans[0].gameObject.AddComponent(typeof(PauseButton));
		g.counter = (TextMesh)Add("Counter", g.inGameRoot, new Vector3(-2f, 4.2f, 0f), handle, typeof(TextMesh)).GetComponent(typeof(TextMesh));
		g.radialCounter = Add("RadialCounter", g.inGameRoot, new Vector3(-3f, -4f, 0f), handle, typeof(MeshRenderer));
		g.hpTrans = Add("HP_Bar", g.inGameRoot, new Vector3(3f, 4.2f, 0f), handle).transform;
		g.hpFill = Add("HP", g.hpTrans, Vector3.zero, handle, typeof(MeshRenderer)).transform;
		Clips(g.dropDown.AddComponent<Animation>(), "ShowMenu", 0.5f, "HideMenu", 0.5f);

		MenuPlankData planks = g.menuPlankData;
		// The settings group must have buttons named Hand and Audio, because their label texts are
		// found by path; if either is missing, GetComponent runs on null.
		GameObject settings = Planks(planks, g.menuPlanksRoot, "Settings", MenuPlankData.MenuPlankMode.PLANK_SETTINGS, g.settingsButtonNames);
		planks.handText = settings.transform.Find("Hand/Text").GetComponent<TextMesh>();
		planks.audioText = settings.transform.Find("Audio/Text").GetComponent<TextMesh>();
		Text(Planks(planks, g.menuPlanksRoot, "ProfilePlanks", MenuPlankData.MenuPlankMode.PLANK_PROFILE, g.profileButtonNames), "Profile");
		GameObject pause = Planks(planks, g.pauseMenuRoot, "Pause", MenuPlankData.MenuPlankMode.PLANK_PAUSE, "Resume", "Restart", "Menu");
		// Both pause modes reuse the one Pause group, so all three modes show the same object.
		planks.modePlanks[(int)MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_PAUSE] = pause;
		planks.modePlanks[(int)MenuPlankData.MenuPlankMode.PLANK_ENDLESS_ASSAULT_PAUSE] = pause;
		GameObject winner = Planks(planks, g.pauseMenuWinRoot, "Winner", MenuPlankData.MenuPlankMode.PLANK_WINNER, "Next", "Restart", "Menu");
		Text(winner, "Reward");
		// Stars sit 2 units apart on the winner planks; with three stars they are at x -2, 0 and
		// 2.
		for (int i = 0; i < g.levelStars.Length; i++)
			g.levelStars[i] = Add("Star_0" + (i + 1), winner.transform, new Vector3(2f * i - 2f, 3f, 0f), menu, typeof(MeshRenderer));
		GameObject done = Planks(planks, g.pauseMenuWinRoot, "ChallengeDone", MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_DONE, "Next", "Restart", "Menu");
		Text(done, "Reward");
		// ChallengeDone also serves the coin and success modes.
		planks.modePlanks[(int)MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_DONE_COINS] = done;
		planks.modePlanks[(int)MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_SUCCESS] = done;
		Text(Planks(planks, g.pauseMenuLoseRoot, "Loser", MenuPlankData.MenuPlankMode.PLANK_LOSER_REWARD, "Restart", "Menu"), "Reward");
		Planks(planks, g.pauseMenuLoseRoot, "ChallengeFail", MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_FAIL, "Restart", "Menu");
		GameObject end = Planks(planks, g.pauseMenuLoseRoot, "EndlessEnd", MenuPlankData.MenuPlankMode.PLANK_ENDLESS_ASSAULT_END, "Restart", "Menu");
		Text(end, "Reward");
		// Text puts each label at (0, 3.5), so Reward and Points share one position.
		Text(end, "Points");

		// The star counter prefab's children are built with Engine.prefabMode set, as the prefab
		// itself was in Prefabs.
		Engine.prefabMode = true;
		Add("Star", g.starCountPrefab.transform, Vector3.zero, menu, typeof(MeshRenderer));
		Add("Count", g.starCountPrefab.transform, new Vector3(1f, 0f, 0f), menu, typeof(TextMesh));
		Engine.prefabMode = false;

		// A single override entry maps the scene's font, by name, to the CJK font with its own
		// texture, scaled to 0.8 with line spacing 1.2.
		LanguageFontOverrideData.FontOverrideData cjk = new LanguageFontOverrideData.FontOverrideData();
		cjk.srcFont = gameFont.name;
		cjk.font = new Font("GameFont_CJK");
		cjk.fontOverrideTex = new Texture2D(1024, 1024);
		cjk.fontScaleFactor = 0.8f;
		cjk.lineSpacingOverride = 1.2f;
		((LanguageFontOverrideData)Add("LanguageFontOverride", g.transform, Vector3.zero, 0, typeof(LanguageFontOverrideData))
			.GetComponent(typeof(LanguageFontOverrideData))).fontOverrideData = new[] { cjk };
	}

	// The planks of a mode: one button a name, in a column, each with its label.
	static GameObject Planks(MenuPlankData planks, Transform root, string name, MenuPlankData.MenuPlankMode mode, params string[] buttons)
	{
		// The group takes the root's layer. The first four buttons form a column at x -2.5, going
		// down from y 1.5 in steps of 1.2, and later buttons form a second column at x 2.5, so the
		// fifth lands at (2.5, 1.5). The group is registered under mode and starts hidden.
		int menu = root.gameObject.layer;
		GameObject group = Add(name, root, Vector3.zero, menu);
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject b = Add(buttons[i], group.transform, new Vector3(i < 4 ? -2.5f : 2.5f, 1.5f - 1.2f * (i % 4), 0f), menu, typeof(MeshRenderer), typeof(BoxCollider), typeof(Button));
			b.GetComponent<BoxCollider>().size = new Vector3(4f, 1f, 1f);
			b.GetComponent<Button>().buttonTag = buttons[i];
			Add("Text", b.transform, Vector3.zero, menu, typeof(TextMesh)).GetComponent<TextMesh>().text = buttons[i];
		}
		planks.modePlanks[(int)mode] = group;
		group.SetActive(false);
		return group;
	}

	static void Text(GameObject parent, string name)
	{
		// Places a title label 3.5 units above the group's origin, on the group's layer.
		Add(name, parent.transform, new Vector3(0f, 3.5f, 0f), parent.layer, typeof(TextMesh));
	}
}

public static partial class Scenes
{
	static partial void BuildMainMenu(GameObject root)
	{
		// Moves the menu root to the HUD spot and onto the menu layer, adds the settings button,
		// and hands MainMenu three hidden text pages; the stats page starts empty.
		int menu = GlobalObj.instance.menuButtonLayer;
		MainMenu main = (MainMenu)root.GetComponent(typeof(MainMenu));
		root.layer = menu;
		root.transform.position = Boot.hudOrigin;
		GameObject settings = Boot.Add("Settings", root.transform, new Vector3(6.5f, -3.5f, 0f), menu, typeof(MeshRenderer), typeof(BoxCollider), typeof(Button));
		settings.GetComponent<Button>().buttonTag = "Settings";
		main.credits = Page(root, "CreditsPage", "Fortress defence\nA game by its team");
		main.disclaimer = Page(root, "DisclaimerPage", "This game offers in-app purchases.");
		main.stats = Page(root, "StatsPage", "");
	}

	static GameObject Page(GameObject root, string name, string text)
	{
		GameObject page = Boot.Add(name, root.transform, Vector3.zero, root.layer, typeof(TextMesh));
		page.GetComponent<TextMesh>().text = text;
		page.SetActive(false);
		return page;
	}

	// The level's sky, rendered once by its own camera.
	static partial void BuildAssaultHud(GameObject sceneRoot)
	{
		SkyPreProcess sky = (SkyPreProcess)Boot.Add("SkyPreProcess", sceneRoot.transform, Vector3.zero, 0, typeof(SkyPreProcess)).GetComponent(typeof(SkyPreProcess));
		// Depth -2 draws the sky before the main camera at -1.
		sky.skyCamera = Boot.Add("SkyCamera", sky.transform, new Vector3(0f, 20f, -40f), 0, typeof(Camera)).camera;
		sky.skyCamera.depth = -2f;
		sky.skyRenderer = Boot.Add("Sky", sky.transform, new Vector3(0f, 20f, 60f), 0, typeof(MeshRenderer)).renderer;
	}
}

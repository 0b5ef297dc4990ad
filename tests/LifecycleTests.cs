/*
 * Covers GlobalObj around the app's lifecycle and rendering. On pause and resume it stops and
 * restarts the KontagentBinding and FlurryAgent sessions, drops and rebuilds the sky render
 * texture, and brings the game's music back; on quit it sends the foreground time. It also covers
 * the full-screen grab through RTT_Camera, the panoramic check, the theme picked per mode, the
 * debug menu's Unlock All and Reset, and the forced CJK font. Level only boots and starts a scene
 * and leaves the lobby up, unlike HudTests.Assault.
 */
using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LifecycleTests
{
	static GlobalObj Level(string scene = "level", params string[] args)
	{
		Host.Boot(null);
		Host.Start(scene, args);
		return GlobalObj.instance;
	}

	[Fact]
	public void PauseAndResumeStopAndRestartTheSessionsAndQuitSendsTheForegroundTime()
	{
		GlobalObj g = Level("level", "0");
		// lastResume marks the start of the first foreground stretch, which the quit event's value
		// counts from.
		float start = g.lastResume;
		Host.Run("wait 2");
		// the device's player plays: the game's music waits
		g.SetMusic("Victory_01", true);
		g.bgMusicPlaying = true;
		g.StopMusic();
		// These readings, taken just before the pause, close the first foreground stretch and give
		// the game clock to compare against while in the background.
		float paused = Time.realtimeSinceStartup, gameTime = Time.time;
		Host.Run("pause");
		Assert.False(KontagentBinding.sessionRunning);
		Assert.False(FlurryAgent.Instance.sessionRunning);
		// The sky texture is released on pause; resume must recreate it and set it again as
		// RTT_Camera's target.
		Assert.False(SkyPreProcess.instance.skyTexture.IsCreated());
		Host.Run("wait 5");
		// in the background no frame runs
		Assert.Equal(gameTime, Time.time);

		float resumed = Time.realtimeSinceStartup;
		Host.Run("resume");
		Assert.True(KontagentBinding.sessionRunning);
		Assert.Equal(asID.kontagentProd, KontagentBinding.apiKey);
		Assert.Equal(GlobalObj.FLURRY_API, FlurryAgent.Instance.apiKey);
		Assert.True(SkyPreProcess.instance.skyTexture.IsCreated());
		Assert.Same(SkyPreProcess.instance.skyTexture, g.transform.Find("RTT_Camera").camera.targetTexture);
		// the device's player stopped while in the background: the game's music comes back
		Assert.False(g.bgMusicPlaying);
		Assert.True(g.musicAudioSource.isPlaying);
		Assert.Equal("Victory_01", g.musicAudioSource.clip.name);

		Host.Run("wait 1");
		float quit = Time.realtimeSinceStartup;
		Assert.False(Host.Run("quit"));
		var sent = KontagentBinding.customEvents.FindLast(e => e.name == "user_quit_app");
		// v is the rounded foreground time, (paused − start) + (quit − resumed), so the time spent
		// in the background is left out. About 2 s before the pause and 1 s after the resume give
		// "3", whatever the 5 s spent paused.
		Assert.Equal(Mathf.RoundToInt(paused - start + quit - resumed).ToString(), sent.values["v"]);
		Assert.Equal("useraction", sent.values["st1"]);
		Assert.False(FlurryAgent.Instance.sessionRunning);
		// Quitting also writes the prefs file into Engine.dataPath.
		Assert.True(File.Exists(Path.Combine(Engine.dataPath, CustomPlayerPrefs.fileName)));
	}

	[Fact]
	public void AFullScreenGrabCopiesTheCamerasInDepthOrderAndSkipsTheHudUnlessAsked()
	{
		GlobalObj g = Level("level", "0");
		Camera main = Camera.main, hud = g.currentHudCam;
		// A separate texture is made active so the assertion can show that the grab restores
		// RenderTexture.active.
		RenderTexture tex = new RenderTexture(64, 64, 16), active = new RenderTexture(8, 8, 0);
		RenderTexture.active = active;
		// Without the HUD flag, the grab copies the main camera's depth, targets tex and disables
		// the main camera, but the HUD camera stays on. RTT_Camera is left inactive afterwards.
		g.RequestFullScreenGrab(tex);
		Camera rtt = g.transform.Find("RTT_Camera").camera;
		Assert.False(rtt.gameObject.activeSelf);
		Assert.Same(active, RenderTexture.active);
		Assert.Equal(main.depth, rtt.depth);
		Assert.Same(tex, rtt.targetTexture);
		Assert.False(main.enabled);
		Assert.True(hud.enabled);

		// The first grab left the main camera disabled, so it is turned back on before the second
		// grab.
		main.enabled = true;
		g.RequestFullScreenGrab(tex, true);
		Assert.Equal(hud.depth, rtt.depth);
		Assert.True(rtt.orthographic);
		Assert.False(hud.enabled);
	}

	[Theory]
	[InlineData(1.5f, false)]
	[InlineData(1.6f, true)]
	public void ThePanoramicAspectIsTheOneCloserTo16By9(float aspect, bool panoramic)
	{
		GlobalObj g = Level("menu");
		// An aspect of 1.5 is judged not panoramic and 1.6 panoramic.
		InputMgr.instance.currentCamInitAspect = aspect;
		Assert.Equal(panoramic, g.GetPanoramicAspect());
	}

	[Theory]
	[InlineData("endless", 3, ConstData.InGameTheme.NIGHT)]
	[InlineData("endless", 4, ConstData.InGameTheme.FOG)]
	[InlineData("challenge", 1, ConstData.InGameTheme.DUSK)]
	[InlineData("challenge", 4, ConstData.InGameTheme.FOG)]
	[InlineData("level", 9, ConstData.InGameTheme.CLOUDY)]
	[InlineData("level", 32, ConstData.InGameTheme.DUSK)]
	[InlineData("menu", 0, ConstData.InGameTheme.SUNNY)]
	public void TheThemeIsTheModesOwnOrPickedByIndexWhenRandom(string scene, int n, ConstData.InGameTheme theme)
	{
		Host.Boot(null);
		Host.Run("menu Unlock All");
		// The menu and endless scenes take no args; endless gets its day, which picks the theme,
		// after starting. Unlock All above is what lets levels 9 and 32 start.
		Host.Start(scene, scene == "menu" || scene == "endless" ? new string[0] : new[] { n.ToString() });
		GlobalObj g = GlobalObj.instance;
		if (scene == "endless")
			g.endlessAssaultDay = n;
		Assert.Equal(theme, g.GetCurrentInGameTheme());
	}

	[Fact]
	public void UnlockAllOpensTheLevelsLockedByPlayAndResetStartsTheProfileOver()
	{
		Level("menu");
		Profile profile = SaveData.instance.CurrentProfile();
		// Level 5 is made BUY_LOCKED, and coins are added so the reset has something to clear.
		profile.stageData[0].levelData[5].state = Profile.PlayState.BUY_LOCKED;
		profile.AddCoins(300);
		Assert.Equal(ConstData.LockState.WON_STARS_LOCKED, profile.GetLevelLockState(0, 20));
		Host.Run("menu Unlock All");
		Assert.Equal(ConstData.LockState.UNLOCKED, profile.GetLevelLockState(0, 20));
		Assert.Equal(ConstData.LockState.UNLOCKED, profile.GetLevelLockState(0, 32));
		// Unlock All opens levels 20 and 32 but leaves the buy lock on level 5.
		Assert.Equal(ConstData.LockState.BUY_LOCKED, profile.GetLevelLockState(0, 5));

		Host.Run("menu Reset Current Profile");
		Assert.Equal(0, profile.GetCoins());
		Assert.Equal(ConstData.LockState.WON_STARS_LOCKED, profile.GetLevelLockState(0, 20));
		SaveData.instance.Load();
		Assert.Equal(0, SaveData.instance.CurrentProfile().GetCoins());
		// After the reset and a reload, level 5 reads WON_STARS_LOCKED, so the reset also dropped
		// its BUY_LOCKED state.
		Assert.Equal(ConstData.LockState.WON_STARS_LOCKED, SaveData.instance.CurrentProfile().GetLevelLockState(0, 5));
	}

	[Fact]
	public void WithTheCjkFontForcedALobbyOrShopTextTakesTheOverrideFontSizeSpacingAndTexture()
	{
		float size = 0f;
		// Pass 0 reads the normal font and keeps its characterSize. Pass 1 forces CJK and expects
		// 0.8 times that size, line spacing 1.2 and a main texture on the material.
		for (int i = 0; i < 2; i++)
		{
			Level("level", "0");
			if (i == 1)
				Host.Run("menu Force CJK Font");
			Host.Run("wait 1");
			TextMesh text = GameObject.Find("SelectBoosters").GetComponent<TextMesh>();
			Assert.Equal(i == 1 ? "GameFont_CJK" : "GameFont", text.font.name);
			Assert.Equal(i == 1 ? 1.2f : 1f, text.lineSpacing);
			Assert.Equal(i == 1, text.renderer.material.mainTexture != null);
			if (i == 1)
				Assert.Equal(size * 0.8f, text.characterSize, 4);
			size = text.characterSize;
			// the texts the game makes itself take the same font
			Host.Run("wait 1");
			Host.Run("tap ShopShortcutButton");
			Assert.Equal(text.font, GameObject.Find("Shop_AIRSTRIKE_BOOSTER/Text").GetComponent<TextMesh>().font);
			Assert.Equal(text.font, GameObject.Find("ShopShortcutButton/Coins").GetComponent<TextMesh>().font);
		}

		// a tutorial's second line keeps the factor; a text set outside ShopTextData takes the font
		Host.Boot(null);
		// Owning a booster brings up a tutorial whose line starts "Tap a slot" within 6 s. With
		// CJK forced, its size is 0.8 of hudTut.textFontSize. The counter that appears after Start
		// also uses the CJK font.
		SaveData.instance.CurrentProfile().AddBooster((int)Profile.Booster.DOUBLE_ARROW_BOOSTER);
		Host.Start("level", "0");
		Host.Run("menu Force CJK Font");
		Host.Run("wait 6");
		TextMesh line = GlobalObj.instance.hudTut.text.GetComponent<TextMesh>();
		Assert.StartsWith("Tap a slot", line.text);
		Assert.Equal(GlobalObj.instance.hudTut.textFontSize * 0.8f, line.characterSize, 4);
		Host.Run("tap OkButton");
		Host.Run("wait 1");
		Host.Run("tap Start");
		Host.Run("wait 2");
		Assert.Equal("GameFont_CJK", GlobalObj.instance.counter.font.name);
	}
}

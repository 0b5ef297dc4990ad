/*
 * Drives the game through Host, whose command strings wait, tap named objects or send back, pause,
 * resume and quit, and checks GlobalObj's in-game HUD: the pause button and its planks, the pause
 * on return from the background, the door warning banner and the star counter. Assault is the
 * setup that the other test classes reuse. Shown reads three pieces of GlobalObj state that must
 * all agree before a plank menu counts as visible. Every class sits in the "engine" collection,
 * which xUnit never runs in parallel, because all of them share the engine's singletons.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class HudTests
{
	// A level whose lobby is done (as its Start ends it): the assault has begun, its HUD faded in.
	public static GlobalObj Assault(string scene = "level", params string[] args)
	{
		Host.Boot(null);
		// A plain level with no args gets "0", its first level; any other scene, or explicit args,
		// passes through unchanged, so Assault("endless") starts with no args.
		Host.Start(scene, args.Length > 0 || scene != "level" ? args : new[] { "0" });
		Host.Run("wait 1");
		GlobalObj.instance.DestroyLobby();
		Host.Run("wait 1");
		return GlobalObj.instance;
	}

	public static bool Shown(MenuPlankData.MenuPlankMode mode)
	{
		GlobalObj g = GlobalObj.instance;
		// The drop-down must report SHOWN, the current plank mode must be the one asked for, and
		// that mode's plank, indexed by the enum's int value, must be active.
		return g.dropDownMenuState == DropDownMenuState.SHOWN && g.menuPlankData.menuPlankMode == mode
			&& g.menuPlankData.modePlanks[(int)mode].activeInHierarchy;
	}

	[Fact]
	public void PauseButtonPausesWithThePlanksAndResumeRestoresTheSpeed()
	{
		GlobalObj g = Assault();
		Assert.Equal(PauseButtonMode.PAUSE_PAUSE, g.pauseButtonMode);
		// The tap zeroes timeSpeed at once, but Time.timeScale and the planks only follow after a
		// wait.
		Host.Run("tap Pause_Icon");
		Assert.Equal(0f, g.timeSpeed);
		Host.Run("wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown(MenuPlankData.MenuPlankMode.PLANK_PAUSE));
		Assert.False(g.inGameRoot.gameObject.activeInHierarchy);

		Host.Run("tap Resume");
		Host.Run("wait 1");
		Assert.Equal(1f, g.timeSpeed);
		// Resuming leaves pauseReason at COUNT and restores the button to PAUSE_PAUSE.
		Assert.Equal(PauseReason.COUNT, g.pauseReason);
		Assert.False(g.pauseMenuRoot.gameObject.activeInHierarchy);
		Assert.True(g.inGameRoot.gameObject.activeInHierarchy);
		Assert.Equal(PauseButtonMode.PAUSE_PAUSE, g.pauseButtonMode);
	}

	[Fact]
	public void APauseAskedWhileTheButtonIsDisabledWaitsForTheHudToFadeIn()
	{
		GlobalObj g = Assault();
		// Restarting the HUD fade disables the button, so the tap is only stored in
		// pauseRequested; the pause happens when the one-second fade ends, and the flag is cleared
		// then.
		g.ShowInGameHudLayer(1f);
		Host.Run("tap Pause_Icon");
		Assert.Equal(PauseButtonMode.PAUSE_PAUSE_DISABLED, g.pauseButtonMode);
		Assert.True(g.pauseRequested);
		Assert.Equal(1f, g.timeSpeed);
		Host.Run("wait 1");
		Assert.Equal(0f, g.timeSpeed);
		Assert.False(g.pauseRequested);
		Host.Run("wait 1");
		Assert.True(Shown(MenuPlankData.MenuPlankMode.PLANK_PAUSE));

		// the back key resumes from the planks, and pauses again in the assault
		Host.Run("back");
		Host.Run("wait 1");
		Assert.Equal(1f, g.timeSpeed);
		// During the assault, back pauses on the same call, with no wait needed.
		Host.Run("back");
		Assert.Equal(0f, g.timeSpeed);
	}

	[Theory]
	[InlineData(true, PauseButtonMode.PAUSE_PAUSE, true)]
	[InlineData(false, PauseButtonMode.PAUSE_PAUSE, false)]
	[InlineData(true, PauseButtonMode.PAUSE_SKIP, false)]
	public void BackFromTheBackgroundPausesOnlyWithAutoPauseInAPauseMode(bool autoPause, PauseButtonMode mode, bool paused)
	{
		// Of the three cases, only autoPause on with the button in PAUSE_PAUSE ends paused; going
		// to the background alone leaves timeSpeed at 1.
		GlobalObj g = Assault();
		g.autoPauseEnabled = autoPause;
		g.SetPauseMode(mode);
		Host.Run("pause");
		Assert.Equal(1f, g.timeSpeed);
		Host.Run("resume");
		Assert.Equal(paused ? 0f : 1f, g.timeSpeed);
	}

	[Fact]
	public void TheWarningShowsWhileTheDoorIsHitAndTheStarCounterPunches()
	{
		GlobalObj g = Assault();
		GameObject banner = g.hudMsgGO[27];
		Assert.False(banner.activeSelf);
		// Taking 10 hit points off the door raises WARNING_IN and the banner within 0.1 s, and
		// both are gone again 3 s later.
		Fortress.instance.doorHP -= 10f;
		Host.Run("wait 0.1");
		Assert.Equal(WarningState.WARNING_IN, g.warningState);
		Assert.True(banner.activeSelf);
		Host.Run("wait 3");
		Assert.Equal(WarningState.WARNING_OFF, g.warningState);
		Assert.False(banner.activeSelf);

		// The counter starts at zero scale and grows to one once shown. Marking star 0 of stage 0,
		// level 0 and punching makes it reread the count ("1") and overshoot past 1.1 in x.
		g.InitializeStarCount();
		Assert.Equal(Vector3.zero, g.starCount.transform.localScale);
		g.ShowStarCount(true);
		Host.Run("wait 1");
		Assert.Equal(Vector3.one, g.starCount.transform.localScale);
		SaveData.instance.CurrentProfile().stageData[0].levelData[0].stars[0] = true;
		g.PunchStarCount();
		Host.Run("wait 0.1");
		Assert.True(g.starCount.transform.localScale.x > 1.1f);
		Assert.Equal("1", g.starCount.countText.text);

		// the counter goes with the won level's planks; the next level's lobby shows the briefing
		// alone, with Next's fade to black cleared
		g.OnLevelEnd(true);
		Host.Run("wait 2");
		Host.Run("tap Next");
		Host.Run("wait 1");
		// Loading the next level drops the counter and its root, and the lobby title shows.
		Assert.Null(g.starCount);
		Assert.True(g.menuPlankData.title.gameObject.activeInHierarchy);
		Assert.False(g.starCountRoot.gameObject.activeInHierarchy);
		Assert.False(g.hudCamera.fadeRenderer.enabled);
	}
}

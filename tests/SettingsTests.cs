/*
 * Exercises the menu's settings planks through Host commands. The tests cover the audio button
 * cycle and its survival across a reboot, each settings button's page and the way back, and the
 * restore-purchases dialogs. Settings boots without a data path, opens the menu and waits a second
 * for the planks to drop. At turns a named object's collider centre into HUD camera screen
 * coordinates, so a tap can aim at a point rather than an object name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class SettingsTests
{
	// The menu scene with its settings planks down.
	static GlobalObj Settings()
	{
		Host.Boot(null);
		Host.Start("menu");
		Host.Run("tap Settings");
		Host.Run("wait 1");
		return GlobalObj.instance;
	}

	static string At(string name)
	{
		Vector3 p = GlobalObj.instance.currentHudCam.WorldToScreenPoint(GameObject.Find(name).collider.bounds.center);
		// The "x y" text is the form the tap command takes in place of a name.
		return p.x + " " + p.y;
	}

	[Fact]
	public void TheAudioButtonCyclesSoundAndMusicSoundOnlyAndOff()
	{
		GlobalObj g = Settings();
		Profile profile = SaveData.instance.CurrentProfile();
		Assert.Equal(DropDownMenuState.SHOWN, g.dropDownMenuState);
		Assert.Equal("Sound and music", g.menuPlankData.audioText.text);
		// From "Sound and music", each tap steps to sound only (music off), then off (both off,
		// listener paused), then back to both.
		string[] labels = { "Sound only", "Sound off", "Sound and music" };
		bool[] audio = { true, false, true }, music = { false, false, true };
		for (int i = 0; i < 3; i++)
		{
			Host.Run("tap Audio");
			Assert.Equal(audio[i], profile.AudioEnabled());
			Assert.Equal(music[i], profile.MusicEnabled());
			Assert.Equal(!audio[i], AudioListener.pause);
			Assert.Equal(labels[i], g.menuPlankData.audioText.text);
		}

		// "Sound off" is saved as the planks go and holds from the next start
		Host.Run("tap Audio");
		Host.Run("tap Audio");
		// Going back hides the planks and is expected to save the audio choice.
		Host.Run("back");
		Host.Run("wait 1");
		Assert.False(g.menuPlanksRoot.gameObject.activeInHierarchy);
		// Booting with the engine's data path loads the saved profile, which should start paused
		// with zero volume.
		Host.Boot(Engine.dataPath);
		Host.Run("wait 0.1");
		Assert.True(AudioListener.pause);
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void TheSettingsButtonsLeadToTheirPagesAndBack()
	{
		GlobalObj g = Settings();
		// the main menu's Settings button, under the planks, takes no touch
		Host.Run("tap " + At("MainMenu/Settings"));
		Host.Run("wait 1");
		Assert.Equal(MenuPlankData.MenuPlankMode.PLANK_SETTINGS, g.menuPlankData.menuPlankMode);
		List<string> log = new List<string>();
		// Log lines are collected only while the platform buttons are tapped; the finally block
		// unhooks the handler so later tests add nothing.
		Engine.onLog += log.Add;
		try
		{
			Host.Run("tap Achievements");
			Host.Run("tap Leaderboards");
			Assert.Equal(new[] { "Leaderboard: the platform achievement UI would open", "Leaderboard: the platform leaderboard UI would open" },
				log.FindAll(l => l.StartsWith("Leaderboard")));
		}
		finally
		{
			Engine.onLog -= log.Add;
		}

		// One tap moves a fresh profile from right to left handed.
		Host.Run("tap Hand");
		Assert.False(SaveData.instance.CurrentProfile().IsRightHanded());
		Assert.Equal("Left handed", g.menuPlankData.handText.text);

		Host.Run("tap Profile");
		Host.Run("wait 1");
		Assert.Equal(MenuPlankData.MenuPlankMode.PLANK_PROFILE, g.menuPlankData.menuPlankMode);
		// A fresh profile shows level 1 with no coins or stars.
		Assert.Equal("Level 1\nCoins 0\nStars 0", GameObject.Find("ProfilePlanks/Profile").GetComponent<TextMesh>().text);
		Host.Run("tap Stats");
		Host.Run("wait 1");
		Assert.True(MainMenu.instance.stats.activeSelf);
		Assert.Equal("Assaults 0\nVictories 0\nVikings killed 0", MainMenu.instance.stats.GetComponent<TextMesh>().text);
		// The stats page hides the planks; each back then steps one page, to profile and then to
		// settings.
		Assert.False(g.menuPlanksRoot.gameObject.activeInHierarchy);
		Host.Run("back");
		Host.Run("wait 1");
		Assert.False(MainMenu.instance.stats.activeSelf);
		Assert.True(GameObject.Find("ProfilePlanks") != null);
		Host.Run("back");
		Host.Run("wait 1");
		Assert.Equal(MenuPlankData.MenuPlankMode.PLANK_SETTINGS, g.menuPlankData.menuPlankMode);

		// Each info page opens on a tap and closes on back, leaving the drop-down shown.
		foreach (string page in new[] { "Credits", "Disclaimer" })
		{
			Host.Run("tap " + page);
			Host.Run("wait 1");
			Assert.True(GameObject.Find(page + "Page") != null);
			Host.Run("back");
			Host.Run("wait 1");
			Assert.Null(GameObject.Find(page + "Page"));
			Assert.Equal(DropDownMenuState.SHOWN, g.dropDownMenuState);
		}
	}

	[Fact]
	public void RestoreShowsTheConnectingDialogThenTheResultUntilAccepted()
	{
		GlobalObj g = Settings();
		Host.Run("tap Restore");
		// The text is read before the wait, while the connecting dialog shows no Accept button.
		TextMesh text = g.dialog.transform.Find("Dialog").GetComponent<TextMesh>();
		Assert.Equal("Connecting...", text.text);
		Assert.False(g.dialog.transform.Find("Accept").gameObject.activeSelf);
		Host.Run("wait 1");
		Assert.Equal(IAP.RestoreState.RESTORE_OK, IAP.restoreState);
		// The dialog is looked up again because the result text is read from the dialog shown
		// after the wait.
		Assert.Equal("Your purchases have been restored.", g.dialog.transform.Find("Dialog").GetComponent<TextMesh>().text);
		Host.Run("tap Accept");
		Host.Run("wait 1");
		Assert.Null(g.dialog);
		Assert.Equal(DropDownMenuState.SHOWN, g.dropDownMenuState);
	}
}

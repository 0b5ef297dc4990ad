/*
 * Ends levels in each mode and checks the planks shown, the coins and stars written to the saved
 * profile, the "game_end" values logged in KontagentBinding.customEvents, and the scenes that
 * Next, Restart and Menu load. End builds on HudTests.Assault: it gives the level its coins, with
 * 10 points per coin, and ends the level either through OnLevelEnd(true) or by zeroing the door,
 * then waits two seconds for the planks. Event reads back the latest logged event of a name, so
 * repeated endings are each checked against their own event.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LevelEndTests
{
	// The level ends as the scene ends it, with the coins and points its kills gave; a loss is
	// the door falling.
	static GlobalObj End(bool win, int coins, string scene = "level", params string[] args)
	{
		GlobalObj g = HudTests.Assault(scene, args);
		g.levelCoins = coins;
		g.levelPoints = 10 * coins;
		if (win)
			g.OnLevelEnd(true);
		else
			Fortress.instance.doorHP = 0f;
		Host.Run("wait 2");
		return g;
	}

	static Dictionary<string, string> Event(string name)
	{
		// When no event has that name, FindLast returns null and reading .values throws, failing
		// the caller.
		return KontagentBinding.customEvents.FindLast(e => e.name == name).values;
	}

	[Fact]
	public void AWonLevelAddsItsCoinsRecordsItsStarsAndSavesThenNextLoadsTheNextLevel()
	{
		// From a zero-coin profile, 120 level coins show as the reward "120", go into the event's
		// v and become the saved coin total. Level index 0 is logged as "stage_1_level_1".
		GlobalObj g = End(true, 120);
		Assert.True(HudTests.Shown(MenuPlankData.MenuPlankMode.PLANK_WINNER));
		Assert.Equal("120", GameObject.Find("Winner/Reward").GetComponent<TextMesh>().text);
		Assert.Equal("game_over_screen_success", Event("game_end")["st1"]);
		Assert.Equal("stage_1_level_1", Event("game_end")["st2"]);
		Assert.Equal("120", Event("game_end")["v"]);
		// full door: the three goals of the star data, shown one by one
		Host.Run("wait 1");
		Assert.All(g.levelStars, star => Assert.True(star.activeSelf));
		Assert.Equal(3, g.starCount.starCount);
		// Next blinks 2 s after the planks are down
		Assert.False(g.pausedButtonData.buttonData[1].blinking);
		Host.Run("wait 1");
		Assert.True(g.pausedButtonData.buttonData[1].blinking);

		// Load rereads the saved data, which proves the level end saved the coins, three stars,
		// the won state and the unlock of level 1.
		SaveData.instance.Load();
		Profile saved = SaveData.instance.CurrentProfile();
		Assert.Equal(120, saved.GetCoins());
		Assert.Equal(3, saved.stageData[0].levelData[0].GetStarCount());
		Assert.Equal(Profile.PlayState.LEVEL_WON, saved.stageData[0].levelData[0].state);
		Assert.Equal(ConstData.LockState.UNLOCKED, saved.GetLevelLockState(0, 1));

		SceneDefs level0 = SceneDefs.instance;
		Host.Run("tap Next");
		Host.Run("wait 1");
		// A new SceneDefs instance means Next loaded a fresh scene, now on level index 1.
		Assert.NotSame(level0, SceneDefs.instance);
		Assert.Equal(1, g.currentLevelIndex);
		Assert.False(g.onLevelEndScreen);
	}

	[Theory]
	[InlineData(0.2f, 2)]
	public void AStarIsWonForEachGoalTheDoorsHitPointsMeet(float door, int stars)
	{
		GlobalObj g = HudTests.Assault("level", "0");
		// A door at 20% of the fortress HP meets two goals. Mathf.Max keeps it at 1 or more,
		// because a door at 0 would end the level as a loss.
		Fortress.instance.doorHP = Mathf.Max(1f, door * Profile.GetFortressHP());
		Assert.Equal(stars, g.ComputeStarCount());
	}

	[Fact]
	public void ALostLevelShowsTheLoserPlanksWithTheShopShortcutAndTheThirdDefeatTheReminder()
	{
		GlobalObj g = End(false, 30);
		// The loop has no exit condition; it leaves only through the break on the third defeat.
		// Every defeat adds 30 coins, so coins read 30, 60, 90, and only the third defeat brings
		// up a ShopReminder.
		for (int defeat = 1; ; defeat++)
		{
			Assert.True(HudTests.Shown(MenuPlankData.MenuPlankMode.PLANK_LOSER_REWARD));
			Assert.Equal(30 * defeat, SaveData.instance.CurrentProfile().GetCoins());
			Assert.True(g.shopShortcut.gameObject.activeInHierarchy);
			Assert.Equal("game_over_screen_failure", Event("game_end")["st1"]);
			Assert.Equal("Defeat_01", g.musicAudioSource.clip.name);
			Assert.Equal(defeat == 3, g.hudTut is ShopReminder);
			if (defeat == 3)
			{
				// the reminder leaves the first-time shop tutorial to come
				Host.Run("wait 1");
				Assert.False(SaveData.instance.CurrentProfile().GetTutorial(Profile.Tutorial.SHOP));
				break;
			}
			// restart loads the level again
			SceneDefs lost = SceneDefs.instance;
			Host.Run("tap Restart");
			Host.Run("wait 1");
			Assert.NotSame(lost, SceneDefs.instance);
			// On the restarted level, the lobby is ended again and levelCoins is set to 30 again
			// before the door falls.
			g.DestroyLobby();
			g.levelCoins = 30;
			Fortress.instance.doorHP = 0f;
			Host.Run("wait 2");
		}
	}

	// A won level that offers the rating opens the rate dialog once the planks are down; Yes keeps
	// the answer and opens the store page, and the dialog is not offered again.
	[Fact]
	public void AWonLevelThatOffersTheRatingOpensTheRateDialogUntilRated()
	{
		List<string> log = new List<string>();
		// The engine log is captured so the Application.OpenURL line can be found. The handler is
		// removed in finally so later tests don't feed this list.
		Engine.onLog += log.Add;
		try
		{
			Host.Boot(null);
			// Unlock All lets level 4 start; its assault data offers the rating.
			Host.Run("menu Unlock All");
			Assert.True(ConstData.instance.GetAssaultData(0, 4).offerRate);
			// The first run shows the dialog, and OkButton stores RATED = 1 and logs an OpenURL.
			// The second run ends the same way but finds no dialog, so the loop breaks.
			for (int run = 0; run < 2; run++)
			{
				Host.Start("level", "4");
				Host.Run("wait 1");
				GlobalObj.instance.DestroyLobby();
				GlobalObj.instance.OnLevelEnd(true);
				Host.Run("wait 3");
				Assert.Equal(run == 0, Object.FindObjectOfType(typeof(RateDialog)) != null);
				if (run == 1)
					break;
				Host.Run("tap OkButton");
				Host.Run("wait 1");
				Assert.Null(Object.FindObjectOfType(typeof(RateDialog)));
				Assert.Equal(1, SaveData.instance.CurrentProfile().GetProperty((int)Profile.Property.RATED));
				Assert.Contains(log, l => l.StartsWith("Application.OpenURL: "));
			}
		}
		finally
		{
			Engine.onLog -= log.Add;
		}
	}

	[Fact]
	public void AChallengeRewardsItsFirstWinOnlyAndItsMenuGoesToTheChallengeSelect()
	{
		// Challenge "1" is logged as "challenge_2". Its first win leaves the profile at 300 coins
		// even though levelCoins was 50, and a second win leaves it at 300.
		GlobalObj g = End(true, 50, "challenge", "1");
		Assert.True(HudTests.Shown(MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_DONE_COINS));
		Assert.Equal(300, SaveData.instance.CurrentProfile().GetCoins());
		Assert.Equal("challenge_2", Event("game_end")["st2"]);

		g.OnLevelEnd(true);
		Host.Run("wait 2");
		Assert.True(HudTests.Shown(MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_SUCCESS));
		Assert.Equal(300, SaveData.instance.CurrentProfile().GetCoins());

		g.OnLevelEnd(false);
		Host.Run("wait 2");
		Assert.True(HudTests.Shown(MenuPlankData.MenuPlankMode.PLANK_CHALLENGE_FAIL));
		Host.Run("tap Menu");
		Host.Run("wait 1");
		Assert.Equal("ChallengeSelect", Application.loadedLevelName);
	}

	[Fact]
	public void AnEndlessDayWonWaitsInSkipModeThenTheLastDayEndsTheRunWithItsScore()
	{
		// A won day switches the button to PAUSE_SKIP and moves to day 1. Tapping it loads the
		// next day's scene and disables the button.
		GlobalObj g = End(true, 40, "endless");
		Assert.Equal(PauseButtonMode.PAUSE_SKIP, g.pauseButtonMode);
		Assert.Equal(1, g.endlessAssaultDay);
		Assert.Equal(40, SaveData.instance.CurrentProfile().GetCoins());
		SceneDefs day0 = SceneDefs.instance;
		Host.Run("tap Pause_Icon");
		Host.Run("wait 1");
		Assert.NotSame(day0, SceneDefs.instance);
		Assert.Equal(PauseButtonMode.PAUSE_DISABLED, g.pauseButtonMode);

		Host.Run("wait 1");
		g.DestroyLobby();
		Host.Run("wait 1");
		// The 400 points (10 × 40 from End) carry into the new day. Adding 100 gives the best
		// score of 500. The loss records day 2 as the best and adds 20 coins to the earlier 40,
		// for 60. Menu then leaves endless mode.
		Assert.Equal(400, g.levelPoints.Get());
		g.levelPoints += 100;
		g.levelCoins = 20;
		Fortress.instance.doorHP = 0f;
		Host.Run("wait 2");
		Profile profile = SaveData.instance.CurrentProfile();
		Assert.True(HudTests.Shown(MenuPlankData.MenuPlankMode.PLANK_ENDLESS_ASSAULT_END));
		Assert.Equal(500, profile.GetBestEndlessAssaultScore());
		Assert.Equal(2, profile.GetProperty((int)Profile.Property.BEST_EA_DAY));
		Assert.Equal(60, profile.GetCoins());
		Assert.Equal("endless_assault_2", Event("game_end")["st2"]);
		Host.Run("tap Menu");
		Host.Run("wait 1");
		Assert.False(g.IsEndlessAssault());
		Assert.Equal("StageSelect", Application.loadedLevelName);
	}
}

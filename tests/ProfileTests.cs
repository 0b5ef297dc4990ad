/*
 * Tests Profile, the save state that SaveData holds. This covers coins and payments, points and
 * player level, upgrade and projectile purchases, booster use and slot selection, star counts,
 * stage and level locks, challenge attempts, settings, trophies, reset, and the fields added to
 * sent events. xUnit makes a new instance for each test, so each test boots on its own random
 * folder, which Dispose deletes. Booting again on the same folder returns a new Profile loaded
 * from what was saved. Scaled multiplies a table price by ConstData's coinPriceMultiplier, giving
 * the coins actually taken.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using B = Profile.Booster;
using I = Profile.Improvement;
using L = ConstData.LockState;
using S = Profile.PlayState;

[Collection("engine")]
public class ProfileTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public void Dispose()
	{
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	// boots the game's first scene on this test's data folder and returns the profile SaveData holds
	Profile Boot()
	{
		Host.Boot(dir);
		return SaveData.instance.CurrentProfile();
	}

	static int Scaled(int price) => price * ConstData.instance.coinPriceMultiplier;

	[Fact]
	public void BoosterBoughtInTheShopIsKeptThroughSaveAndLoad()
	{
		Profile bought = Boot();
		int booster = (int)B.AIRSTRIKE_BOOSTER;
		int price = Scaled(ConstData.instance.booster[booster].GetPrice());
		// Thirty coins more than the price: the first tap buys and leaves 30, and the second finds
		// too few coins and changes nothing.
		bought.AddCoins(price + 30);
		bought.OnTutorial(Profile.Tutorial.SHOP, false);

		// bought in the lobby's shop, which saves each purchase; a second tap finds too few coins
		Host.Start("level", "0");
		Host.Run("wait 2");
		Host.Run("tap ShopShortcutButton");
		Host.Run("wait 1");
		Host.Run("tap Shop_AIRSTRIKE_BOOSTER");
		Host.Run("tap Shop_AIRSTRIKE_BOOSTER");

		// The second boot reloads from the saved file, and the purchase and the 30 coins are still
		// there.
		Profile profile = Boot();
		Assert.NotSame(bought, profile);
		Assert.Equal(1, profile.GetBoosterCount(booster));
		Assert.Equal(30, profile.GetCoins());
	}

	[Fact]
	public void PayTakesCoinsOnlyWhenThereAreEnoughAndTalliesWhatItTook()
	{
		Profile p = Boot();
		p.AddCoins(100);
		// Paying more than the balance fails and takes nothing. Paying 40 and then 60 empties the
		// 100 coins, and accumulated payments record 100.
		Assert.False(p.Pay(101));
		Assert.Equal(100, p.GetCoins());
		Assert.Equal(0, p.GetAccumulatedPayments());
		Assert.True(p.Pay(40));
		Assert.True(p.Pay(60));
		Assert.Equal(0, p.GetCoins());
		Assert.Equal(100, p.GetAccumulatedPayments());
		p.ResetAccumulatedPayments();
		Assert.Equal(0, p.GetAccumulatedPayments());
	}

	/// <summary>
	/// 499 + 1 gives 500 and level 2. int.MaxValue − 5 + 6 would overflow, so the sum stops at
	/// int.MaxValue, which is level 20.
	/// </summary>
	[Theory]
	[InlineData(499, 1, 500, 2)]
	[InlineData(int.MaxValue - 5, 6, int.MaxValue, 20)]
	public void PointsStopAtIntMaxAndSetThePlayerLevel(int start, int added, int points, int level)
	{
		Profile p = Boot();
		p.SetPoints(start);
		p.AddPoints(added);
		Assert.Equal(points, p.GetPoints());
		Assert.Equal(level, p.GetPlayerLevel());
	}

	[Theory]
	[InlineData(false, (int)I.ARCHER_COUNT, (int)I.GUNNER_SPEED)]
	[InlineData(true, (int)Profile.Projectile.CRUSHER, (int)Profile.Projectile.ANVIL)]
	public void UpgradesAreBoughtUpwardWithinTheirTableAtTheScaledPrice(bool projectile, int index, int other)
	{
		Profile p = Boot();
		// The same checks run on either the improvement table or the projectile table through
		// delegates. setMax and setMaxAll bind to the one-argument and no-argument overloads.
		Profile.ImprovementData[] table = projectile ? ConstData.instance.projectile : ConstData.instance.improvement;
		Func<int, int, bool> valid = projectile ? p.ValidProjectile : p.ValidImprovement;
		Func<int, int, bool> shop = projectile ? p.ShopProjectile : p.ShopImprovement;
		Func<int, int> level = projectile ? p.GetProjectileLevel : p.GetLevel;
		Action<int> setMax = projectile ? p.SetMaxProjectileLevel : p.SetMaxLevel;
		Action setMaxAll = projectile ? p.SetMaxProjectileLevel : p.SetMaxLevel;
		int last = table[index].data.Length - 1;

		// Purchases are rejected for index −1, an index past the table, a level past the last one,
		// and level 0.
		Assert.False(valid(-1, 1));
		Assert.False(valid(table.Length, 1));
		Assert.False(valid(index, last + 1));
		Assert.False(valid(index, 0));
		int price = Scaled(table[index].data[1].GetPrice());
		// One coin short, the purchase fails and the level stays 0. With the exact price it
		// reaches level 1, empties the coins and counts the price as paid.
		p.AddCoins(price - 1);
		Assert.False(shop(index, 1));
		Assert.Equal(0, level(index));
		p.AddCoins(1);
		Assert.True(shop(index, 1));
		Assert.Equal(1, level(index));
		Assert.Equal(0, p.GetCoins());
		Assert.Equal(price, p.GetAccumulatedPayments());
		// a jump of several levels costs the target level's price only
		p.AddCoins(Scaled(table[index].data[last].GetPrice()));
		Assert.True(shop(index, last));
		Assert.Equal(last, level(index));
		Assert.Equal(0, p.GetCoins());
		// Once the item is at its last level, a lower level is no longer valid, so upgrades only
		// go upward.
		Assert.False(valid(index, last - 1));

		// Maxing one entry leaves the others alone, so entry 0 stays at 0 until setMaxAll.
		setMax(other);
		Assert.Equal(table[other].data.Length - 1, level(other));
		Assert.Equal(0, level(0));
		setMaxAll();
		for (int i = 0; i < table.Length; i++)
			Assert.Equal(table[i].data.Length - 1, level(i));
	}

	[Theory]
	[InlineData(2, 200f, 0f, 3, 32f, 1f)]
	[InlineData(4, 200f, 2f, 5, 32f, 0.7f)]
	public void FortressAndArrowLevelsPastTheirOffsetsTurnToRepairAndSlowdown(int fortress, float hp, float repair, int arrow, float range, float slowdown)
	{
		Profile p = Boot();
		p.SetLevel((int)I.FORTRESS_HP, fortress);
		p.SetLevel((int)I.ARROW_RANGE, arrow);
		Assert.Equal(hp, Profile.GetFortressHP());
		Assert.Equal(repair, Profile.RepairRate());
		Assert.Equal(repair > 0f, Profile.AutorepairEnabled());
		Assert.Equal(range, Profile.ArrowRange());
		Assert.Equal(slowdown, Profile.GetArrowSlowdown());
	}

	[Fact]
	public void GetDataStepsOncePastTheTableAndGunnerFactorIsAClampedRatio()
	{
		Profile p = Boot();
		p.SetLevel((int)I.ARCHER_COUNT, 3);
		// ARCHER_COUNT reads 4 at level 3 and 5 at level 4, and still 5 at level 9: one step past
		// the table, then it holds.
		Assert.Equal(4f, Profile.GetData(I.ARCHER_COUNT));
		p.SetLevel((int)I.ARCHER_COUNT, 4);
		Assert.Equal(5f, Profile.GetData(I.ARCHER_COUNT));
		p.SetLevel((int)I.ARCHER_COUNT, 9);
		Assert.Equal(5f, Profile.GetData(I.ARCHER_COUNT));

		p.SetLevel((int)I.GUNNER_COUNT, 3);
		p.SetLevel((int)I.GUNNER_SPEED, 1);
		// With 3 gunners, speed level 1 gives a factor of 0.5, and speed level 9 is capped at 1.
		Assert.Equal(0.5f, Profile.GetGunnerReloadSpeedFactor());
		p.SetLevel((int)I.GUNNER_SPEED, 9);
		Assert.Equal(1f, Profile.GetGunnerReloadSpeedFactor());
	}

	[Fact]
	public void BoostersAreUsedOnlyWhileOwnedAndEachUseIsCounted()
	{
		Profile p = Boot();
		int used = (int)Profile.Property.BOOSTERS_USED;
		int flak = (int)B.FLAK_ARROW_BOOSTER;
		// A booster that isn't owned can't be used, and the failed try isn't counted. Two flak and
		// one runner give a total of 3 across 2 types. Two uses succeed and a third fails;
		// BOOSTERS_USED counts the 2 uses, and the type count falls to 1.
		Assert.False(p.UseBooster(flak));
		Assert.Equal(0, p.GetProperty(used));
		p.AddBooster(flak);
		p.AddBooster(flak);
		p.AddBooster((int)B.SUPER_RUNNER_BOOSTER);
		Assert.Equal(3, p.ComputeTotalBoosterCount());
		Assert.Equal(2, p.GetBoosterTypeCount());
		Assert.True(p.UseBooster(flak));
		Assert.True(p.UseBooster(flak));
		Assert.False(p.UseBooster(flak));
		Assert.Equal(0, p.GetBoosterCount(flak));
		Assert.Equal(2, p.GetProperty(used));
		Assert.Equal(1, p.GetBoosterTypeCount());
	}

	[Fact]
	public void SelectBoostersFillsTheUpgradedSlotsWithTheDearestValidBoosters()
	{
		Profile p = Boot();
		foreach (B b in new[] { B.DOUBLE_ARROW_BOOSTER, B.AIRSTRIKE_BOOSTER, B.FORTRESS_REPAIR_BOOSTER })
			p.AddBooster((int)b);
		// With one slot, the pick is FORTRESS_REPAIR. When that booster is passed as excluded,
		// AIRSTRIKE is picked instead. Slots that aren't available hold COUNT.
		p.SelectBoosters();
		Assert.Equal(new[] { B.FORTRESS_REPAIR_BOOSTER, B.COUNT, B.COUNT }, p.selectedBooster);
		p.SelectBoosters(new[] { B.FORTRESS_REPAIR_BOOSTER });
		Assert.Equal(new[] { B.AIRSTRIKE_BOOSTER, B.COUNT, B.COUNT }, p.selectedBooster);
		p.SetLevel((int)I.BOOSTER_SLOT_COUNT, 2);
		p.SelectBoosters();
		Assert.Equal(new[] { B.AIRSTRIKE_BOOSTER, B.FORTRESS_REPAIR_BOOSTER, B.DOUBLE_ARROW_BOOSTER }, p.selectedBooster);

		// a used-up booster, a slot no longer paid for and a booster picked twice are dropped, then refilled
		p.UseBooster((int)B.FORTRESS_REPAIR_BOOSTER);
		p.SetLevel((int)I.BOOSTER_SLOT_COUNT, 1);
		p.selectedBooster[0] = B.DOUBLE_ARROW_BOOSTER;
		p.SelectBoosters();
		Assert.Equal(new[] { B.AIRSTRIKE_BOOSTER, B.DOUBLE_ARROW_BOOSTER, B.COUNT }, p.selectedBooster);

		// AIRSTRIKE, held by slot 0, is refused for slot 1 but accepted for slot 0 itself. COUNT
		// is accepted as well.
		Assert.False(p.CheckValidBoosterSlot(1, B.AIRSTRIKE_BOOSTER));
		Assert.True(p.CheckValidBoosterSlot(0, B.AIRSTRIKE_BOOSTER));
		Assert.True(p.CheckValidBoosterSlot(0, B.COUNT));
	}

	[Fact]
	public void StarsCountWonChallengesAndTheRevealedLevelsOfOpenStages()
	{
		Profile p = Boot();
		Profile.StageData s = p.stageData[0];
		s.currentLevel = 1;
		s.levelData[0].stars = new[] { true, true, true };
		s.levelData[1].stars[1] = true;
		s.levelData[2].stars[0] = true;
		p.challenge[0] = p.challenge[4] = S.LEVEL_WON;
		p.challenge[1] = S.LEVEL_PLAYED;
		// With currentLevel 1, levels 0 and 1 count (3 + 1 stars) and level 2's star doesn't. The
		// won challenges 0 and 4 add 2, for a total of 6. The played challenge 1 adds nothing.
		Assert.Equal(4, p.ComputeStageStarCount(0));
		Assert.Equal(6, p.ComputeStarCount());
		Assert.Equal(0, p.ComputeStageStarCount(1));

		// a hidden level neither counts nor takes a place among the revealed ones
		s.levelData[0].state = S.COMING_SOON_LOCKED;
		// Hiding level 0 drops its 3 stars and brings level 2 into the counted places, so 1 + 1 =
		// 2. Once the stage is buy-locked, only the 2 challenge stars are left.
		Assert.Equal(2, p.ComputeStageStarCount(0));
		Assert.Equal(4, p.ComputeStarCount());
		s.state = S.BUY_LOCKED;
		Assert.Equal(0, p.ComputeStageStarCount(0));
		Assert.Equal(2, p.ComputeStarCount());
	}

	[Fact]
	public void StageOpensOnlyWhenItsConfigItsStateAndTheStarTotalAllow()
	{
		// the one configured stage is open with minStars 0: the other branches need other values
		Profile p = Boot();
		ConstData.StageStaticData config = ConstData.instance.stageData[0];
		p.challenge[2] = S.LEVEL_WON;
		config.minStars = 1;
		Assert.Equal(L.UNLOCKED, p.GetStageLockState(0));
		config.minStars = 2;
		Assert.Equal(L.WON_STARS_LOCKED, p.GetStageLockState(0));
		config.minStars = -1;
		Assert.Equal(L.COMING_SOON_LOCKED, p.GetStageLockState(0));
		config.minStars = 0;
		p.stageData[0].state = S.BUY_LOCKED;
		Assert.Equal(L.BUY_LOCKED, p.GetStageLockState(0));
		p.stageData[0].state = S.COMING_SOON_LOCKED;
		Assert.Equal(L.COMING_SOON_LOCKED, p.GetStageLockState(0));
		p.stageData[0].state = S.LEVEL_PLAYED;
		config.lockState = L.BUY_LOCKED;
		Assert.Equal(L.BUY_LOCKED, p.GetStageLockState(0));
		// Stage indices outside the table read COMING_SOON_LOCKED.
		Assert.Equal(L.COMING_SOON_LOCKED, p.GetStageLockState(-1));
		Assert.Equal(L.COMING_SOON_LOCKED, p.GetStageLockState(1));
	}

	[Fact]
	public void LevelsOpenUpToTheCurrentOneWhichAdvancesOnceAWin()
	{
		Profile p = Boot();
		Profile.StageData s = p.stageData[0];
		Assert.Equal(L.UNLOCKED, p.GetLevelLockState(0, 0));
		Assert.Equal(L.WON_STARS_LOCKED, p.GetLevelLockState(0, 1));
		// A level counts as newly won only once. OnNextLevel moves currentLevel on, which opens
		// level 1 and keeps level 2 locked; after that, a level's own BUY or COMING_SOON state
		// wins.
		Assert.True(p.OnLevelWon(0, 0, 0));
		Assert.False(p.OnLevelWon(0, 0, 0));
		Assert.Equal(S.LEVEL_WON, s.levelData[0].state);
		Assert.True(s.OnNextLevel());
		Assert.Equal(L.UNLOCKED, p.GetLevelLockState(0, 0));
		Assert.Equal(L.UNLOCKED, p.GetLevelLockState(0, 1));
		Assert.Equal(L.WON_STARS_LOCKED, p.GetLevelLockState(0, 2));
		s.levelData[1].state = S.BUY_LOCKED;
		Assert.Equal(L.BUY_LOCKED, p.GetLevelLockState(0, 1));
		s.levelData[1].state = S.COMING_SOON_LOCKED;
		Assert.Equal(L.COMING_SOON_LOCKED, p.GetLevelLockState(0, 1));
		Assert.Equal(L.COMING_SOON_LOCKED, p.GetLevelLockState(0, s.levelData.Length));
		Assert.Equal(L.COMING_SOON_LOCKED, p.GetLevelLockState(1, 0));
	}

	[Fact]
	public void StageProgressCompletionScoreAndAssaultIndicesFollowCurrentLevel()
	{
		Profile p = Boot();
		Profile.StageData s = p.stageData[0];
		int n = s.levelData.Length;
		Assert.Equal(-1, p.GetLastWonAssaultIndex());
		s.levelData[0].bestScore = 10;
		s.levelData[1].bestScore = 20;
		s.levelData[2].bestScore = 40;
		s.levelData[0].state = s.levelData[1].state = S.LEVEL_WON;
		s.currentLevel = 2;
		// The score sums the best scores of the levels below currentLevel, 10 + 20 = 30, and the
		// completion factor is 2/n. The last won index is 1 and the last assault index is 2.
		Assert.Equal(30, s.ComputeScore());
		Assert.Equal(2f / n, s.GetStageCompletionFactor());
		Assert.Equal(1, p.GetLastWonAssaultIndex());
		Assert.Equal(2, p.GetLastAssaultIndex());

		s.currentLevel = n - 1;
		// On the last level, the stage is complete only once that level is won.
		Assert.False(s.StageComplete());
		s.levelData[n - 1].state = S.LEVEL_WON;
		Assert.True(s.StageComplete());
		Assert.Equal(1f, s.GetStageCompletionFactor());
		Assert.Equal(n - 1, p.GetLastWonAssaultIndex());
		s.levelData[n - 1].state = S.LEVEL_PLAYED;
		// OnNextLevel steps past the last level once, to n, and then returns false. All three
		// scores now count (70), and the last won index falls back to 1 since the last level is
		// only played.
		Assert.True(s.OnNextLevel());
		Assert.False(s.OnNextLevel());
		Assert.Equal(n, (int)s.currentLevel);
		Assert.Equal(70, s.ComputeScore());
		Assert.Equal(0.975f, s.GetStageCompletionFactor());
		Assert.Equal(1, p.GetLastWonAssaultIndex());

		// A buy-locked stage reports 0 as the last assault and −1 as the last won.
		s.state = S.BUY_LOCKED;
		Assert.Equal(0, p.GetLastAssaultIndex());
		Assert.Equal(-1, p.GetLastWonAssaultIndex());
	}

	[Fact]
	public void ChallengeAttemptsFollowTheSavedChallengesWhateverTheConfigHolds()
	{
		Profile p = Boot();
		// Both arrays start at the configured challenge count. Attempts at −1 or at the length are
		// ignored, so only index 1 counts, twice.
		Assert.Equal(ConstData.instance.challengeData.Length, p.challenge.Length);
		p.AddChallengeAttempt(1);
		p.AddChallengeAttempt(1);
		p.AddChallengeAttempt(-1);
		p.AddChallengeAttempt(p.challenge.Length);
		Assert.Equal(new[] { 0, 2, 0, 0, 0 }, p.challengeAttempt);

		// saved by a version with six challenges and no attempts yet
		p.challenge = new S[6];
		// After a reload, the six saved challenges are kept and the null attempts are rebuilt to
		// fit them, so index 5 counts. A reset zeros all six attempts and unlocks every challenge.
		p.challengeAttempt = null;
		SaveData.instance.Save();
		p = Boot();
		Assert.Equal(6, p.challenge.Length);
		p.AddChallengeAttempt(5);
		p.AddChallengeAttempt(5);
		Assert.Equal(2, p.challengeAttempt[5]);
		p.ResetProfile();
		Assert.Equal(new int[6], p.challengeAttempt);
		Assert.All(p.challenge, c => Assert.Equal(S.LEVEL_UNLOCKED, c));
	}

	[Fact]
	public void TutorialFlagsAndAudioAndHandSettingsKeepTheirMeaning()
	{
		Profile p = Boot();
		Assert.False(p.GetTutorial(Profile.Tutorial.SHOP));
		p.OnTutorial(Profile.Tutorial.SHOP, true);
		Assert.True(p.GetTutorial(Profile.Tutorial.SHOP));
		Assert.False(p.GetTutorial(Profile.Tutorial.NEW_PROJECTILE));
		// A stored 2 also reads as true.
		p.tutorial[(int)Profile.Tutorial.NEW_PROJECTILE] = 2;
		Assert.True(p.GetTutorial(Profile.Tutorial.NEW_PROJECTILE));

		// Music reads as enabled only while audio is. Turning music on leaves audio off, and
		// turning audio back on brings back the music flag set earlier.
		p.SetMusicEnabled(false);
		Assert.True(p.AudioEnabled());
		Assert.False(p.MusicEnabled());
		p.SetAudioEnabled(false);
		Assert.False(p.AudioEnabled());
		Assert.False(p.MusicEnabled());
		p.SetMusicEnabled(true);
		Assert.False(p.AudioEnabled());
		p.SetAudioEnabled(true);
		Assert.True(p.MusicEnabled());

		p.SetRightHanded(false);
		Assert.False(p.IsRightHanded());
		// A stored 2 for HAND also reads as right-handed.
		p.settings[(int)Profile.Settings.HAND] = 2;
		Assert.True(p.IsRightHanded());
	}

	[Fact]
	public void TrophiesCountOncePerKindAndResetClearsThem()
	{
		Profile p = Boot();
		Assert.False(p.HasAnyTrophy());
		p.GetTrophy(Profile.Trophy.CLOWN_HELMET_TROPHY);
		Assert.True(p.HasAnyTrophy());
		// Getting the same trophy again doesn't add to the count; AddTrohphy adds a second kind,
		// for 2 in all.
		p.GetTrophy(Profile.Trophy.CLOWN_HELMET_TROPHY);
		p.AddTrohphy(Profile.Trophy.RAM_TROPHY);
		Assert.True(p.HasTrophy(Profile.Trophy.RAM_TROPHY));
		Assert.False(p.HasTrophy(Profile.Trophy.CAMOUFLAGE_TROPHY));
		Assert.Equal(2, p.OwnedTrophyCount());
		p.ResetTrophies();
		Assert.False(p.HasAnyTrophy());
	}

	[Fact]
	public void ResetProfileLeavesWhatANeverSavedProfileHas()
	{
		Profile p = Boot();
		p.AddCoins(5);
		p.AddPoints(600);
		p.SetLevel((int)I.FORTRESS_HP, 3);
		p.SetProjectileLevel((int)Profile.Projectile.PIG, 2);
		p.AddStat((int)Profile.Stat.KILLED_TOTAL, 4);
		p.OnTutorial(Profile.Tutorial.ARROW, false);
		p.GetTrophy(Profile.Trophy.GOLD_TROPHY);
		p.AddBooster((int)B.AIRSTRIKE_BOOSTER);
		p.SelectBoosters();
		p.challenge[2] = S.LEVEL_WON;
		p.AddChallengeAttempt(2);
		p.stageData[0].currentLevel = 3;
		p.stageData[0].bestScore = 9;
		p.stageData[0].levelData[0].stars[2] = true;
		p.stageData[0].levelData[0].state = S.LEVEL_WON;
		p.stageData[0].levelData[0].bestScore = 9;
		p.stageData[0].levelData[0].attempts = 2;
		p.SetAudioEnabled(false);
		p.SetRightHanded(false);
		// Every part of the profile is changed before the reset.
		p.valid = 1;

		p.ResetProfile();
		Assert.True(p.MusicEnabled());
		Assert.True(p.IsRightHanded());
		Assert.Equal(new[] { B.COUNT, B.COUNT, B.COUNT }, p.selectedBooster);
		SaveData.instance.Save();
		// Once saved, profile 0's string must equal profile 1's, which this test never changes.
		Assert.Equal(CustomPlayerPrefs.GetString(Profile.key + 1), CustomPlayerPrefs.GetString(Profile.key + 0));
	}

	[Fact]
	public void KontagentEventsCarryTheWonRevealedAssaultsAndTheStarRanking()
	{
		Profile p = Boot();
		// Reset clears earlier events so Assert.Single sees only this one.
		KontagentBinding.Reset();
		Profile.StageData s = p.stageData[0];
		s.currentLevel = 1;
		s.levelData[0].state = s.levelData[3].state = S.LEVEL_WON;
		s.levelData[0].stars[0] = true;
		p.challenge[0] = S.LEVEL_WON;
		p.SendKontagentEvent("game_start", new Dictionary<string, string> { { "st1", "lobby" } });
		var sent = Assert.Single(KontagentBinding.customEvents);
		Assert.Equal("game_start", sent.name);
		Assert.Equal("lobby", sent.values["st1"]);
		// l is "1" because only level 0 is both won and revealed; level 3's win lies past
		// currentLevel. The star ranking "2" is level 0's star plus challenge 0's.
		Assert.Equal("1", sent.values["l"]);
		Assert.Equal("{\"star_ranking\": \"2\"}", sent.values["data"]);
	}
}

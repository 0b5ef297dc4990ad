using OnePF;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[Collection("engine")]
public class AdsTests
{
	// The lobby of the assault where the ad chance falls.
	static UnityAdsMgr LobbyWithAd()
	{
		Host.Boot(null);
		Host.Start("level", "0");
		UnityAdsMgr ads = UnityAdsMgr.instance;
		ads.minAdAssaultCount = ads.maxAdAssaultCount = 0f;
		Host.Run("wait 2");
		return ads;
	}

	[Fact]
	public void OptInYesPlaysTheAdAndTheBonusTutorialShowsTheBonus()
	{
		UnityAdsMgr ads = LobbyWithAd();
		Assert.IsType<OptInTutorial>(GlobalObj.instance.hudTut);
		Host.Run("back");
		Assert.NotNull(Lobby.instance);

		Host.Run("tap OkButton");
		Host.Run("wait 1");
		Assert.True(Advertisement.isShowing);
		Host.Run("wait 5");
		Assert.True(ads.IsCurrentBonus());
		BoosterTutorial tut = Assert.IsType<BoosterTutorial>(GlobalObj.instance.hudTut);
		Assert.Equal(ads.GetDescription(), tut.text.GetComponent<TextMesh>().text.Replace('\n', ' '));
		Assert.NotNull(GameObject.Find("Bonus_" + ads.GetCurrentBonus() + "(Clone)"));

		// the filter fades out also while the game's time stands still
		GlobalObj.instance.timeSpeed = 0f;
		Host.Run("tap OkButton");
		Host.Run("wait 0.2");
		Assert.True(tut.filter.renderer.material.color.a < tut.filterInitAlpha);
		Host.Run("wait 1");
		Assert.Null(GlobalObj.instance.hudTut);
		Host.Run("back");
		Assert.True(Lobby.instance.lobbyEnd);
	}

	[Theory]
	[InlineData("skip")]
	[InlineData("fail")]
	public void SkippedOrFailedAdGivesNoBonus(string outcome)
	{
		UnityAdsMgr ads = LobbyWithAd();
		Host.Run("ad " + outcome);
		Host.Run("tap OkButton");
		Host.Run("wait 5");
		Assert.False(ads.IsCurrentBonus());
		Assert.Null(GlobalObj.instance.hudTut);
	}

	// An assault counts toward the minimum first; past it the chance ramps from adChance.x to .y
	// and a hit restarts the count. "No" makes ads rarer by the skip factor, a watched ad undoes
	// it down to the inspector values.
	[Fact]
	public void AssaultCountsChanceAndFactors()
	{
		UnityAdsMgr ads = LobbyWithAd();
		ads.minAdAssaultCount = 1f;
		ads.maxAdAssaultCount = 5f;
		Host.Run("tap NoButton");
		Assert.Equal(new Vector2(1.5f, 7.5f), new Vector2(ads.minAdAssaultCount, ads.maxAdAssaultCount));
		ads.OnShowVideo();
		ads.OnShowVideo();
		Assert.Equal(new Vector2(1f, 5f), new Vector2(ads.minAdAssaultCount, ads.maxAdAssaultCount));

		ads.adChance = Vector2.zero;
		Assert.False(ads.OnAssault());
		Assert.False(ads.OnAssault());
		ads.adChance = Vector2.one;
		Assert.True(ads.OnAssault());
		Assert.False(ads.OnAssault());
		Assert.True(ads.OnAssault());
	}

	// Longer boosts need a booster, double coins a multiplier below 2; revive is always valid.
	[Fact]
	public void BonusesFollowTheirWeightsAndValidity()
	{
		UnityAdsMgr ads = LobbyWithAd();
		Profile profile = SaveData.instance.CurrentProfile();
		int[] drawn = new int[3];
		profile.AddBooster((int)Profile.Booster.AIRSTRIKE_BOOSTER);
		for (int i = 0; i < 900; i++)
		{
			ads.OnAdEnd(ShowResult.Finished);
			drawn[(int)ads.GetCurrentBonus()]++;
		}
		Assert.InRange(drawn[(int)UnityAdsMgr.RewardType.LONGER_BOOST], 340, 460);
		Assert.InRange(drawn[(int)UnityAdsMgr.RewardType.DOUBLE_COINS], 240, 360);

		SaveData.instance.SetGoldMultiplier(2);
		profile.SetBoosterCount((int)Profile.Booster.AIRSTRIKE_BOOSTER, 0);
		for (int i = 0; i < 20; i++)
		{
			ads.OnAdEnd(ShowResult.Finished);
			Assert.True(ads.Revive());
		}
	}

	[Fact]
	public void GoldPurchaseFailsUnpaidAndCompletesWhenPaid()
	{
		Host.Boot(null);
		Host.Start("level", "0");
		Host.Run("wait 2");
		Profile profile = SaveData.instance.CurrentProfile();
		Host.Run("tap ShopShortcutButton");
		Host.Run("tap Shop_GOLD_MODE");
		Host.Run("tap Shop_gold_01");
		Host.Run("wait 0.5");
		Assert.Equal(0, profile.GetCoins());
		Assert.StartsWith("gold_01: Payment not made", GlobalObj.instance.shop.message);
		try
		{
			OpenIAB.SetPaidForTest(true);
			Host.Run("tap Shop_gold_01");
			Host.Run("wait 0.5");
			Assert.Equal(1200, profile.GetCoins());
			Assert.Contains("property:[1200,", CustomPlayerPrefs.GetString(Profile.key + 0));
			Assert.Contains(UpsightMgr.purchases, p => p.purchase.Sku == "gold_01" && System.Math.Round(p.price, 2) == 1.99);

			// a consumed pack whose payload is not the one kept adds nothing
			IAP.instance.RequestBuy(IAP.PurchaseID.GOLD_00);
			CustomPlayerPrefs.SetString("lastOrderId", "another order");
			Host.Run("wait 0.5");
			Assert.Equal(IAP.PurchaseState.PURCHASE_COMPLETE, IAP.instance.purchaseState);
			IAP.instance.ProcessPurchase();
			Assert.Equal(1200, profile.GetCoins());

			// the doubler is owned: the multiplier follows it into the next run
			Host.Run("tap Shop_gold_2x");
			Host.Run("wait 0.5");
			Host.Boot(null);
			Host.Run("wait 0.5");
			Assert.Equal(2, SaveData.instance.GetGoldMultiplier());
		}
		finally
		{
			OpenIAB.SetPaidForTest(false);
		}
	}
}

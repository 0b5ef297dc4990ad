using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ProfileTests
{
	[Fact]
	public void BoosterBoughtInTheShopIsKeptThroughSaveAndLoad()
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		StartGame(dir);
		Profile bought = SaveData.instance.CurrentProfile();
		int booster = (int)Profile.Booster.AIRSTRIKE_BOOSTER;
		int price = ConstData.instance.booster[booster].GetPrice() * ConstData.instance.coinPriceMultiplier;
		bought.AddCoins(price + 30);

		Assert.True(bought.ShopBooster(booster, 0));
		Assert.False(bought.ShopBooster(booster, 0));
		SaveData.instance.Save();

		StartGame(dir);
		Profile profile = SaveData.instance.CurrentProfile();
		Assert.NotSame(bought, profile);
		Assert.Equal(1, profile.GetBoosterCount(booster));
		Assert.Equal(30, profile.GetCoins());
		Directory.Delete(dir, true);
	}

	static void StartGame(string dataPath)
	{
		Engine.Reset();
		Engine.dataPath = dataPath;
		Engine.Build(() =>
		{
			new GameObject("ConstData").AddComponent(typeof(ConstData));
			new GameObject("SaveData").AddComponent(typeof(SaveData));
		});
	}
}

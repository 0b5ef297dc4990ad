/*
 * Checks the booster lobby that comes before an assault: which owned boosters fill its slots, the
 * "game_" events its Start button sends, the shop opened from it, where the slots sit for each
 * BOOSTER_SLOT_COUNT level, and the fans that swap a slot's booster. Boot gives a fresh profile
 * the slot level asked for, calls OnTutorial(..., false) on the lobby and shop tutorials, adds the
 * owned boosters and clears KontagentBinding's events. Slot finds slot i by the object name "Slot"
 * + i and returns null when that slot was not built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LobbyTests
{
	static Profile Boot(int slotLevel, params Profile.Booster[] owned)
	{
		Host.Boot(null);
		KontagentBinding.Reset();
		Profile profile = SaveData.instance.CurrentProfile();
		profile.SetLevel((int)Profile.Improvement.BOOSTER_SLOT_COUNT, slotLevel);
		profile.OnTutorial(Profile.Tutorial.BOOSTER_LOBBY, false);
		profile.OnTutorial(Profile.Tutorial.SHOP, false);
		foreach (Profile.Booster b in owned)
			profile.AddBooster((int)b);
		return profile;
	}

	static LobbyBoosterButton Slot(int i)
	{
		GameObject go = GameObject.Find("Slot" + i);
		return go ? go.GetComponent<LobbyBoosterButton>() : null;
	}

	[Fact]
	public void LobbyFillsItsSlotsFromTheProfileAndStartSendsItsEvents()
	{
		// Slot level 1 builds two slots, so of the three owned boosters AIRSTRIKE and FIRE_ARROW
		// are placed and slot 2 doesn't exist. The 300 in accumulated payments goes out as v on
		// each game_start and is reset to 0 by Start.
		Profile profile = Boot(1, Profile.Booster.DOUBLE_ARROW_BOOSTER, Profile.Booster.FIRE_ARROW_BOOSTER, Profile.Booster.AIRSTRIKE_BOOSTER);
		profile.AddAccumulatedPayments(300);
		Host.Start("level", "0");
		Host.Run("wait 2");

		Assert.Equal(Profile.Booster.AIRSTRIKE_BOOSTER, Slot(0).booster);
		Assert.Equal(Profile.Booster.FIRE_ARROW_BOOSTER, Slot(1).booster);
		Assert.Null(Slot(2));
		Assert.Equal(LobbyState.READY, Lobby.instance.lobbyState);

		Host.Run("tap Start");
		// GetValueOrDefault gives null for a missing key, which concatenates as empty, so
		// game_play reads "game_play  " with two spaces.
		string[] events = KontagentBinding.customEvents.Select(e => e.name + " " + e.values.GetValueOrDefault("st1") + " " + e.values.GetValueOrDefault("v")).ToArray();
		Assert.Equal(new[] { "game_start AIRSTRIKE_BOOSTER 300", "game_start FIRE_ARROW_BOOSTER 300", "game_play  " }, events.Where(e => e.StartsWith("game_")));
		Assert.Equal(0, profile.GetAccumulatedPayments());
	}

	[Fact]
	public void ShopOpenedFromTheLobbyBuysWithCoinsSavesAndRefillsTheSlotsWhenClosed()
	{
		Profile profile = Boot(0);
		profile.AddCoins(1000);
		Host.Start("level", "0");
		Host.Run("wait 2");
		// Slot level 0 builds one slot, and with nothing owned it holds COUNT.
		Assert.Equal(Profile.Booster.COUNT, Slot(0).booster);
		Assert.Equal("1000", GameObject.Find("ShopShortcutButton/Coins").GetComponent<TextMesh>().text);

		Host.Run("tap ShopShortcutButton");
		Host.Run("wait 1");
		Assert.True(GlobalObj.instance.GetShopActive());
		Assert.False(Lobby.instance.lobbyActive);
		// every item of each mode lies inside the HUD camera's view, where a touch reaches it
		Camera cam = GlobalObj.instance.currentHudCam;
		// Each shop mode is opened in turn, and every item's projected screen point must fall
		// inside the HUD camera's pixel rect.
		foreach (string mode in new[] { "IMPROVEMENT_MODE", "PROJECTILE_MODE", "GOLD_MODE", "BOOSTER_MODE" })
		{
			Host.Run("tap Shop_" + mode);
			foreach (Transform item in GlobalObj.instance.shop.transform.Find("Items"))
				Assert.True(cam.pixelRect.Contains(cam.WorldToScreenPoint(item.position)), item.name);
		}
		// The airstrike takes 400 of the 1000 coins, and the saved string of profile 0 already
		// holds the new total of 600.
		Host.Run("tap Shop_AIRSTRIKE_BOOSTER");
		Assert.Equal(600, profile.GetCoins());
		Assert.Equal(1, profile.GetBoosterCount((int)Profile.Booster.AIRSTRIKE_BOOSTER));
		Assert.Contains("property:[600,", CustomPlayerPrefs.GetString(Profile.key + 0));

		// an upgrade dearer than the coins left changes nothing
		Host.Run("tap Shop_IMPROVEMENT_MODE");
		Host.Run("tap Shop_BOOSTER_SLOT_COUNT");
		Assert.Equal(600, profile.GetCoins());
		Assert.Equal(0, profile.GetImprovement((int)Profile.Improvement.BOOSTER_SLOT_COUNT));
		Assert.Equal("Not enough coins for BOOSTER_SLOT_COUNT.", GlobalObj.instance.shop.message);

		// Closing the shop returns to the lobby, which refills slot 0 with the airstrike just
		// bought.
		Host.Run("back");
		Host.Run("wait 2");
		Assert.False(GlobalObj.instance.GetShopActive());
		Assert.True(Lobby.instance.lobbyActive);
		Assert.Equal(Profile.Booster.AIRSTRIKE_BOOSTER, Slot(0).booster);

		// back in the lobby leaves for the level select instead of starting the assault
		Host.Run("back");
		Host.Run("wait 2");
		Assert.Equal("LevelSelect1", Application.loadedLevelName);
		Assert.Equal(0, KontagentBinding.customEvents.Count(e => e.name == "game_play"));
	}

	// The BOOSTER_SLOT_COUNT upgrade picks the anchors: one in the middle, the two outer ones, all three.
	[Theory]
	[InlineData(0, "Booster_Slot_02")]
	[InlineData(1, "Booster_Slot_01 Booster_Slot_03")]
	[InlineData(2, "Booster_Slot_01 Booster_Slot_02 Booster_Slot_03")]
	public void SlotsSitOnTheAnchorsOfTheUpgradeLevel(int level, string anchors)
	{
		Boot(level);
		Host.Start("level", "0");
		Host.Run("wait 2");
		// Unity's bool conversion of a component drops the slots that don't exist; the names of
		// the remaining slots' parents are joined in slot order.
		string[] parents = Enumerable.Range(0, 3).Select(Slot).Where(s => s).Select(s => s.transform.parent.name).ToArray();
		Assert.Equal(anchors, string.Join(" ", parents));
	}

	// A fan offers the owned boosters the level allows and no other slot holds; picking one
	// rebuilds the other fans; a slot with nothing to pick opens the shop.
	[Fact]
	public void SlotFansOfferWhatTheSlotMayHold()
	{
		Profile profile = Boot(1, Profile.Booster.DOUBLE_ARROW_BOOSTER, Profile.Booster.TRIPLE_ARROW_BOOSTER,
			Profile.Booster.AIRSTRIKE_BOOSTER, Profile.Booster.FORTRESS_REPAIR_BOOSTER);
		// The challenge 4 level leaves FORTRESS_REPAIR out of every fan. So slot 1's fan offers 2
		// buttons, while slot 0 holds the airstrike.
		Host.Start("challenge", "4");
		Host.Run("wait 2");
		LobbyBoosterButtonMgr fan0 = Slot(0).GetComponent<LobbyBoosterButtonMgr>(), fan1 = Slot(1).GetComponent<LobbyBoosterButtonMgr>();
		Assert.Equal(Profile.Booster.AIRSTRIKE_BOOSTER, Slot(0).booster);
		Assert.Equal(Profile.Booster.TRIPLE_ARROW_BOOSTER, Slot(1).booster);
		Assert.Equal(2, fan1.buttonCount);
		Assert.Null(GameObject.Find("Slot1_FORTRESS_REPAIR_BOOSTER"));

		// Opening slot 1's fan disables the spread of slot 0's fan until a pick is made.
		Host.Run("tap Slot1");
		Host.Run("wait 0.5");
		Assert.True(fan0.disabledSpread);
		Host.Run("tap Slot1_DOUBLE_ARROW_BOOSTER");
		Host.Run("wait 0.5");
		Assert.Equal(Profile.Booster.DOUBLE_ARROW_BOOSTER, profile.selectedBooster[1]);
		Assert.Equal(Profile.Booster.DOUBLE_ARROW_BOOSTER, Slot(1).booster);
		Assert.False(fan0.disabledSpread);
		// After the pick, slot 0's fan is rebuilt: it offers the triple arrow that was freed and
		// drops the double arrow now held by slot 1.
		Assert.NotNull(GameObject.Find("Slot0_TRIPLE_ARROW_BOOSTER"));
		Assert.Null(GameObject.Find("Slot0_DOUBLE_ARROW_BOOSTER"));

		// With no triple arrows left, the rebuilt fan has 1 button and a tap opens the shop.
		profile.SetBoosterCount((int)Profile.Booster.TRIPLE_ARROW_BOOSTER, 0);
		fan0.SetupBoosterButton();
		Assert.Equal(1, fan0.buttonCount);
		Host.Run("tap Slot0");
		Assert.True(GlobalObj.instance.GetShopActive());
	}
}

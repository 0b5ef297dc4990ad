/*
 * Drives the fortress repair alert in a booted level through Host commands and Engine time steps.
 * It checks which dialog the alert opens for a given coin balance or a pending revive bonus. It
 * checks what Accept and Cancel then do to coins, door HP and Time.timeScale, and how the warning
 * grows and reddens as the door loses HP. Begin starts level 0 and clears the lobby, TapWithCoins
 * builds on it, and Text reads dialog labels so they can be compared with formatted localized
 * strings.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, so they can share the engine's static
/// instances.
/// </summary>
[Collection("engine")]
public class RepairAlertTests
{
	[Fact]
	public void TheAlertOpensTheCoinsDialogAndAcceptRepairsTheDoorForTheBoosterPrice()
	{
		// With 1000 coins, at least the 250 quoted price, the paid repair dialog opens and the
		// game is paused at time scale 0.
		Profile profile = TapWithCoins(1000);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("RepairDialog(Clone)", GlobalObj.instance.dialog.name);
		Assert.Equal(string.Format(LocMgr.GetText("#REPAIR_CONFIRMATION"), 250), Text("Dialog"));
		Assert.Equal("1000", Text("Current_Coins/Price_Text"));

		Assert.True(Host.Run("tap Accept"));
		Engine.Run(0.1f);
		// 1000 minus the 250 price leaves 750, and the door is back at the profile's full fortress
		// HP.
		Assert.Equal(750, profile.GetCoins());
		Assert.Equal((int)Profile.GetFortressHP(), Fortress.instance.GetDoorHP());
		Assert.Null(GlobalObj.instance.dialog);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WithoutTheCoinsTheGoldOfferFailsUnpaidAndTheReviveBonusRepairsForFree()
	{
		// 100 coins is below the 250 price, so the gold offer opens instead, quoting 500 and the
		// price of the second purchase SKU.
		Profile profile = TapWithCoins(100);
		Assert.Equal("GoldDialog(Clone)", GlobalObj.instance.dialog.name);
		Assert.Equal(string.Format(LocMgr.GetText("#REPAIR_IAP"), 500, IAP.GetProductData(IAP.purchaseSku[1]).price), Text("Dialog_02"));
		Assert.True(Host.Run("tap Accept"));
		// The test expects the purchase to fail here, leaving an error dialog with only Accept
		// showing and the game still paused.
		Engine.Run(0.5f);
		Assert.Equal("DefaultDialog(Clone)", GlobalObj.instance.dialog.name);
		Assert.Equal(LocMgr.GetText("#INCORRECT_PURCHASE"), Text("Dialog"));
		Assert.False(GlobalObj.instance.dialog.transform.Find("Cancel").gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Host.Run("tap Accept"));
		Engine.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(100, profile.GetCoins());
		// Nothing was paid or repaired, so the door stays at 100 minus the 30 taken by
		// TapWithCoins.
		Assert.Equal(70, Fortress.instance.GetDoorHP());

		// the revive bonus: Cancel keeps it, Accept repairs and spends it
		typeof(UnityAdsMgr).GetField("currentBonus", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(UnityAdsMgr.instance, UnityAdsMgr.RewardType.REVIVE);
		// Cancel runs first so the bonus is still pending for the Accept pass; Revive() is
		// expected true after Cancel and false after Accept.
		foreach (string button in new[] { "Cancel", "Accept" })
		{
			Assert.True(Host.Run("tap FortressRepairAlert"));
			Engine.Run(0.5f);
			Assert.Equal("FreeRepairDialog(Clone)", GlobalObj.instance.dialog.name);
			Assert.True(Host.Run("tap " + button));
			Engine.Run(0.1f);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(button == "Cancel", UnityAdsMgr.instance.Revive());
		}
		// The free repair leaves the 100 coins untouched yet restores full door HP.
		Assert.Equal(100, profile.GetCoins());
		Assert.Equal((int)Profile.GetFortressHP(), Fortress.instance.GetDoorHP());
	}

	[Fact]
	public void TheWarningShowsPastTheMinimumFactorGrowsAndReddensAsTheDoorFallsAndGoesWithTheLevel()
	{
		Begin();
		Transform warning = GameObject.Find("FortressRepairAlert/Warning").transform;
		Renderer render = warning.renderer;
		// door at 80 of 100: down by 0.2, under the minimum 0.25
		Hit(20f);
		Assert.False(render.enabled);
		Hit(20f);
		// down by 0.4: 0.23 of the way from the minimum to the maximum factor
		float f = (0.4f - 0.25f) / (0.9f - 0.25f);
		Assert.True(render.enabled);
		// For f of about 0.231, the expected scale is lerp(0.5, 1, f), about 0.615, and emission
		// green is 1 - f, about 0.769.
		Assert.Equal(Mathf.Lerp(0.5f, 1f, f), warning.localScale.x, 3);
		Assert.Equal(1f - f, render.material.GetColor("_Emission").g, 3);
		// 95 of 100 lost is 0.95, past the 0.9 maximum, so scale and colour are expected to stop
		// at full size and pure red.
		Hit(55f);
		Assert.Equal(1f, warning.localScale.x, 3);
		Assert.Equal(Color.red, render.material.GetColor("_Emission"));

		// the door falls: the level ends and the warning goes
		Hit(10f);
		// 10 more brings the damage to 105 of 100, and a second of play lets the level-end screen
		// come up.
		Engine.Run(1f);
		Assert.True(GlobalObj.instance.onLevelEndScreen);
		Assert.False(render.enabled);
		// The tap still hits the alert object, but no dialog opens once the level has ended.
		Assert.True(Host.Run("tap FortressRepairAlert"));
		Assert.Null(GlobalObj.instance.dialog);
	}

	[Fact]
	public void TheDefaultDialogWaitsWithoutButtonsUntilAnotherTakesItsPlaceAndGoesWhenAcceptedOrAborted()
	{
		Host.Boot(null);
		Assert.True(Host.Start("menu"));
		GlobalObj g = GlobalObj.instance;
		// SHOW_NONE leaves the connecting dialog with no buttons, so only a later dialog can
		// replace it.
		g.InitDialog(LocMgr.GetText("#CONNECTING"), DialogButtonConfig.SHOW_NONE);
		Assert.Equal(LocMgr.GetText("#CONNECTING"), Text("Dialog"));
		Assert.False(g.dialog.transform.Find("Accept").gameObject.activeSelf);
		GameObject connecting = g.dialog;

		bool[] done = { false };
		// Flag wraps the restore coroutine so the test can see the moment it finishes.
		g.StartCoroutine(Flag(g.OnRestoreIAP(), done));
		Engine.Run(0.5f);
		// Unity's bool conversion is false for a destroyed object, so the result dialog has taken
		// the connecting dialog's place.
		Assert.False(connecting);
		Assert.Equal(LocMgr.GetText("#RESTORE_OK"), Text("Dialog"));
		Assert.False(g.dialog.transform.Find("Cancel").gameObject.activeSelf);
		// The coroutine stays suspended until the result dialog is answered, and the Accept tap
		// completes it within the same call.
		Assert.False(done[0]);
		Assert.True(Host.Run("tap Accept"));
		Assert.True(done[0]);
		Assert.Null(g.dialog);

		List<int> selected = new List<int>();
		g.ShowDialog("", (n, data) => selected.Add(n), null, DialogButtonConfig.SHOW_BOTH);
		// Setting the abort flag dismisses the dialog on the next frame without calling the button
		// callback.
		g.dialogAbort = true;
		Engine.Frame();
		Assert.Null(g.dialog);
		Assert.Empty(selected);
	}

	/// <summary>
	/// The flag is a one-element array because iterator methods cannot take ref parameters.
	/// </summary>
	static System.Collections.IEnumerator Flag(System.Collections.IEnumerator routine, bool[] done)
	{
		// Yielding the started coroutine suspends this one until the routine finishes, so done is
		// set only afterwards.
		yield return GlobalObj.instance.StartCoroutine(routine);
		done[0] = true;
	}

	static Profile Begin()
	{
		Host.Boot(null);
		Assert.True(Host.Start("level", "0"));
		Engine.Run(1f);
		// Without the lobby the assault is live; the extra frame lets Unity finish destroying it.
		GlobalObj.instance.DestroyLobby();
		Engine.Frame();
		return SaveData.instance.CurrentProfile();
	}

	// The door down by 30 and this many coins: the alert is tapped.
	static Profile TapWithCoins(int coins)
	{
		Profile profile = Begin();
		// Adds the difference, which can be negative, so the balance lands on exactly the
		// requested amount.
		profile.AddCoins(coins - profile.GetCoins());
		Hit(30f);
		Assert.True(Host.Run("tap FortressRepairAlert"));
		// Half a second lets the chosen dialog appear.
		Engine.Run(0.5f);
		return profile;
	}

	static void Hit(float value)
	{
		Fortress.instance.OnDoorHit(value);
		// The frame lets the alert and its warning react to the new door HP.
		Engine.Frame();
	}

	static string Text(string child)
	{
		// as fitted in its box: lines joined
		return GlobalObj.instance.dialog.transform.Find(child).GetComponentInChildren<TextMesh>().text.Replace('\n', ' ');
	}
}

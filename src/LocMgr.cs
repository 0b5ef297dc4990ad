/*
 * Looks up English display text for "#"-prefixed keys from one static table. GetText returns the
 * stored text, or the key itself when the key is null or not in the table, so a missing entry
 * shows as its raw key instead of throwing. Callers such as Shop pass the result to string.Format,
 * so the {0} and {1} placeholders in an entry must match the arguments that caller supplies.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The class derives from MonoBehaviour, but the table and GetText are static, so lookups need no
/// instance in a scene.
/// </summary>
public class LocMgr : MonoBehaviour
{
	// English texts; keys with {0} and {1} are format strings
	private static Dictionary<string, string> english = new Dictionary<string, string>
	{
		{"#CONNECTING", "Connecting..."},
		{"#PURCHASE_FAILED", "The purchase failed: {0}"},
		{"#RESTORE_OK", "Your purchases have been restored."},
		{"#PROFILE_INFO", "Level {0}\nCoins {1}\nStars {2}"},
		{"#PROFILE_STATS", "Assaults {0}\nVictories {1}\nVikings killed {2}"},
		{"#HAND_RIGHT", "Right handed"},
		{"#HAND_LEFT", "Left handed"},
		{"#AUDIO_ALL", "Sound and music"},
		{"#AUDIO_SOUND", "Sound only"},
		{"#AUDIO_OFF", "Sound off"},
		{"#INCORRECT_PURCHASE", "The purchase could not be completed."},
		{"#REPAIR_FOR_FREE", "Your bonus repairs the fortress door for free. Repair it now?"},
		{"#REPAIR_CONFIRMATION", "The door is about to fall! Repair it for {0} coins?"},
		{"#REPAIR_IAP", "Get {0} coins for {1}?"},
		{"#OVERHEAT", "Overheat!"},
		{"#LOBBY_SELECT_BOOSTERS", "Select your boosters"},
		{"#LOBBY_TAP", "Tap Start when you are ready"},
		{"#OK", "OK"},
		{"#RATE_YES", "Yes"},
		{"#RATE_LATER", "Later"},
		{"#RATE_TEXT", "Enjoying the defence? Please rate the game!"},
		{"#AD_OPT_IN", "Watch a short video and get a bonus for this assault?"},
		{"#BONUS_BOOSTER_BOOSTER", "Your boosters last longer in this assault!"},
		{"#BONUS_DOUBLE_COINS", "Every coin counts double in this assault!"},
		{"#BONUS_REVIVE", "The fortress door gets one free repair in this assault!"},
		{"#BOOSTER_TUT_01", "Well done! You won a booster."},
		{"#BOOSTER_TUT_02", "Pick it in the lobby before an assault to use it."},
		{"#BOOSTER_TUT_03", "Here you choose the boosters for the next assault."},
		{"#BOOSTER_TUT_04", "Tap a slot to pick another booster, then tap Start."},
		{"#NEW_PROJECTILE_TUT_01", "A new projectile is ready for your slingshot!"},
		{"#NEW_PROJECTILE_TUT_02", "It comes into the basket now and then instead of a rock."},
		{"#NEW_PROJECTILE_TUT_03", "Each one hits the vikings in its own way."},
		{"#NEW_PROJECTILE_TUT_04", "Upgrade it in the shop to get it more often."},
		{"#SHOP_TUT_01", "This is the shop: spend your coins on boosters, upgrades and projectiles."},
		{"#SHOP_TUT_02", "Boosters you buy are picked in the lobby before each assault."},
		{"#SHOP_REMINDER_01", "The vikings are tough! Upgrades from the shop make your fortress stronger."},
		{"#TROPHY_TUT_01", "You won your first trophy!"},
		{"#TROPHY_TUT_02", "Your trophies are kept in your profile."},
		{"#SHOP_CLOSE", "Close"},
		{"#SHOP_BOOSTER_MODE", "Boosters"},
		{"#SHOP_IMPROVEMENT_MODE", "Upgrades"},
		{"#SHOP_PROJECTILE_MODE", "Projectiles"},
		{"#SHOP_GOLD_MODE", "Gold"},
		{"#SHOP_MAX", "max"},
		{"#SHOP_BOUGHT", "Bought {0}."},
		{"#SHOP_NO_COINS", "Not enough coins for {0}."},
		{"#SHOP_IAP_FAILED", "{0}: {1}"}
	};

	/// <summary>
	/// Shop builds some keys at runtime as "#SHOP_" + a ShopMode name, for example
	/// "#SHOP_GOLD_MODE", so every ShopMode needs a matching entry here or its button shows the raw
	/// key.
	/// </summary>
	public static string GetText(string key)
	{
		string text;
		// The null test runs first because Dictionary lookups throw on a null key; a null key is
		// therefore returned unchanged, as null.
		if (key != null && english.TryGetValue(key, out text))
			return text;
		// An unknown key falls through to here. If it is then used as a format string, any braces
		// in it are still parsed as placeholders.
		return key;
	}
}

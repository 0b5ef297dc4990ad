/// <summary>
/// Shared serializable enums for assault, HUD, lobby, pause, shop, slingshot, sound and wind
/// states. Each member's int value is its position, so several enums index arrays, and SaveData
/// writes any enum field it saves as that int; reordering or inserting members shifts the meaning
/// of every later index and every saved value.
/// </summary>
[System.Serializable]
public enum AssaultState
{
	RUN,
	FINAL_WAVE,
	END
}

[System.Serializable]
public enum AutoFocusMode
{
	DISABLED,
	ONE_SHOT,
	CONTINUOUS
}

[System.Serializable]
public enum Cheat
{
	CHEAT_UNLOCK_ALL
}

[System.Serializable]
public enum DialogButtonConfig
{
	SHOW_NONE,
	SHOW_ACCEPT,
	SHOW_BOTH
}

[System.Serializable]
public enum DropDownMenuState
{
	DISABLED,
	SHOWN
}

[System.Serializable]
public enum HUD_Message
{
	INGAME_MSG
}

[System.Serializable]
public enum HudLayer
{
	FADE,
	IN_GAME,
	MENU_PLANKS,
	DROP_DOWN,
	STARS,
	SETTINGS,
	SHOP_SHORTCUT,
	STAR_COUNT
}

[System.Serializable]
public enum HudMode
{
	HUD_DISABLED,
	FADE,
	IN_GAME,
	BRIEFING,
	MENU_DROP_DOWN,
	SHOP_SHORTCUT,
	STAR_COUNT,
	/// <summary>
	/// COUNT comes after the real modes, so its int value equals the number of modes above it.
	/// </summary>
	COUNT
}

[System.Serializable]
public enum ListChangeMode
{
	NO_CHANGE,
	SEQUENCE,
	SEQUENCE_LOOP,
	RANDOM_FROM_LIST
}

// Indexes Lobby.lobbyElementName, so the order must match it.
[System.Serializable]
public enum LobbyElement
{
	BOOSTER_SLOT_01,
	BOOSTER_SLOT_02,
	BOOSTER_SLOT_03,
	SELECT_BOOSTER,
	TAP_HERE_BUTTON,
	TAP_HERE_TEXT
}

[System.Serializable]
public enum LobbyState
{
	NONE,
	IN,
	READY,
	OUT
}

// Indexes SceneDefs.managers; SlingShot asks for the rock manager as GetMgr(MgrType.ROCK).
[System.Serializable]
public enum MgrType
{
	ROCK,
	VIKING
}

[System.Serializable]
public enum OnPlanksHidden
{
	NONE,
	WAIT_FOR_PAUSE,
	LOAD_NEXT_LEVEL,
	SHOP_SHORTCUT_DESTROY
}

[System.Serializable]
public enum PauseButtonMode
{
	PAUSE_DISABLED,
	/// <summary>
	/// PAUSE_DISABLED, the skip pair and the pause pair each sit in a separate group of values.
	/// </summary>
	PAUSE_SKIP_DISABLED,
	PAUSE_SKIP,
	PAUSE_PAUSE_DISABLED,
	PAUSE_PAUSE
}

// COUNT is the "not paused" value.
[System.Serializable]
public enum PauseReason
{
	FORTRESS_REPAIR_POPUP,
	PAUSE_MENU,
	LEVEL_END,
	/// <summary>
	/// Placed last so it never collides with a real pause reason.
	/// </summary>
	COUNT
}

[System.Serializable]
public enum ShopMode
{
	/// <summary>
	/// Shop.Init makes one mode button for each value from 0 to GOLD_MODE, so the values must stay
	/// contiguous with GOLD_MODE last. Each name is also used as the button tag and to build the
	/// text key "#SHOP_" + name.
	/// </summary>
	BOOSTER_MODE,
	IMPROVEMENT_MODE,
	PROJECTILE_MODE,
	GOLD_MODE
}

[System.Serializable]
public enum ShopType
{
	STAGE_SELECT_SHOP,
	LEVEL_SELECT_SHOP,
	ENDLESS_ASSAULT_SHOP,
	LEVEL_END_SHOP,
	LOBBY_SHOP
}

[System.Serializable]
public enum SlingshotState
{
	INITIALIZE,
	UNLOADED,
	LOADING,
	LOADED,
	AIMING_START,
	AIMING,
	RELEASED,
	KINEMATIC
}

// Indexes AudioMgr.clips.
[System.Serializable]
public enum SoundType
{
	MENU_PUSH,
	MENU_RELEASE,
	HAPPY_SOLDIERS,
	SLINGSHOT_RELOAD,
	SLINGSHOT_RELEASE,
	SLINGSHOT_WHOSH,
	SOLDIER_SPEECH_02,
	/// <summary>
	/// COUNT equals the number of sounds above it, so an array of that length has a slot for every
	/// SoundType.
	/// </summary>
	COUNT
}

[System.Serializable]
public enum WarningState
{
	WARNING_OFF,
	WARNING_IN,
	WARNING_OUT
}

[System.Serializable]
public enum WindType
{
	SOFT_BREEZE,
	TO_FORTRESS_SOFT,
	TO_FORTRESS_STRONG,
	TO_FORTRESS_HURICANE,
	FROM_FORTRESS_SOFT,
	FROM_FORTRESS_STRONG,
	FROM_FORTRESS_HURICANE
}

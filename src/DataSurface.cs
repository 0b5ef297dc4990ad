// Signatures only, so the skeleton compiles: the data family (branch data) replaces this file.
using UnityEngine;

[System.Serializable]
public class ConstData : MonoBehaviour
{
	[System.Serializable]
	public enum InGameTheme { THEME_01, THEME_02, THEME_03, THEME_04, THEME_05, THEME_06, RANDOM }

	[System.Serializable]
	public enum LockState { UNLOCKED, COMING_SOON_LOCKED, BUY_LOCKED, WON_STARS_LOCKED }

	[System.Serializable]
	public class StarStaticData { public int count; }

	[System.Serializable]
	public class LevelStaticData { public StarStaticData[] starData; public bool offerRate; public InGameTheme theme; }

	[System.Serializable]
	public class StageStaticData { public LevelStaticData[] levelData; public LockState lockState; public int minStars; }

	[System.Serializable]
	public class ChallengeStaticData { public InGameTheme theme; public int reward; }

	[System.Serializable]
	public class EndlessAssaultStaticData { public InGameTheme theme; }

	[System.NonSerialized]
	public static ConstData instance;
	public bool forceCJKFont;
	public StageStaticData[] stageData;
	public ChallengeStaticData[] challengeData;
	public EndlessAssaultStaticData[] endlessAssaultData;
	public Vector2 depth2SlinshotColScaleFactor;
	public Vector2 depthFactor2SlinshotColScale;
	public bool smallScreenMode;
	public bool dragOffsetEnabled;
	public Color gunnerColor;
	public Profile.BoosterData[] booster;
	public Profile.ImprovementData[] improvement;
	public Profile.ImprovementData[] projectile;
	public int coinPriceMultiplier;

	public virtual Profile.GoldData[] GetGold() { throw null; }
	public virtual Profile.GoldData GetGoldData(int index) { throw null; }
	public virtual int Points2Level(int points) { throw null; }
	public virtual LevelStaticData GetAssaultData(int stage, int level) { throw null; }
	public virtual int StageAssault2AbsoluteIndex(int stage, int level) { throw null; }
	public virtual bool CheckCRC() { throw null; }
	public virtual int GetMaxPlayerLevel() { throw null; }
	public virtual int FindBooster(string name) { throw null; }
}

[System.Serializable]
public class SaveData : MonoBehaviour
{
	[System.NonSerialized]
	public static SaveData instance;

	public virtual Profile CurrentProfile() { throw null; }
	public virtual void ShowAchievementUI() { throw null; }
	public virtual void ShowLeaderboardsUI() { throw null; }
	public virtual void SubmitEndlessAssaultScore(int score) { throw null; }
	public virtual void AddRockTotalStat(int n) { throw null; }
	public virtual void Save() { throw null; }
	public virtual void OnPurchaseComplete(int id, bool b) { throw null; }
	public virtual void OnIAP(string productId, string priceInCents) { throw null; }
	public virtual void SetGoldMultiplier(int m) { throw null; }
	public virtual int GetGoldMultiplier() { throw null; }
	public virtual void OnBooster() { throw null; }
	public static void SignOut() { throw null; }
	public static void SendKontagentEvent(string n, string st1, string st2, string v) { throw null; }
}

public class CustomPlayerPrefs
{
	public static void SetString(string key, string value) { throw null; }
	public static string GetString(string key) { throw null; }
	public static void Flush() { throw null; }
}

public class LocMgr
{
	public static string GetText(string key) { throw null; }
}

[System.Serializable]
public class SecureInt
{
	int value;
	public SecureInt(int v) { value = v; }
	public int Get() { return value; }
	public void Set(int v) { value = v; }
	public static implicit operator int(SecureInt s) { return s.value; }
	public static implicit operator SecureInt(int v) { return new SecureInt(v); }
	public static SecureInt operator ++(SecureInt s) { return new SecureInt(s.value + 1); }
	public static SecureInt operator --(SecureInt s) { return new SecureInt(s.value - 1); }
}

public class asID
{
	public static string kontagentProd;
	public static string profileKey;
	public static string[] purchaseSku;
	public static IAP.PurchaseType[] purchaseType;
}

[System.Serializable]
public class GameVersionBool
{
	bool value;
	public GameVersionBool(bool v) { value = v; }
	public bool GetValue() { return value; }
}

[System.Serializable]
public class GameVersionInt
{
	int value;
	public GameVersionInt(int v) { value = v; }
	public int GetValue() { return value; }
}

[System.Serializable]
public class GameVersionFloat
{
	float value;
	public GameVersionFloat(float v) { value = v; }
	public float GetValue() { return value; }
}

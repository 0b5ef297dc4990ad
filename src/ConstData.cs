/*
 * Holds the game's static tables: improvements, projectiles, boosters, gold products, stages,
 * challenges, endless modes and player level thresholds, all built by field initializers through
 * small factory helpers. Awake registers the single instance, keeps it across scene loads and
 * stores a CRC-32 of the tables turned into text; CheckCRC later recomputes that checksum to tell
 * whether any table changed. The remaining methods are lookups over these tables: points to player
 * level, stage and level to data or to an index over all stages, and booster names to indices.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public class ConstData : MonoBehaviour
{
	/// <summary>
	/// RANDOM comes last, after the six fixed themes, and is used by the final stage level, the
	/// last challenge and the last endless entry.
	/// </summary>
	public enum InGameTheme
	{
		SUNNY,
		CLOUDY,
		DUSK,
		RAIN,
		FOG,
		NIGHT,
		RANDOM
	}

	public enum LockState
	{
		UNLOCKED,
		COMING_SOON_LOCKED,
		BUY_LOCKED,
		WON_STARS_LOCKED
	}

	[Serializable]
	public class StarStaticData
	{
		public int count;
	}

	[Serializable]
	public class LevelStaticData
	{
		/// <summary>
		/// Three entries, one per star, as Level fills them.
		/// </summary>
		public StarStaticData[] starData;
		public InGameTheme theme;
		public bool offerRate;
		// the boosters the lobby may not select for this level; null allows all
		public Profile.Booster[] disabledBoosters;
		// what the level's first win gives
		public Profile.Booster rewardBooster = Profile.Booster.COUNT;
		/// <summary>
		/// As with rewardBooster, COUNT means none; the stage table gives each rewarded level just
		/// one of the two.
		/// </summary>
		public Profile.Projectile rewardProjectile = Profile.Projectile.COUNT;
	}

	[Serializable]
	public class StageStaticData
	{
		public LevelStaticData[] levelData;
		public LockState lockState;
		public int minStars;
		// the stage's assault scene
		public string sceneName;
	}

	[Serializable]
	public class ChallengeStaticData
	{
		public int reward;
		public InGameTheme theme;
		public Profile.Booster[] disabledBoosters;
		// The stage level whose script the challenge plays.
		public int level;
	}

	[Serializable]
	public class EndlessAssaultStaticData
	{
		public InGameTheme theme;
	}

	/// <summary>
	/// Set in Awake; since the object survives scene loads, later scenes reach the tables through
	/// this.
	/// </summary>
	public static ConstData instance;

	// one per Profile.Improvement; level 0 is what a new profile has
	public Profile.ImprovementData[] improvement =
	{
		// levels up to Profile.g_arrowRangeOffset: range; above: arrow slowdown
		Improvement("ARROW_RANGE", new float[] {20f, 24f, 28f, 32f, 0.85f, 0.7f}, new int[] {0, 150, 300, 500, 800, 1200}),
		Improvement("ARCHER_COUNT", new float[] {1f, 2f, 3f, 4f}, new int[] {0, 200, 450, 800}),
		Improvement("GUNNER_COUNT", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 250, 500, 900}),
		Improvement("RUNNER_COUNT", new float[] {1f, 2f, 3f}, new int[] {0, 200, 500}),
		Improvement("ARCHER_RELOAD_DELAY", new float[] {2f, 1.7f, 1.4f, 1.1f}, new int[] {0, 150, 350, 700}),
		Improvement("RUNNER_SPEED", new float[] {1f, 1.2f, 1.4f, 1.6f}, new int[] {0, 100, 250, 500}),
		Improvement("RUNNER_ITEM_COUNT", new float[] {1f, 2f, 3f}, new int[] {0, 200, 500}),
		Improvement("GUNNER_SPEED", new float[] {1f, 1.25f, 1.5f, 1.75f}, new int[] {0, 150, 350, 700}),
		// levels up to Profile.g_fortressAutoRepairOffset: door hit points; above: repair per second
		Improvement("FORTRESS_HP", new float[] {100f, 150f, 200f, 1f, 2f, 4f}, new int[] {0, 200, 450, 700, 1000, 1500}),
		Improvement("TRACE_LENGTH_MULT", new float[] {1f, 1.25f, 1.5f, 2f}, new int[] {0, 100, 250, 500}),
		Improvement("SLINGSHOT_RANGE_MULT", new float[] {1f, 1.1f, 1.2f, 1.3f}, new int[] {0, 200, 400, 700}),
		// level + 1 booster slots
		Improvement("BOOSTER_SLOT_COUNT", new float[] {1f, 2f, 3f}, new int[] {0, 500, 1000}),
		Improvement("GUNNER_OVERHEAT", new float[] {1f, 1.25f, 1.5f, 2f}, new int[] {0, 150, 350, 600})
	};

	// one per Profile.Projectile; level 0 is not owned
	public Profile.ImprovementData[] projectile =
	{
		Improvement("EXPLOSIVE", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 300, 600, 900}),
		Improvement("PIG", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 200, 400, 600}),
		Improvement("CRUSHER", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 400, 800, 1200}),
		Improvement("CACTUS", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 250, 500, 750}),
		Improvement("STATUE", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 350, 700, 1050}),
		Improvement("ROLLING", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 300, 600, 900}),
		Improvement("RUBBLE", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 450, 900, 1350}),
		Improvement("BELL", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 500, 1000, 1500}),
		Improvement("BURNING", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 550, 1100, 1650}),
		Improvement("HIVE", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 600, 1200, 1800}),
		Improvement("ANVIL", new float[] {0f, 1f, 2f, 3f}, new int[] {0, 700, 1400, 2100})
	};

	// one per Profile.Booster; data is how long it lasts in seconds (or how many strikes)
	public Profile.BoosterData[] booster =
	{
		Booster("DOUBLE_ARROW_BOOSTER", 20, 50),
		Booster("TRIPLE_ARROW_BOOSTER", 20, 75),
		Booster("FLAK_ARROW_BOOSTER", 20, 100),
		Booster("FIRECRACKER_ARROW_BOOSTER", 20, 110),
		Booster("FIRE_ARROW_BOOSTER", 20, 120),
		Booster("ARCHERS_ON_FIRE_BOOSTER", 15, 150),
		Booster("BERSERKER_PRINCESS_BOOSTER", 15, 175),
		Booster("AIRSTRIKE_BOOSTER", 3, 200),
		Booster("FORTRESS_REPAIR_BOOSTER", 1, 250),
		Booster("SUPER_RUNNER_BOOSTER", 30, 90)
	};

	// one per gold product, in IAP.PurchaseID order
	public Profile.GoldData[] gold =
	{
		Gold("Double Gold", "Every coin you collect counts twice", 0, 2, false),
		Gold("Pouch of Gold", "500 coins", 500, 1, true),
		Gold("Bag of Gold", "1200 coins", 1200, 1, true),
		Gold("Sack of Gold", "2500 coins", 2500, 1, true),
		Gold("Chest of Gold", "6500 coins", 6500, 1, true),
		Gold("Treasure of Gold", "14000 coins", 14000, 1, true)
	};

	/// <summary>
	/// One stage of 33 levels. For level index n the star counts are 5, 15 + n and twice that;
	/// index 4, for example, gives 5, 19 and 38 and offers rating, as do indices 11 and 20.
	/// </summary>
	public StageStaticData[] stageData =
	{
		new StageStaticData
		{
			sceneName = "SpringAssault",
			lockState = LockState.UNLOCKED,
			minStars = 0,
			levelData = new LevelStaticData[]
			{
				Reward(Level(InGameTheme.SUNNY, 5, 15, 30, false), Profile.Booster.DOUBLE_ARROW_BOOSTER, Profile.Projectile.COUNT),
				Level(InGameTheme.SUNNY, 5, 16, 32, false),
				Reward(Level(InGameTheme.SUNNY, 5, 17, 34, false), Profile.Booster.COUNT, Profile.Projectile.EXPLOSIVE),
				Level(InGameTheme.SUNNY, 5, 18, 36, false),
				Level(InGameTheme.SUNNY, 5, 19, 38, true),
				Reward(Level(InGameTheme.SUNNY, 5, 20, 40, false), Profile.Booster.FIRE_ARROW_BOOSTER, Profile.Projectile.COUNT),
				Level(InGameTheme.SUNNY, 5, 21, 42, false),
				Level(InGameTheme.SUNNY, 5, 22, 44, false),
				Reward(Level(InGameTheme.CLOUDY, 5, 23, 46, false), Profile.Booster.COUNT, Profile.Projectile.PIG),
				Level(InGameTheme.CLOUDY, 5, 24, 48, false),
				Level(InGameTheme.CLOUDY, 5, 25, 50, false),
				Level(InGameTheme.CLOUDY, 5, 26, 52, true),
				Reward(Level(InGameTheme.CLOUDY, 5, 27, 54, false), Profile.Booster.AIRSTRIKE_BOOSTER, Profile.Projectile.COUNT),
				Level(InGameTheme.CLOUDY, 5, 28, 56, false),
				Level(InGameTheme.DUSK, 5, 29, 58, false),
				Level(InGameTheme.DUSK, 5, 30, 60, false),
				Reward(Level(InGameTheme.DUSK, 5, 31, 62, false), Profile.Booster.COUNT, Profile.Projectile.CRUSHER),
				Level(InGameTheme.DUSK, 5, 32, 64, false),
				Level(InGameTheme.DUSK, 5, 33, 66, false),
				Level(InGameTheme.RAIN, 5, 34, 68, false),
				Level(InGameTheme.RAIN, 5, 35, 70, true),
				Level(InGameTheme.RAIN, 5, 36, 72, false),
				Level(InGameTheme.RAIN, 5, 37, 74, false),
				Level(InGameTheme.RAIN, 5, 38, 76, false),
				Level(InGameTheme.FOG, 5, 39, 78, false),
				Level(InGameTheme.FOG, 5, 40, 80, false),
				Level(InGameTheme.FOG, 5, 41, 82, false),
				Level(InGameTheme.FOG, 5, 42, 84, false),
				Level(InGameTheme.NIGHT, 5, 43, 86, false),
				Level(InGameTheme.NIGHT, 5, 44, 88, false),
				Level(InGameTheme.NIGHT, 5, 45, 90, false),
				Level(InGameTheme.NIGHT, 5, 46, 92, false),
				Level(InGameTheme.RANDOM, 5, 47, 94, false)
			}
		}
	};

	/// <summary>
	/// Each challenge replays a level of the stage table, at indices from 10 to 31, all within its
	/// 33 levels, with rewards rising from 200 to 750.
	/// </summary>
	public ChallengeStaticData[] challengeData =
	{
		new ChallengeStaticData { reward = 200, level = 10, theme = InGameTheme.SUNNY },
		new ChallengeStaticData { reward = 300, level = 17, theme = InGameTheme.DUSK },
		new ChallengeStaticData { reward = 400, level = 22, theme = InGameTheme.FOG },
		new ChallengeStaticData { reward = 500, level = 29, theme = InGameTheme.NIGHT },
		// the last challenge is fought without door repairs
		new ChallengeStaticData { reward = 750, level = 31, theme = InGameTheme.RANDOM, disabledBoosters = new Profile.Booster[] { Profile.Booster.FORTRESS_REPAIR_BOOSTER } }
	};

	/// <summary>
	/// One entry per endless mode, each with only its theme.
	/// </summary>
	public EndlessAssaultStaticData[] endlessAssaultData =
	{
		new EndlessAssaultStaticData { theme = InGameTheme.SUNNY },
		new EndlessAssaultStaticData { theme = InGameTheme.CLOUDY },
		new EndlessAssaultStaticData { theme = InGameTheme.DUSK },
		new EndlessAssaultStaticData { theme = InGameTheme.NIGHT },
		new EndlessAssaultStaticData { theme = InGameTheme.RANDOM }
	};

	// points needed for each player level, from level 1
	public int[] playerLevelPoints = {0, 500, 1500, 3000, 5000, 7500, 10500, 14000, 18000, 22500, 27500, 33000, 39000, 45500, 52500, 60000, 68000, 76500, 85500, 95000};

	/// <summary>
	/// Part of the CRC, like every table above.
	/// </summary>
	public int coinPriceMultiplier = 2;

	// camera depth range mapped to the slingshot collider scale range
	public Vector2 depth2SlinshotColScaleFactor = new Vector2(-10f, -30f);
	public Vector2 depthFactor2SlinshotColScale = new Vector2(1f, 2f);
	public bool smallScreenMode = false;
	public bool dragOffsetEnabled = true;
	public Color gunnerColor = new Color(1f, 0.45f, 0.1f, 1f);

	public bool forceCJKFont = false;

	// Editor action: screen texts take their CJK font overrides (LanguageFontOverrideData).
	[ContextMenu("Force CJK Font")]
	public virtual void ForceCJKFont()
	{
		// Only sets the flag; a ContextMenu item is run from the component's menu in the Unity
		// editor.
		forceCJKFont = true;
	}

	/// <summary>
	/// The checksum taken in Awake; CheckCRC compares a fresh one against it.
	/// </summary>
	private uint crc;

	public virtual void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		// Taken once the component is live, so it covers the tables as they stand at Awake.
		crc = ComputeCRC();
	}

	public virtual Profile.GoldData[] GetGold()
	{
		return gold;
	}

	public virtual Profile.GoldData GetGoldData(int index)
	{
		// Returns null for any index outside the gold table, negative ones included.
		if (index >= 0 && index < gold.Length)
			return gold[index];
		return null;
	}

	public virtual int Points2Level(int points)
	{
		// Counts the thresholds the points reach: 0 points gives 1, 1499 gives 2, 1500 gives 3,
		// and 95000 or more stops at 20. Negative points give 0.
		int level = 0;
		while (level < playerLevelPoints.Length && points >= playerLevelPoints[level])
			level++;
		return level;
	}

	public virtual int GetMaxPlayerLevel()
	{
		// The table length, 20, which equals the level Points2Level returns at the top.
		return playerLevelPoints.Length;
	}

	public virtual LevelStaticData GetAssaultData(int stage, int level)
	{
		// No bounds check: a stage or level outside the tables throws IndexOutOfRangeException.
		return stageData[stage].levelData[level];
	}

	// position of the level counted over all the stages
	public virtual int StageAssault2AbsoluteIndex(int stage, int level)
	{
		// Adds the level counts of all earlier stages. With the single 33-level stage, stage 0
		// level 5 gives 5 and stage 1 level 2 gives 35; stages past the table add nothing more.
		int index = level;
		for (int i = 0; i < stage && i < stageData.Length; i++)
			index += stageData[i].levelData.Length;
		return index;
	}

	public virtual int FindBooster(string name)
	{
		// The first booster with that exact name wins; -1 means none.
		for (int i = 0; i < booster.Length; i++)
		{
			if (booster[i].name == name)
				return i;
		}
		return -1;
	}

	// false when the tables were changed since Awake
	public virtual bool CheckCRC()
	{
		return ComputeCRC() == crc;
	}

	private uint ComputeCRC()
	{
		// Serializes every table and the multiplier into one string, then runs the standard
		// reflected CRC-32 over its UTF-8 bytes: start at all ones, apply polynomial 0xEDB88320
		// bit by bit, and invert at the end.
		StringBuilder sb = new StringBuilder();
		AppendTable(sb, new object[] {improvement, projectile, booster, gold, stageData, challengeData, endlessAssaultData, playerLevelPoints, coinPriceMultiplier});
		uint c = 0xFFFFFFFF;
		foreach (byte b in Encoding.UTF8.GetBytes(sb.ToString()))
		{
			c ^= b;
			for (int k = 0; k < 8; k++)
				c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320 : c >> 1;
		}
		return ~c;
	}

	private static void AppendTable(StringBuilder sb, object o)
	{
		// Null values and Unity objects both write a tilde, so their contents never enter the
		// checksum.
		if (o == null || o is UnityEngine.Object)
		{
			sb.Append('~');
		}
		else if (o is Array)
		{
			// Arrays are bracketed, so {1, 2} writes [1;2;] and any nesting stays visible in the
			// text.
			sb.Append('[');
			foreach (object e in (Array)o)
				AppendTable(sb, e);
			sb.Append(']');
		}
		else if (o is string || o is Enum || o.GetType().IsPrimitive)
		{
			// Invariant culture keeps floats such as 0.85 written the same way under any locale;
			// enums write their names.
			sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture)).Append(';');
		}
		else
		{
			// Any other object contributes its public fields in turn, recursively.
			foreach (FieldInfo f in o.GetType().GetFields())
				AppendTable(sb, f.GetValue(o));
		}
	}

	private static Profile.ImprovementData Improvement(string name, float[] values, int[] prices)
	{
		// Pairs values and prices by index, so prices must be at least as long as values. Each
		// level gets its value and its price wrapped in GameVersionInt.
		Profile.ImprovementData data = new Profile.ImprovementData();
		data.name = name;
		data.data = new Profile.ImprovementData.Level[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			data.data[i] = new Profile.ImprovementData.Level();
			data.data[i].value = values[i];
			data.data[i].price = new GameVersionInt(prices[i]);
		}
		return data;
	}

	private static Profile.BoosterData Booster(string name, int data, int price)
	{
		// data is the duration or strike count, and the price is wrapped in GameVersionInt as for
		// improvements.
		Profile.BoosterData booster = new Profile.BoosterData();
		booster.name = name;
		booster.data = data;
		booster.price = new GameVersionInt(price);
		return booster;
	}

	private static Profile.GoldData Gold(string name, string desc, int goldAmount, int multiplier, bool consumable)
	{
		Profile.GoldData gold = new Profile.GoldData();
		gold.name = name;
		gold.desc = desc;
		gold.goldAmount = goldAmount;
		gold.multiplier = multiplier;
		gold.consumable = consumable;
		return gold;
	}

	private static LevelStaticData Reward(LevelStaticData level, Profile.Booster booster, Profile.Projectile projectile)
	{
		// Changes the object and returns it, so the call can wrap a Level call inline in the stage
		// table.
		level.rewardBooster = booster;
		level.rewardProjectile = projectile;
		return level;
	}

	private static LevelStaticData Level(InGameTheme theme, int star1, int star2, int star3, bool offerRate)
	{
		LevelStaticData level = new LevelStaticData();
		level.theme = theme;
		level.offerRate = offerRate;
		// The three star counts, in the order given.
		level.starData = new StarStaticData[] { new StarStaticData { count = star1 }, new StarStaticData { count = star2 }, new StarStaticData { count = star3 } };
		return level;
	}
}

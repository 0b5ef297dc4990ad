/*
 * Holds one player's saved progress and derives game values from it. The profile stores coins,
 * points, statistics, improvement and projectile levels, trophies, booster stock and selection,
 * tutorial flags, settings, and per-stage, per-level and challenge progress. Shop methods check a
 * level or price against the ConstData.instance tables, then charge through Pay, which also adds
 * to a running payment total. Star and won counts walk stageData only up to each stage's
 * currentLevel, and lock states are derived from these counts. The static helpers read the profile
 * returned by SaveData.instance.CurrentProfile(), not the instance they are called on. The
 * challenge arrays stay null until InitChallengeData runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//============================================================
// Profile
//============================================================
[Serializable]
public class Profile
{
    //------------------------------------------------------------
    // Static
    //------------------------------------------------------------
    public static string key = asID.profileKey;
    public static int profileCount = 3;
    /// <summary>
    /// Size of selectedBooster. ResetBoosters clears exactly this many slots, and SelectBoosters
    /// never fills more slots than this, whatever the BOOSTER_SLOT_COUNT level allows.
    /// </summary>
    public static int maxSelectedBoosterCount = 3;
    /// <summary>
    /// While false, AddStat and the AddKillCount overloads do nothing. SetCombo and SetStat still
    /// write.
    /// </summary>
    public static bool statsEnabled = true;
    /// <summary>
    /// FORTRESS_HP levels 0 to 2 select a hit-point value in the level table, and higher levels
    /// select a repair rate. With value 2, level 4 gives the HP of entry 2 and the repair rate of
    /// entry 4.
    /// </summary>
    public static int g_fortressAutoRepairOffset = 2;
    /// <summary>
    /// ARROW_RANGE levels 0 to 3 select a range in the level table, and higher levels select a
    /// slowdown factor. At level 5, ArrowRange uses entry 3 and GetArrowSlowdown uses entry 5.
    /// </summary>
    public static int g_arrowRangeOffset = 3;

    /// <summary>
    /// Each member is an index into property, and COUNT sizes that array. Reordering members
    /// changes which slot each name reads.
    /// </summary>
    public enum Property
    {
        COINS,
        POINTS,
        LAST_REWARD,
        ENDLESS_ASSAULT_BEST_SCORE,
        GOLD_MULTIPLIER,
        FIRST_LEVEL_PLAYED,
        PURCHASE_COUNT,
        BOOSTERS_USED,
        RATED,
        BEST_EA_DAY,
        COUNT
    } ;

    /// <summary>
    /// Each member indexes stat, and COUNT sizes that array. The explicit 11 on ARROW_KILL is the
    /// same value its position already gives. IsComboStat depends on these names.
    /// </summary>
    public enum Stat
    {
        LARGEST_COMBO,
        LARGEST_VIKING_COMBO,
        LARGEST_LARGE_VIKING_COMBO,
        LARGEST_AIRBORNE_COMBO,
        LARGEST_EXPLOSION,
        DEADLIEST_FIREWALL,
        KILLED_TOTAL,
        KILLED_VIKINGS,
        KILLED_LARGE_VIKINGS,
        KILLED_AIRBORNE,
        KILLED_RAM,
        ARROW_KILL = 11,
        ROCK_KILL,
        EXPLOSION_KILL,
        FIREWALL_KILL,
        THUNDERSTRUCK_KILL,
        VIKING_TOWER_DESTROYED,
        KILLED_BARRICADE,
        KILLED_VEHICLE,
        KILLED_TOWER,
        KILLED_WAR_MACHINE,
        KILLED_SHIELD,
        KILLED_RAM_VEHICLE,
        KILLED_TRANSPORT_VEHICLE,
        VEHICLE_KNOCKED_DOWN,
        VEHICLE_KNOCKED_DOWN_ONE_SHOT,
        ARROWS_TOTAL,
        ARROWS_NORMAL,
        ARROWS_FLAK,
        ARROWS_FIRECRACKER,
        ARROWS_POWER,
        ROCK_TOTAL,
        ROCK_STANDARD,
        ROCK_CRUSHER,
        ROCK_EXPLOSIVE,
        ROCK_ROLLING,
        ROCK_MULTI,
        ROCK_HIVE,
        ROCK_PIG,
        ROCK_BURNING,
        ROCK_ANVIL,
        ROCK_BALL,
        ROCK_BELL,
        ROCK_CACTUS,
        ROCK_CAKE,
        ROCK_EGG,
        ROCK_STATUE,
        ROCK_TOMATOE,
        INVASION_COUNT,
        JUMP_KILLS,
        BILLIARD_SHOTS,
        VIKINGS_SQUASHED,
        VIKINGS_CATAPULTED,
        VIKING_PROJECTILE_KILLS,
        ANGRY_VIKING_KILLS,
        GOALS,
        ARROW_NORMAL_HIT_COUNT,
        FORTRESS_DAMAGE,
        AXES_INTERCEPTED,
        ROCKS_INTERCEPTED,
        ROCKS_FRAGMENTED,
        MOST_JUMPED_ROCK_COMBO,
        ENEMY_PROJECTILE_DESTROYED,
        HIGHEST_CATAPULTED_VIKING_COMBO,
        BEST_METEORITE_COMBO,
        SILVER_COINS_PICKED,
        GOLD_COINS_PICKED,
        RUBIES_PICKED,
        COINS_PICKED, //add new under this
        ITEMS_PICKED,
		SHEEPS_RESCUED,
		ASSAULT_COUNT,
		ASSAULT_VICTORY_COUNT,
        COUNT
    } ;

    public enum TransientStat
    {
        WASTED_ITEM,
        WASTED_BOX,
        CHARACTER_ESCAPE,
        AIRBORNE_ESCAPE,
        HOOP_COUNT,
        PIG_KILL,
        WAGON_KILL,
        HIVE_KILL,
        ANGRY_VIKING,
        ANGRY_LARGE_VIKING,
        ANGRY_AIRBORNE_VIKING,
        COUNT
    } ;

    /// <summary>
    /// Each member indexes trophy, which holds a count per trophy. COUNT sizes that array.
    /// </summary>
    public enum Trophy
    {
        REGULAR_HELMET_TROPHY,
        FAST_HELMET_TROPHY,
        RAM_TROPHY,
        CAMOUFLAGE_TROPHY,
        GOLDEN_AXE_TROPHY,
        BOMBER_TROPHY,
        AVIATOR_HELMET_TROPHY,
        AVIATOR_MEDAL_TROPHY,
        DRAGON_EGG_TROPHY,
        BULL_HELMET_TROPHY,
        GIANT_HAMMER_TROPHY,
        STUNTMAN_TROPHY,
        CHICKEN_TROPHY,
        PARAGLIDER_TROPHY,
        SKATER_TROPHY,
        HORN_TROPHY,
        THOR_HAMMER_TROPHY,
        FLOAT_TROPHY,
        GOLD_TROPHY,
        
        DISCO_HELMET_TROPHY,
        BRAID_HELMET_TROPHY,
        THUNDER_HELMET_TROPHY,
        TENTACLE_HELMET_TROPHY,
        UMBRELLA_HELMET_TROPHY,
        ENGLISH_CAP_TROPHY,
        CANDLE_HELMET_TROPHY,
        BUCKET_HELMET_TROPHY,
        SNAIL_HELMET_TROPHY,
        BRAIN_HELMET_TROPHY,
        GIANT_SHIELD_TROPHY,
        PROPELLERHEAD_TROPHY,
        OWL_HELMET_TROPHY,
        KAMIKAZEE_HELMET_TROPHY,
        CHEF_HELMET_TROPHY,
        FOOTBALL_HELMET_TROPHY,
        HUGS_HELMET_TROPHY,
        CUTE_HELMET_TROPHY,
        FRUIT_HELMET_TROPHY,
        DRUMS_TROPHY,
        CLOWN_HELMET_TROPHY,
        
        COUNT
    };

    /// <summary>
    /// Each member indexes booster stock. COUNT also marks an empty slot in selectedBooster.
    /// </summary>
    public enum Booster
    {
        DOUBLE_ARROW_BOOSTER,
        TRIPLE_ARROW_BOOSTER,
        FLAK_ARROW_BOOSTER,
        FIRECRACKER_ARROW_BOOSTER,
        FIRE_ARROW_BOOSTER,
        ARCHERS_ON_FIRE_BOOSTER,
        BERSERKER_PRINCESS_BOOSTER,
        AIRSTRIKE_BOOSTER,
        FORTRESS_REPAIR_BOOSTER,
        SUPER_RUNNER_BOOSTER,
        COUNT
    };
    
    /// <summary>
    /// Indexes settings. The AUDIO slot holds 0 (all audio off), 1 (audio and music on) or 2 (audio
    /// on, music off).
    /// </summary>
    public enum Settings
    {
        AUDIO,
        HAND,
        COUNT
    } ;

    /// <summary>
    /// Indexes projectile levels and ConstData.instance.projectile. COUNT sizes the array, and the
    /// numbered comments mark the values.
    /// </summary>
    public enum Projectile
    {
        EXPLOSIVE, //0
        PIG,
        CRUSHER,
        CACTUS,
        STATUE,
        ROLLING, //5
        RUBBLE,
        BELL,
        BURNING,
        HIVE,
        ANVIL,//10
        COUNT
    };

    /// <summary>
    /// Indexes tutorial, where 0 means not yet seen and any other value means seen.
    /// </summary>
    public enum Tutorial
    {
        ARROW,
        SLINGSHOT,
        ZOOM_PAN,
        RUNNER,
        SQUASH,
        REINFORCEMENTS,
        VIKING_CATAPULT,
        VIKING_PROJECTILE,
        AXE_INTERCEPTION,
        ROCK_INTERCEPTION,
        
        FRAG,
        EXPLOSION,
        RUBBLE,
        HIVE,
        CACTUS,
        
        STATUE,
        PIG,
        GARRY,
        CHASM,
        DOOR01,
        
        SHOP,
        
        BOOSTER_REWARD,
        BOOSTER_LOBBY,
        BOOSTER_INGAME,
        TROPHY_TUTORIAL,
        NEW_PROJECTILE,
        
		COUNT
	} ;

    /// <summary>
    /// Declaration order matters because code compares states with &gt;= and &lt;. "&gt;=
    /// LEVEL_UNLOCKED" covers unlocked, played and won. "&lt; LEVEL_UNLOCKED" covers both locked
    /// states.
    /// </summary>
    public enum PlayState
    {
        BUY_LOCKED,
        COMING_SOON_LOCKED,
        LEVEL_UNLOCKED,
        LEVEL_PLAYED,
        LEVEL_WON
    };

    /// <summary>
    /// Indexes both the improvement levels and the ConstData.instance.improvement level tables.
    /// </summary>
    public enum Improvement
    {
        ARROW_RANGE,
		ARCHER_COUNT,
		GUNNER_COUNT,
		RUNNER_COUNT,

        ARCHER_RELOAD_DELAY,
        RUNNER_SPEED,
        RUNNER_ITEM_COUNT,
        GUNNER_SPEED,

        FORTRESS_HP,
        TRACE_LENGTH_MULT, //9
        SLINGSHOT_RANGE_MULT,
        BOOSTER_SLOT_COUNT,
        GUNNER_OVERHEAT,

        COUNT
    }

    //------------------------------------------------------------
    // Public
    //------------------------------------------------------------
    public SecureInt[] property;
    /// <summary>
    /// Private. It is reached only through GetStat, SetStat, SetCombo and AddStat.
    /// </summary>
    private SecureInt[] stat;
    public SecureInt[] improvement;
    public SecureInt[] projectile;
    public StageData[] stageData;
    /// <summary>
    /// One entry per Tutorial member. OnTutorial sets an entry to 1, and ResetProfile sets it back
    /// to 0.
    /// </summary>
    public int[] tutorial = new int[(int)Tutorial.COUNT];

	/// <summary>
	/// Indexed by Settings. ResetProfile sets both entries to 1.
	/// </summary>
	public int[] settings = new int[(int)Settings.COUNT];
    public SecureInt[] trophy;
    public SecureInt[] booster;
    /// <summary>
    /// Until ResetBoosters runs, every slot holds the default enum value 0, which is
    /// DOUBLE_ARROW_BOOSTER, not the empty marker Booster.COUNT.
    /// </summary>
    public Booster[] selectedBooster = new Booster[maxSelectedBoosterCount];
    /// <summary>
    /// Stays null until InitChallengeData sizes it from ConstData.instance.challengeData.
    /// </summary>
    public PlayState[] challenge;
    /// <summary>
    /// Attempt counts kept parallel to challenge. InitChallengeAttempt rebuilds this array whenever
    /// the lengths differ.
    /// </summary>
    public int[] challengeAttempt;

    /// <summary>
    /// ResetProfile sets this to 0.
    /// </summary>
    public int valid = 0;
    /// <summary>
    /// Sum of every amount charged through Pay since the last ResetAccumulatedPayments.
    /// ResetProfile leaves it unchanged.
    /// </summary>
    private int accumulatedPayment = 0;

    /// <summary>
    /// Fills every SecureInt array with zero-valued instances so later reads and increments find an
    /// object in each slot. stageData and challenge are not created here.
    /// </summary>
    public Profile()
    {
        property = new SecureInt[(int)Property.COUNT];
        for (int i = 0; i < property.Length; i++)
        {
            property[i] = new SecureInt(0);
        }

        stat = new SecureInt[(int)Stat.COUNT];
        for (int i = 0; i < stat.Length; i++)
        {
            stat[i] = new SecureInt(0);
        }

        improvement = new SecureInt[(int)Improvement.COUNT];
        for (int i = 0; i < improvement.Length; i++)
        {
            improvement[i] = new SecureInt(0);
        }
        
        projectile = new SecureInt[(int)Projectile.COUNT];
        for (int i = 0; i < projectile.Length; i++)
        {
            projectile[i] = new SecureInt(0);
        }

        booster = new SecureInt[(int)Booster.COUNT];
        for (int i = 0; i < booster.Length; i++)
        {
            booster[i] = new SecureInt(0);
        }

        trophy = new SecureInt[(int)Trophy.COUNT];
        for (int i = 0; i < trophy.Length; i++)
        {
            trophy[i] = new SecureInt(0);
        }
    }

    //------------------------------------------------------------
    [Serializable]
    public class BoosterData {
        /// <summary>
        /// Shop entry for one booster type, indexed by Booster through ConstData.instance.booster.
        /// </summary>
        public String name;
        public GameObject shopIconPrefab;
        public int data;
        public GameVersionBool enabled = new GameVersionBool(true);
        public GameVersionInt price = new GameVersionInt(0);

        /// <summary>
        /// Returns the unscaled price. ShopBooster multiplies it by coinPriceMultiplier, but
        /// ComputeBoosterValue uses it as is to rank boosters.
        /// </summary>
        public int GetPrice()
        {
            return price.GetValue();
        }
    }

    //------------------------------------------------------------
    [Serializable]
    public class GoldData
    {
        /// <summary>
        /// Shop entry for a coin pack. Nothing in this class reads it.
        /// </summary>
        public string name;
        public string desc;
        public GameObject shopIconPrefab;
        public int goldAmount;
        public int multiplier;
        public bool consumable;
        public GameVersionBool enabled = new GameVersionBool(true);
    }

    //------------------------------------------------------------
    [Serializable]
    public class ImprovementData
    {
        /// <summary>
        /// One row of an improvement's level table. The row's position is the level it describes,
        /// starting at level 0.
        /// </summary>
        [Serializable]
        public class Level
        {
            public float value;
            public GameVersionInt price = new GameVersionInt(0);
            public GameObject iconOverride;
            public string descriptionOverride;
            public int GetPrice()
            {
                return price.GetValue();
            }
        }

        public GameVersionBool enabled = new GameVersionBool(true);
        public String name;
        public GameObject shopIconPrefab;
        /// <summary>
        /// Level rows indexed by level. The highest level a player can reach is data.Length - 1.
        /// </summary>
        public Level[] data;

        /// <summary>
        /// Searches backwards from index, clamped to the last row, for the nearest row with an icon
        /// override. Example: index 5 with 4 rows starts at row 3. It returns null when no row has
        /// an override or the table is empty, because the loop starts at -1.
        /// </summary>
        public GameObject GetIconOverride(int index)
        {
            for (int i = Mathf.Min(index, data.Length - 1); i >= 0; i--)
            {
                if (data[i].iconOverride != null)
                {
                    return data[i].iconOverride;
                }
            }
            return null;
        }

        /// <summary>
        /// Same backward search as GetIconOverride, but it tests against string.Empty. A null
        /// override counts as set and is returned. When nothing is found the result is
        /// string.Empty.
        /// </summary>
        String GetDescriptionOverride(int index)
        {
            for (int i = Mathf.Min(index, data.Length - 1); i >= 0; i--)
            {
                if (data[i].descriptionOverride != string.Empty)
                {
                    return data[i].descriptionOverride;
                }
            }
            return string.Empty;
        }
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    //------------------------------------------------------------

    public int GetProperty(int index)
    {
        // No bounds check is done. An index outside 0 to Property.COUNT - 1 throws
        // IndexOutOfRangeException.
        return (int)property[index];
    }

    public void SetProperty(int index, int newProp)
    {
        property[index] = newProp;
    }

    //------------------------------------------------------------
    public void AddCoins(int coinCount)
    {
        // Unlike AddPoints, the sum is not clamped. A negative coinCount lowers the balance
        // without going through Pay.
        SetCoins(GetProperty((int)Property.COINS) + coinCount);
    }

    public void SetCoins(int coinCount)
    {
        SetProperty((int)Property.COINS, coinCount);
    }

    public int GetCoins()
    {
        return (int)property[(int)Property.COINS];
    }

    //------------------------------------------------------------
    public bool Pay(int price)
    {
        // Charges only when the balance covers the price, and records the charge before
        // subtracting it. Example: 100 coins and a price of 30 leave 70 coins and add 30 to
        // accumulatedPayment. When the balance is too low, neither value changes.
        if ((int)property[(int)Property.COINS] >= price)
        {
            AddAccumulatedPayments(price);
            property[(int)Property.COINS] -= price;
            return true;
        }
        return false;
    }

    //------------------------------------------------------------
    public int GetPlayerLevel()
    {
        // The mapping from points to level lives in ConstData.
        return ConstData.instance.Points2Level(GetPoints());
    }

    //------------------------------------------------------------
    public int GetPoints()
    {
        return (int)property[(int)Property.POINTS];
    }

    //------------------------------------------------------------
    public void AddPoints(int nPoints)
    {
        // check for overflow
        if ((int.MaxValue - (int)property[(int)Property.POINTS]) < nPoints)
        {
            SetPoints(int.MaxValue);
        }
        else
        {
            SetPoints((int)(property[(int)Property.POINTS] + nPoints));
        }
    }

    //------------------------------------------------------------
    public void SetPoints(int nPoints)
    {
        property[(int)Property.POINTS] = nPoints;
    }

    //------------------------------------------------------------
    public Improvement GetLastReward()
    {
        // The stored int is cast back to Improvement without a range check.
        return (Improvement)property[(int)Property.LAST_REWARD].Get();
    }

    //------------------------------------------------------------
    public void SetLastReward(Improvement n)
    {
        property[(int)Property.LAST_REWARD] = (int)n;
    }

    //------------------------------------------------------------
    public bool SetBestEndlessAssaultScore(int score)
    {
        // set new high score
        if (score > (int)property[(int)Property.ENDLESS_ASSAULT_BEST_SCORE])
        {
            property[(int)Property.ENDLESS_ASSAULT_BEST_SCORE] = score;
            return true;
        }
        return false;
    }

    public int GetBestEndlessAssaultScore()
    {
        return property[(int)Property.ENDLESS_ASSAULT_BEST_SCORE];
    }

    //------------------------------------------------------------
    public void SetCombo(int comboType, int comboCount)
    {
        // update combo
        if (comboCount > stat[comboType])
        {
            stat[comboType] = comboCount;
        }
    }

    public void AddKillCount(int killType)
    {
        AddKillCount(killType, 1);
    }

    public void AddKillCount(int killType, int killCount)
    {
        AddStat(killType, killCount);
    }

    public void AddStat(int statType, int count)
    {
        // Writes to the current profile from SaveData, not to this instance. Counts added through
        // another Profile therefore land on the current one.
        if (statsEnabled)
            SaveData.instance.CurrentProfile().stat[statType] += count;
    }
    
    /// <summary>
    /// Uses the member name, so every Stat whose name contains "COMBO" counts, such as
    /// MOST_JUMPED_ROCK_COMBO and BEST_METEORITE_COMBO, plus the two listed explicitly. Renaming a
    /// member changes the result.
    /// </summary>
    public static bool IsComboStat( Stat stat )
    {
        String s = stat.ToString();

        return (s.Contains("COMBO") || stat == Stat.LARGEST_EXPLOSION || stat == Stat.DEADLIEST_FIREWALL);
    }

    /// <summary>
    /// Always Stat.COUNT, since the constructor sizes stat from it.
    /// </summary>
    public int GetStatCount()
    {
        return stat.Length;
    }

    public int GetStat(int nStat)
    {
        return (int)stat[nStat];
    }

    public void SetStat(int nStat, int value)
    {
        // Calls Set on the existing SecureInt rather than assigning a new value to the slot.
        stat[nStat].Set(value);
    }

    public static String GetStatName(Stat nStat)
    {
        return nStat.ToString();
    }

    public static String GetImprovementName(Improvement n)
    {
        return n.ToString();
    }

    /// <summary>
    /// True only when the index is a real improvement, level is inside its table, and level is
    /// above the current one. Example: with 5 rows at level 2, levels 3 and 4 are valid, while 2
    /// and 5 are not. Levels can be skipped.
    /// </summary>
    public bool ValidImprovement(int improvementIndex, int level)
    {
        if (improvementIndex >= 0 && improvementIndex < (int)Improvement.COUNT && level < ConstData.instance.improvement[improvementIndex].data.Length)
            return (int)improvement[improvementIndex] < level;
        return false;
    }

    /// <summary>
    /// Charges the price of the target level's row times coinPriceMultiplier, then jumps straight
    /// to that level. Skipped levels are not charged. The coin check here repeats the one Pay
    /// makes, so Pay always succeeds at this point.
    /// </summary>
    public bool ShopImprovement(int improvementIndex, int level)
    {
        if (ValidImprovement(improvementIndex, level))
        {
            int price = (ConstData.instance.improvement[improvementIndex].data[level].GetPrice() * ConstData.instance.coinPriceMultiplier);
            if (property[(int)Property.COINS] >= price)
            {
                Pay(price);
                SetLevel(improvementIndex, level);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// No range check. Callers such as ShopImprovement and SetMaxLevel validate the level first.
    /// </summary>
    public void SetLevel(int improvementIndex, int level)
    {
        improvement[improvementIndex] = level;
    }

    /// <summary>
    /// Adds one with no cap, so the level can move past the table. GetData handles levels beyond
    /// the table.
    /// </summary>
    public void UpgradeLevel(int improvementIndex)
    {
        improvement[improvementIndex] ++;
    }

    /// <summary>
    /// Only ever raises the level. A lower or equal level is ignored.
    /// </summary>
    public void UpgradeLevel(int improvementIndex, int level)
    {
        if (level > (int)improvement[improvementIndex])
        {
            improvement[improvementIndex] = level;
        }
    }

    public int GetImprovement(int improvementIndex)
    {
        return GetLevel(improvementIndex);
    }

    public int GetLevel(int improvementIndex)
    {
        return improvement[improvementIndex].Get();
    }

    /// <summary>
    /// Does not refund coins.
    /// </summary>
    public void ResetImprovements()
    {
        for (int i = 0; i < improvement.Length; i++)
        {
            improvement[i] = 0;
        }
    }

    //------------------------------------------------------------
    public void SetMaxLevel()
    {
        for (int i = 0; i < improvement.Length; i++)
        {
            SetMaxLevel(i);
        }
    }

    /// <summary>
    /// Sets the last row index of this improvement's table.
    /// </summary>
    public void SetMaxLevel(int improvementIndex)
    {
        SetLevel(improvementIndex, (ConstData.instance.improvement[improvementIndex].data.Length - 1));
    }

    public static Boolean AutorepairEnabled()
    {
        // True when FORTRESS_HP is above the offset. With offset 2, that means level 3 and up.
        int i = (int)SaveData.instance.CurrentProfile().improvement[(int)Improvement.FORTRESS_HP];
        return i > g_fortressAutoRepairOffset;
    }

    /// <summary>
    /// Returns 0 up to the offset. Above it, the table row for the current level is read as a
    /// repair rate. Example: level 4 returns data[4].value.
    /// </summary>
    public static float RepairRate()
    {
        int i = (int)SaveData.instance.CurrentProfile().improvement[(int)Improvement.FORTRESS_HP];
        if (i <= g_fortressAutoRepairOffset)
            return 0.0f;
        ImprovementData.Level[] data = ConstData.instance.improvement[(int)Improvement.FORTRESS_HP].data;
        return data[i].value;
    }

    public static float GetFortressHP()
    {
        // Clamps the level to the offset, so every level from 2 up reads data[2].value as hit
        // points.
        int i = (int)SaveData.instance.CurrentProfile().improvement[(int)Improvement.FORTRESS_HP];
        i = Mathf.Min(i, g_fortressAutoRepairOffset);
        ImprovementData.Level[] data = ConstData.instance.improvement[(int)Improvement.FORTRESS_HP].data;
        return data[i].value;
    }

    /// <summary>
    /// Reads the row at min(level, 3). Levels past the offset keep the range of row 3.
    /// </summary>
    public static float ArrowRange()
    {
        int i = (int)SaveData.instance.CurrentProfile().improvement[(int)Improvement.ARROW_RANGE];
        ImprovementData.Level[] data = ConstData.instance.improvement[(int)Improvement.ARROW_RANGE].data;
        return data[Mathf.Min(i, g_arrowRangeOffset)].value;
    }

    /// <summary>
    /// Returns 1 (no slowdown) up to the offset. Above it, data[level].value is used. Levels are
    /// not clamped to the table length.
    /// </summary>
    public static float GetArrowSlowdown()
    {
        int i = (int)SaveData.instance.CurrentProfile().improvement[(int)Improvement.ARROW_RANGE];
        if (i <= g_arrowRangeOffset)
            return 1.0f;
        ImprovementData.Level[] data = ConstData.instance.improvement[(int)Improvement.ARROW_RANGE].data;
        return data[i].value;
    }

    //------------------------------------------------------------
    public static String GetProjectileName(Projectile n)
    {
        return n.ToString();
    }

    /// <summary>
    /// Same rules as ValidImprovement, applied to ConstData.instance.projectile tables. A purchase
    /// must raise the level and stay inside the table.
    /// </summary>
    public bool ValidProjectile(int projectileIndex, int level)
    {
        if (projectileIndex >= 0 && projectileIndex < (int)Projectile.COUNT && level < ConstData.instance.projectile[projectileIndex].data.Length)
            return (int)projectile[projectileIndex] < level;
        return false;
    }

    /// <summary>
    /// Same flow as ShopImprovement: price of the target row times coinPriceMultiplier, then a
    /// direct jump to that level.
    /// </summary>
    public bool ShopProjectile(int projectileIndex, int level)
    {
        if (ValidProjectile(projectileIndex, level))
        {
            int price = (ConstData.instance.projectile[projectileIndex].data[level].GetPrice() * ConstData.instance.coinPriceMultiplier);
            if (property[(int)Property.COINS] >= price)
            {
                Pay(price);
                SetProjectileLevel(projectileIndex, level);
                return true;
            }
        }
        return false;
    }

    public void SetProjectileLevel(int projectileIndex, int level)
    {
        projectile[projectileIndex] = level;
    }

    public void UpgradeProjectileLevel(int projectileIndex)
    {
        // Adds one with no cap.
        projectile[projectileIndex]++;
    }

    public int GetProjectile(int projectileIndex)
    {
        return GetProjectileLevel(projectileIndex);
    }

    public int GetProjectileLevel(int projectileIndex)
    {
        return projectile[projectileIndex].Get();
    }

    public void ResetProjectiles()
    {
        for (int i = 0; i < projectile.Length; i++)
        {
            projectile[i] = 0;
        }
    }

    //------------------------------------------------------------
    public void SetMaxProjectileLevel()
    {
        for (int i = 0; i < projectile.Length; i++)
        {
            SetMaxProjectileLevel(i);
        }
    }

    public void SetMaxProjectileLevel(int projectileIndex)
    {
        SetProjectileLevel(projectileIndex, (ConstData.instance.projectile[projectileIndex].data.Length - 1));
    }

    //------------------------------------------------------------
    public int GetProjectileCount()
    {
        // Counts projectile types at level 1 or higher. Level 0 means the projectile is not owned.
        int count = 0;
        for (int i = 0; i < projectile.Length; i++)
        {
            if (HasProjectile(i))
                count ++;
        }
        return count;
    }
    //------------------------------------------------------------
    public bool HasProjectile(int projectileIndex)
    {
        return GetProjectileLevel(projectileIndex) > 0;
    }

    //------------------------------------------------------------
    public int GetMaxProjectileCount()
    {
        // Always Projectile.COUNT, owned or not.
        return projectile.Length;
    }

    /// <summary>
    /// Sums the levels of all projectile types.
    /// </summary>
    public int ProjectileTotalLevelCount()
    {
        int count = 0;
        for (int i = 0; i < projectile.Length; i++)
        {
            count += GetProjectileLevel(i);
        }
        return count;
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    //------------------------------------------------------------
    public int ComputeAssaultWonCount()
    {
        // Visits stages that are unlocked or later and have levels. In each one it counts unlocked
        // levels ("revealed") and adds won ones. As soon as the revealed count exceeds the stage's
        // currentLevel, the whole method returns. Example: with currentLevel 1, the method stops
        // after the second unlocked level of the first qualifying stage, and later stages are not
        // visited.
        int count = 0;

        for (int i = 0; i < stageData.Length; ++i)
        {
            StageData sD = stageData[i];
            if (sD.state >= PlayState.LEVEL_UNLOCKED && sD.levelData != null)
            {
                int revealedAssaults = 0;
                for (int j = 0; j < sD.levelData.Length; ++j)
                {
                    LevelData lD = sD.levelData[j];
                    if (lD.state >= PlayState.LEVEL_UNLOCKED)
                    {
                        if (lD.state >= PlayState.LEVEL_WON)
                        {
                            count++;
                        }

                        if (++revealedAssaults > sD.currentLevel)
                        {
                            return count;
                        }
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Starts from the challenge stars, then adds the set stars of each unlocked level. It walks
    /// levels with the same revealed counter and early return as ComputeAssaultWonCount, so stages
    /// after the first one that reaches its cutoff add nothing. The star loop reads exactly three
    /// entries.
    /// </summary>
    public int ComputeStarCount()
    {
        int starCount = ComputeChallengeStarCount();

        for (int i = 0; i < stageData.Length; ++i)
        {
            StageData sD = stageData[i];
            if (sD.state >= PlayState.LEVEL_UNLOCKED && sD.levelData != null)
            {
                int revealedAssaults = 0;
                for (int j = 0; j < sD.levelData.Length; ++j)
                {
                    LevelData lD = sD.levelData[j];
                    if ( lD.state >= PlayState.LEVEL_UNLOCKED)
                    {
                        for (int k = 0; k < 3; ++k)
                        {
                            if (lD.stars[k])
                            {
                                starCount++;
                            }
                        }

                        ++revealedAssaults;

                        if (revealedAssaults > sD.currentLevel)
                        {
                            return starCount;
                        }
                    }
                }
            }
        }
        
        return starCount;
    }

	public bool GetStarAchieved(int stageIndex, int assaultIndex, int starIndex)
    {
        // Out-of-range stage or assault indexes, locked stages and locked levels all return false.
        // starIndex is passed straight to the stars array.
        if (stageIndex < 0 || assaultIndex < 0 || stageIndex >= stageData.Length)
        {
            return false;
        }

        StageData sD = stageData[stageIndex];
        if (sD.state >= PlayState.LEVEL_UNLOCKED && sD.levelData != null)
        {
            if (assaultIndex >= sD.levelData.Length)
            {
                return false;
            }

            LevelData lD = sD.levelData[assaultIndex];
            if (lD.state >= PlayState.LEVEL_UNLOCKED)
            {
                return lD.stars[starIndex];
            }
        }

        return false;
    }
    
    /// <summary>
    /// Each challenge in state LEVEL_WON adds one star. Needs challenge to be initialized.
    /// </summary>
    public int ComputeChallengeStarCount()
    {
        int starCount = 0;

        for (int i = 0; i < challenge.Length; ++i)
        {
            if (challenge[i] == PlayState.LEVEL_WON)
                ++starCount;
        }

        return starCount;
    }

    /// <summary>
    /// Single-stage form of the ComputeStarCount walk: unlocked levels only, stopping once the
    /// revealed count passes currentLevel. The result does not include challenge stars.
    /// </summary>
    public int ComputeStageStarCount(int iStage)
    {
        int starCount = 0;

        if (iStage >= stageData.Length)
        {
            return 0;
        }

        StageData sD = stageData[iStage];
        if (sD.state >= PlayState.LEVEL_UNLOCKED && sD.levelData != null)
        {
            int revealedAssaults = 0;
            for (int i = 0; i < sD.levelData.Length; ++i)
            {
                LevelData lD = sD.levelData[i];
                if (lD.state >= PlayState.LEVEL_UNLOCKED)
                {
                    for (int j = 0; j < 3; ++j)
                    {
                        if (lD.stars[j])
                        {
                            starCount++;
                        }
                    }

                    revealedAssaults++;
                    if (revealedAssaults > sD.currentLevel)
                    {
                        return starCount;
                    }
                }
            }
        }

        return starCount;
    }

    //------------------------------------------------------------


    //------------------------------------------------------------
    //------------------------------------------------------------
    //------------------------------------------------------------
    public int ComputeLevelCount()
    {
        // Unlike the star counts, this has no currentLevel cutoff. It counts every won level in
        // every unlocked stage and skips null level entries.
        int count = 0;

        for (int i = 0; i < stageData.Length; ++i)
        {
            StageData sD = stageData[i];
            if (sD.state >= PlayState.LEVEL_UNLOCKED && sD.levelData != null)
            {
                for (int j = 0; j < sD.levelData.Length; ++j)
                {
                    if (sD.levelData[j] != null && sD.levelData[j].state >= PlayState.LEVEL_WON)
                    {
                        count++;
                    }
                }
            }
        }

        return count;
    }

    //------------------------------------------------------------
    //------------------------------------------------------------
    //------------------------------------------------------------
    public bool GetStageUnlocked(int stageIndex)
    {
        // True only for LockState.UNLOCKED.
        return GetStageLockState(stageIndex) == ConstData.LockState.UNLOCKED;
    }

    public ConstData.LockState GetStageLockState(int stageIndex)
    {
        // Index checks against both the ConstData table and the profile's stageData. Any index
        // outside either reports COMING_SOON_LOCKED.
        if (stageIndex < 0 || stageIndex >= ConstData.instance.stageData.Length || stageIndex >= stageData.Length)
        {
            return ConstData.LockState.COMING_SOON_LOCKED;
        }

        // A lock set in ConstData takes priority over the profile's own state.
        if (ConstData.instance.stageData[stageIndex].lockState != ConstData.LockState.UNLOCKED)
        {
            return ConstData.instance.stageData[stageIndex].lockState;
        }

        int minStars = ConstData.instance.stageData[stageIndex].minStars;

        // A negative minStars marks the stage as not yet available, whatever the stars.
        if (minStars < 0)
            return ConstData.LockState.COMING_SOON_LOCKED;
        
        switch(stageData[stageIndex].state)
        {
            case PlayState.BUY_LOCKED:
                return ConstData.LockState.BUY_LOCKED;
            case PlayState.COMING_SOON_LOCKED:
                return ConstData.LockState.COMING_SOON_LOCKED;
            default:break;
        }

        // Compares the profile-wide total, including challenge stars, with the stage's threshold.
        // Example: minStars 30 with 28 stars gives WON_STARS_LOCKED.
        int starCount = ComputeStarCount();
        return (starCount >= ConstData.instance.stageData[stageIndex].minStars) ? ConstData.LockState.UNLOCKED : ConstData.LockState.WON_STARS_LOCKED;
    }

    public bool GetLevelUnlocked(int stageIndex, int levelIndex)
    {
        return GetLevelLockState(stageIndex, levelIndex) == ConstData.LockState.UNLOCKED;
    }

    public ConstData.LockState GetLevelLockState(int stageIndex, int levelIndex)
    {
        // A stage index past the profile's stages, or a level index past that stage's levels,
        // reports COMING_SOON_LOCKED.
        if (stageIndex >= stageData.Length || levelIndex >= stageData[stageIndex].levelData.Length)
        {
            return ConstData.LockState.COMING_SOON_LOCKED;
        }
        switch (stageData[stageIndex].levelData[levelIndex].state)
        {
            case PlayState.BUY_LOCKED:
                return ConstData.LockState.BUY_LOCKED;
            case PlayState.COMING_SOON_LOCKED:
                return ConstData.LockState.COMING_SOON_LOCKED;
            default:break;
        }

        // Only levels up to the stage's currentLevel report UNLOCKED; later ones report
        // WON_STARS_LOCKED.
        return ((stageData[stageIndex].currentLevel < levelIndex) ? ConstData.LockState.WON_STARS_LOCKED : ConstData.LockState.UNLOCKED);
    }

    /// <summary>
    /// Creates the challenge array only when it is null, with every entry LEVEL_UNLOCKED. An
    /// existing array is kept even if ConstData now lists a different number of challenges. The
    /// attempts array is then brought to the same length.
    /// </summary>
    public void InitChallengeData()
    {
        if (challenge == null)
        {
            challenge = new PlayState[ConstData.instance.challengeData.Length];
            for (int i = 0; i < challenge.Length; ++i)
            {
                challenge[i] = PlayState.LEVEL_UNLOCKED;
            }
        }
        InitChallengeAttempt();
    }

    public void InitChallengeAttempt()
    {
        // When the lengths differ, the array is rebuilt and all earlier attempt counts are lost.
        // challenge must be non-null.
        if (challengeAttempt == null || challengeAttempt.Length != challenge.Length)
        {
            challengeAttempt = new int[challenge.Length];
            for (int i = 0; i < challengeAttempt.Length; ++i)
            {
                challengeAttempt[i] = 0;
            }
        }
    }

    /// <summary>
    /// Indexes outside challenge are ignored. The resize check runs first so the increment cannot
    /// index past a stale attempts array.
    /// </summary>
    public void AddChallengeAttempt(int challengeIndex)
    {
        if (challengeIndex >= 0 && challengeIndex < challenge.Length)
        {
            InitChallengeAttempt();
            challengeAttempt[challengeIndex]++;
        }
    }

    //------------------------------------------------------------
    public bool GetTutorial(Tutorial tut)
    {
        // Any nonzero entry counts as seen.
        return tutorial[(int)tut] != 0;
    }

    /// <summary>
    /// The tutorial is marked seen with 1 whether or not it was skipped. Entries that are already
    /// nonzero are left as they are.
    /// </summary>
    public void OnTutorial(Tutorial tut, bool skipped)
    {
        int index = (int)tut;
        if (tutorial[index] == 0)
        {
            tutorial[index] = 1;
        }
    }

    //------------------------------------------------------------
    public bool AudioEnabled()
    {
        // True for both 1 and 2, so audio stays on while only music is muted.
        return settings[(int)Settings.AUDIO] > 0;
    }

    public bool MusicEnabled()
    {
        // Only value 1 means music is on.
        return settings[(int)Settings.AUDIO] == 1;
    }

    public void SetMusicEnabled(bool b)
    {
        // Music can only change while audio is on. Example: at 0, SetMusicEnabled(true) leaves 0.
        if (AudioEnabled())
        {
            int value = b ? 1 : 2;
            if (value != settings[(int)Settings.AUDIO])
            {
                settings[(int)Settings.AUDIO] = value;
            }
        }
    }

    public void SetAudioEnabled(bool b)
    {
        // Turning audio on always stores 1, so music also comes back on.
        int value = b ? 1 : 0;
        if (value != settings[(int)Settings.AUDIO])
        {
            settings[(int)Settings.AUDIO] = value;
        }
    }

    public bool IsRightHanded()
    {
        // Any positive value means right-handed. ResetProfile stores 1.
        return settings[(int)Settings.HAND] > 0;
    }

    public void SetRightHanded(bool b)
    {
        settings[(int)Settings.HAND] = b ? 1 : 0;
    }

    //------------------------------------------------------------
    [Serializable]
    public class LevelData
    {
        /// <summary>
        /// Saved result for one level (assault) of a stage.
        /// </summary>
        public int bestScore;

        // SERIALIZABLE ONLY
        public PlayState state = PlayState.LEVEL_UNLOCKED;
        /// <summary>
        /// Star flags for this level. The star counters in Profile read exactly three of them.
        /// </summary>
        public bool[] stars = new bool[3];
        public int attempts = 0;

        /// <summary>
        /// Returns the level to LEVEL_UNLOCKED with no stars, score or attempts. The stars array is
        /// kept and cleared in place.
        /// </summary>
        public void Reset()
        {
            state = PlayState.LEVEL_UNLOCKED;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = false;
            }
            bestScore = 0;
            attempts = 0;
        }
        
        public int GetStarCount()
        {
            int count = 0;
            for (int i = 0; i < stars.Length; i++)
            {
                count += stars[i] ? 1 : 0;
            }
            return count;
        }
        
        /// <summary>
        /// Returns the size of the stars array, not how many stars are set.
        /// </summary>
        public int TotalStars()
        {
            return stars.Length;
        }
    }

    //------------------------------------------------------------
    [Serializable]
    public class StageData
    {
        /// <summary>
        /// Levels of the stage, in play order. The star and won counts only look at the first
        /// currentLevel + 1 unlocked ones.
        /// </summary>
        public LevelData[] levelData;
        public PlayState state = PlayState.LEVEL_UNLOCKED;
        /// <summary>
        /// Progress counter. OnNextLevel raises it, GetLevelLockState unlocks levels up to it, and
        /// ComputeScore sums scores below it.
        /// </summary>
        public SecureInt currentLevel = new SecureInt(0);
        public SecureInt bestScore = new SecureInt(0);

        /// <summary>
        /// Resets levels in place and skips null entries. The stage becomes LEVEL_UNLOCKED again
        /// with zero progress and score.
        /// </summary>
        public void Reset()
        {
            state = PlayState.LEVEL_UNLOCKED;
            if (levelData != null)
            {
                for (int i = 0; i < levelData.Length; i++)
                {
                    if (levelData[i] != null)
                    {
                        levelData[i].Reset();
                    }
                }
            }
            currentLevel = 0;
            bestScore = 0;
        }

        public Boolean OnNextLevel()
        {
            // Advances while currentLevel is below levelData.Length, so it can end one past the
            // last index. Example: with 5 levels it counts up to 5, then returns false.
            if ((int)currentLevel < levelData.Length)
            {
                ++currentLevel;
                return true;
            }
            else
            {
                return false;
            }
        }

        public Boolean StageComplete()
        {
            if (levelData == null)
            {
                return false;
            }
            // Complete means progress has reached the last index and the last level is won.
            // Reaching the last index without winning that level is not enough.
            int maxLevel = levelData.Length - 1;
            return ((int)currentLevel >= maxLevel) && (levelData[maxLevel].state >= PlayState.LEVEL_WON);
        }

        public float GetStageCompletionFactor()
        {
            if (StageComplete())
            {
                return 1f;
            }
            // Progress fraction, capped at 0.975 until the stage is complete. Example: 4 of 5
            // gives 0.8, and 5 of 5 with the last level not won gives 0.975 instead of 1.
            return Mathf.Min((float)((int)currentLevel) / (float)levelData.Length, 0.975f);
        }

        public int ComputeScore()
        {
            int score = 0;
            if (levelData != null)
            {
                // Sums best scores of the first currentLevel levels. At currentLevel ==
                // levelData.Length this covers every level.
                for (int i = 0; i < (int)currentLevel; ++i)
                {
                    score += levelData[i].bestScore;
                }
            }

            return score;
        }

    }

    //------------------------------------------------------------
    public bool OnLevelWon(int stageIndex, int levelIndex, int boosterCount)
    {
        // Marks the level won and returns true only the first time. Stars, score and the stage's
        // currentLevel are not changed here.
        LevelData lD = stageData[stageIndex].levelData[levelIndex];

        if (lD.state != PlayState.LEVEL_WON)
        {
            lD.state = PlayState.LEVEL_WON;
            return true;
        }
        return false;
    }

    //------------------------------------------------------------
    public int GetLastWonAssaultIndex()
    {
        // Scans stages from last to first. Inside each unlocked stage it scans down from
        // min(currentLevel, last index) and converts the first won level it finds into an absolute
        // index through ConstData. It returns -1 when nothing is won.
        int total = ComputeChallengeStarCount();
        for (int i = stageData.Length - 1; i >= 0; --i)
        {
            StageData sD = stageData[i];
            if (sD.state >= PlayState.LEVEL_UNLOCKED && sD.levelData != null)
            {
                int max = Mathf.Min((int)sD.currentLevel, sD.levelData.Length - 1);
                for (int j = max; j >= 0; --j)
                {
                    if (sD.levelData[j].state >= PlayState.LEVEL_WON)
                    {
                        return ConstData.instance.StageAssault2AbsoluteIndex(i, j);
                    }
                }
            }
        }
        return -1;
    }

    //------------------------------------------------------------
    public void AddAccumulatedPayments(int amount)
    {
        // Called by Pay on every successful charge. Direct calls add without touching coins.
        accumulatedPayment += amount;
    }

    //------------------------------------------------------------
    public int GetAccumulatedPayments()
    {
        return accumulatedPayment;
    }

    //------------------------------------------------------------
    public void ResetAccumulatedPayments()
    {
        accumulatedPayment = 0;
    }

    //------------------------------------------------------------
    public void SendKontagentEvent(string n, Dictionary<string, string> dict)
    {
        // Adds two keys to the caller's dictionary before sending a custom analytics event: "l"
        // with the won-assault count and "data" with a JSON string holding the star total.
        // Dictionary.Add throws if either key is already present.
        dict.Add("l", ComputeAssaultWonCount().ToString());
        dict.Add("data", "{\"star_ranking\": \"" + ComputeStarCount().ToString() + "\"}");
        KontagentBinding.customEvent(n, dict);
    }

public static float GetGunnerReloadSpeedFactor() {

		// Combines the GUNNER_COUNT and GUNNER_SPEED levels into a 0 to 1 factor: the sum of the
		// two levels over the sum of the two table lengths. Example: levels 3 and 4 with tables of
		// 4 and 5 rows give 7/9, about 0.78. Because the top level is length - 1, fully upgraded
		// stays below 1.
		Profile profile = SaveData.instance.CurrentProfile();
		int overload = profile.improvement[(int)Improvement.GUNNER_COUNT] + profile.improvement[(int)Improvement.GUNNER_SPEED];
		int maxOverload = (ConstData.instance.improvement[(int)Improvement.GUNNER_COUNT].data.Length + ConstData.instance.improvement[(int)Improvement.GUNNER_SPEED].data.Length);
		return Mathf.Clamp01( Convert.ToSingle(overload) / Convert.ToSingle(maxOverload));
    }

public void ResetProfile() 
{
	// Returns the profile to a new-game state. Counters, levels, tutorials, trophies and boosters
	// go back to zero, and the booster selection is emptied. Challenges and stages become
	// LEVEL_UNLOCKED, and both settings become 1.
	valid = 0;
	for (int i = 0; i < property.Length; i++) {
		property[i] = 0;
	}
	for (int i = 0; i < improvement.Length; i++) {
		improvement[i] = 0;
	}
	for (int i = 0; i < projectile.Length; i++) {
		projectile[i] = 0;
	}
	for (int i = 0; i < stat.Length; i++) {
		stat[i] = 0;
	}
	for (int i = 0; i < tutorial.Length; i++) {
		tutorial[i] = 0;
	}
	ResetTrophies();
	ResetBoosters();

	// Runs first so challenge and challengeAttempt are non-null and the same length before the
	// loop indexes both.
	InitChallengeData();

	for (int i = 0; i < challenge.Length; ++i)
	{
		challenge[i] = PlayState.LEVEL_UNLOCKED;
		challengeAttempt[i] = 0;
	}

	// Stages are reset in place. A null stageData or a null stage entry is skipped.
	if (stageData != null)
	{
		for (int i = 0; i < stageData.Length; i++)
		{
			if (stageData[i] != null)
			{
				stageData[i].Reset();
			}
		}
	}
	settings[(int)Settings.AUDIO] = 1;
	settings[(int)Settings.HAND] = 1;
}

//------------------------------------------------------------
//------------------------------------------------------------
//------------------------------------------------------------
  
	public static float GetData(Improvement improv)
	{
		// Reads the current profile's level for this improvement from its table. Past the table it
		// extrapolates exactly one step from the last two rows. Example: values 1.0, 1.5, 2.0 at
		// level 5 give 2.0 + 0.5 = 2.5. A single-row table returns that row.
		int index = (int) improv;
		int improvLevel = (int)SaveData.instance.CurrentProfile().improvement[index];
		ImprovementData.Level[] data = ConstData.instance.improvement[index].data;
		if (improvLevel >= data.Length)
		{
			if (data.Length > 1)
			{
				float delta = data[data.Length - 1].value - data[data.Length - 2].value;
				return (data[data.Length - 1].value + delta);
			}
			else
			{
				return data[0].value;
			}
		}
		return data[improvLevel].value;
	}
    //------------------------------------------------------------
    public static int GetImprovementLevel(Improvement improv)
    {
        // Reads the current profile from SaveData, not an instance.
        return (int)SaveData.instance.CurrentProfile().improvement[(int)improv];
    }

	//------------------------------------------------------------
	//------------------------------------------------------------
	//------------------------------------------------------------
	public void ResetTrophies()
	{
		for (int i = 0; i < trophy.Length; i++)
		{
			trophy[i] = 0;
		}
	}


	//------------------------------------------------------------
    public void GetTrophy(Trophy trophyID)
    {
        // Adds the trophy through AddTrohphy. It returns nothing.
        AddTrohphy(trophyID);
    }

	//------------------------------------------------------------
    public void AddTrohphy(Trophy trophyID)
    {
        // Trophies are counted, so the same trophy can be earned several times.
        trophy[(int)trophyID]++;
    }

	//------------------------------------------------------------
	public bool HasTrophy(Trophy trophyID)
    {
        // Owned means a count of at least one.
        return trophy[(int)trophyID] > 0;
    }

	//------------------------------------------------------------
    public bool HasAnyTrophy() 
    {
        for (int i = 0; i < trophy.Length; i++)
        {
            if (HasTrophy((Trophy)i))
            {
                return true;
            }
        }
        return false;
    }

	//------------------------------------------------------------
	public int TotalTrophyCount()
    {
        // Always Trophy.COUNT, owned or not.
        return trophy.Length;
    }

	
	//------------------------------------------------------------
	public int OwnedTrophyCount()
    {
        // Counts distinct owned trophy types. Repeats of one trophy add nothing.
        int count = 0 ;
        
        for (int i = 0; i < trophy.Length; ++i)
        {
            if ( HasTrophy((Trophy)i))
            {
                count++;
            }
        }
        
        return count;
    }

	//------------------------------------------------------------
	//------------------------------------------------------------
	//------------------------------------------------------------
	public static String GetBoosterName(Booster n)
	{
		return n.ToString();
	}

	//------------------------------------------------------------
	public bool ShopBooster(int boosterIndex, int level)
	{
		// Price is the base booster price times coinPriceMultiplier. A successful purchase adds
		// exactly one to stock. The level argument plays no part.
		int price = (ConstData.instance.booster[boosterIndex].GetPrice() * ConstData.instance.coinPriceMultiplier);
		if (property[(int)Property.COINS] >= price)
		{
			Pay(price);
			AddBooster(boosterIndex);
			return true;
		}
		return false;
	}

	//------------------------------------------------------------
	public void AddBooster(int boosterIndex)
	{
		booster[boosterIndex]++;
	}

	//------------------------------------------------------------
	public bool UseBooster(int boosterIndex)
	{
		// With stock at zero it returns false, and SaveData is not notified. Otherwise
		// SaveData.instance.OnBooster() runs before the stock drops by one.
		if ( (int)booster[boosterIndex] > 0 )
		{
			SaveData.instance.OnBooster();
			booster[boosterIndex]--;
			return true;
		}
		return false;
	}

	//------------------------------------------------------------
	public int GetBoosterCount()
	{ 
		// This overload returns the number of booster types (Booster.COUNT). The overload taking
		// an index returns the stock of one type.
		return booster.Length; 
	}
	
	//------------------------------------------------------------
	public int GetBoosterCount( int boosterIndex )
	{
		return (int)booster[boosterIndex]; 
	}

	//------------------------------------------------------------
	public void SetBoosterCount( int boosterIndex, int count )
	{
		booster[boosterIndex].Set(count);
	}

	//-------------------------------------------------------------------------------------
    public int ComputeTotalBoosterCount()
	{
		// Total stock across all booster types.
		int boosterCount = 0;
		for (int i = 0; i < GetBoosterCount(); ++i)
		{
			boosterCount += GetBoosterCount(i);
		}
		return boosterCount;
    }

	//------------------------------------------------------------
	public void ResetBoosters()
	{
		// Clears stock and marks every selection slot empty with Booster.COUNT.
		for (int i = 0; i < booster.Length; i++)
		{
			booster[i] = 0;
		}
		for (int i = 0; i < maxSelectedBoosterCount; i++)
		{
			selectedBooster[i] = Booster.COUNT;
		}
	}

	//-------------------------------------------------------------------------------------
	public int GetBoosterTypeCount()
	{
		// Counts the types with at least one in stock.
		int count = 0;

		for (int i = 0; i < booster.Length; ++i)
		{
			if ((int)booster[i] > 0)
			{
				++count;
			}
		}
		return count;
	}

	//-------------------------------------------------------------------------------------
	public static bool CheckDisabledBoosters(int boosterIndex, Booster[] disabledBoosters)
	{
		// True means allowed. A null list allows every booster.
		if (disabledBoosters != null)
		{
			for (int i = 0; i < disabledBoosters.Length; ++i)
			{
				if (boosterIndex == (int)disabledBoosters[i])
				{
					return false;
				}
			}
		}
		return true;
	}

	//-------------------------------------------------------------------------------------
	private bool CheckValidBooster(int boosterIndex, Booster[] disabledBoosters)
	{
		// A booster qualifies when its index is a real type, it is in stock, and it is not
		// disabled.
		if (boosterIndex < 0 || boosterIndex >= (int)Booster.COUNT || (int)booster[boosterIndex] <= 0)
		{
			return false;
		}
		return CheckDisabledBoosters(boosterIndex, disabledBoosters);
	}

	//-------------------------------------------------------------------------------------
	public bool CheckValidBoosterSlot(int slot, Booster boosterIndex)
	{
		// The empty marker always fits a slot. Any other booster fits only when no other slot
		// already holds it, so a slot may keep its own current value.
		if (boosterIndex == Booster.COUNT)
		{
			return true;
		}

		for (int i = 0; i < selectedBooster.Length; i++)
		{
			if (i != slot && boosterIndex == selectedBooster[i])
			{
				return false;
			}
		}
		return true;
	}

	//-------------------------------------------------------------------------------------
	private int ComputeBoosterValue(int boosterIndex)
	{
		// Unscaled price, used by SelectBoosters to prefer the most expensive booster.
		return ConstData.instance.booster[boosterIndex].GetPrice();
	}

	//-------------------------------------------------------------------------------------
	public void SelectBoosters()
	{
		// Same as SelectBoosters with no booster disabled.
		SelectBoosters(null);
	}

	//-------------------------------------------------------------------------------------
	public int GetSelectedBoosterCount()
	{
		// Counts slots not holding Booster.COUNT.
		int count = 0;
		for (int i = 0; i < selectedBooster.Length; i++)
		{
			if (selectedBooster[i] != Booster.COUNT)
			{
				count++;
			}
		}
		return count;
	}
	
	//-------------------------------------------------------------------------------------
	public void SelectBoosters(Booster[] disabledBoosters)
	{
		// Slots allowed = BOOSTER_SLOT_COUNT level + 1. The first pass empties slots beyond the
		// allowance, slots whose booster is out of stock or disabled, and duplicates. With slots 0
		// and 1 both holding X, slot 0 is emptied because slot 1 has X, and slot 1 then stays.
		int upgradedSelectedBoosterCount = GetImprovement((int)Improvement.BOOSTER_SLOT_COUNT) + 1;

		// check for disabled boosters
		for (int i = 0; i < selectedBooster.Length; i++)
		{
			if (selectedBooster[i] != Booster.COUNT)
			{
				// not enough slots or no more booster
				if ((i >= upgradedSelectedBoosterCount )|| !CheckValidBooster((int)selectedBooster[i], disabledBoosters) || !CheckValidBoosterSlot(i, selectedBooster[i]))
				{
					selectedBooster[i] = Booster.COUNT;
				}
			}
		}

		// Fills at most the array size (3) or the allowance, whichever is smaller.
		int boosterCount = Mathf.Min(selectedBooster.Length, upgradedSelectedBoosterCount);

		// fill juste what the player is allowed to have given its upgrade level
		for (int i = 0; i < boosterCount; i++)
		{
			if (selectedBooster[i] == Booster.COUNT)
			{
				// selected highest possible booster available
				int selectedIndex = (int)Booster.COUNT;
				// Picks the highest-priced valid booster not already in another slot. Because the
				// test is >=, a tie goes to the later index. When nothing qualifies, the slot
				// stays Booster.COUNT.
				int selectedValue = int.MinValue;
				for (int j = 0; j < (int)Booster.COUNT; j++)
				{
					if (CheckValidBooster(j, disabledBoosters) && CheckValidBoosterSlot(i, (Booster)j))
					{
						int boosterValue = ComputeBoosterValue(j);
						if (boosterValue >= selectedValue)
						{
							selectedValue = boosterValue;
							selectedIndex = j;
						}
					}
				}
				selectedBooster[i] = (Booster)selectedIndex;
			}
		}
	}

	//-------------------------------------------------------------------------------------
	public int GetLastAssaultIndex()
	{
		// Sums currentLevel over unlocked stages. The final pass with i equal to stageData.Length
		// reads no element, because GetStageLockState reports that index as COMING_SOON_LOCKED.
		int index = 0;
		for (int i = 0; i <= stageData.Length; i++)
		{
			if (GetStageUnlocked(i))
			{
				index += (int)stageData[i].currentLevel;
			}
		}
		return index;
	}
}

/*
 * Scripts a set of spring level sequences as coroutines. Each one takes the scene as self_ and
 * steps it through setup, waits and spawning. A sequence first configures rock and wind lists,
 * per-type rewards and camouflage, then gives spawn tables to the VikingSpawnPoint singleton and
 * sizes the progress bar from the same duration. Phases are chained with yield return, so each
 * phase starts only after the previous wait, awaited box carrier or wave coroutine completes.
 * GlobalObj, ConstData, SaveData and SceneDefs supply level indices, star data, upgrades and wait
 * helpers. Every sequence ends by setting assaultState to FINAL_WAVE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SpringScene : TutorialScene {
    /// <summary>
    /// Runs an opening box carrier, then a 75-second timed phase around a goal obstacle. It then
    /// calls MatchEnd on the obstacle and goes through two threat waits, with one extra spawn
    /// between them.
    /// </summary>
    private IEnumerator GoalObstacleLevel(SpringScene self_) {
        self_.DefRockSetup();
        GameObject goalObj = GameObject.Find("Goal_Vikings_Obstacle");
        GoalObstacle goalObstacle = null;
        // Any of three cases leaves maxGoalCount untouched: no object with that name, no
        // GoalObstacle component on it, or a negative stage or level index. Otherwise the count
        // comes from starData[0] of the current level, which needs at least one star entry.
        if (goalObj) { goalObstacle = (GoalObstacle)goalObj.GetComponent(typeof(GoalObstacle)); if (goalObstacle && GlobalObj.instance.currentStageIndex >= 0 && GlobalObj.instance.currentLevelIndex >= 0) goalObstacle.maxGoalCount = ConstData.instance.stageData[GlobalObj.instance.currentStageIndex].levelData[GlobalObj.instance.currentLevelIndex].starData[0].count; }
        self_.SetWindDataList(new WindData[] { new WindData(WindType.FROM_FORTRESS_HURICANE, 5f, 5f) }, ListChangeMode.NO_CHANGE);
        self_.SetProgressBarVikingCount(4, new VikingSpawnPoint.VikingType[] { VikingSpawnPoint.VikingType.REGULAR_WARRIOR, VikingSpawnPoint.VikingType.FAST_WARRIOR }, 0.15f);
        // Awaiting the carrier coroutine holds the level here until it finishes. Of its five
        // rewards, three are FAST_WARRIOR.
        yield return self_.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(1f, 2f), new Box.Reward[] { Box.Reward.REGULAR_WARRIOR, Box.Reward.FAST_WARRIOR, Box.Reward.FAST_WARRIOR, Box.Reward.FAST_WARRIOR, Box.Reward.GOLD_COIN }, self_.ComputeBoxCarrierSpeedMult()));
        // Pauses for the shared pick time plus 6.5 seconds. For example, a pick time of 2 gives an
        // 8.5-second pause.
        yield return new WaitForSeconds(SceneDefs.g_WaitForPickTime + 6.5f);
        // The single NO_CHANGE hurricane entry is replaced by five entries picked with
        // RANDOM_FROM_LIST for the timed phase.
        self_.SetWindDataList(new WindData[] { new WindData(WindType.SOFT_BREEZE, 3f, 4f), new WindData(WindType.TO_FORTRESS_SOFT, 8f, 12f), new WindData(WindType.TO_FORTRESS_STRONG, 8f, 12f), new WindData(WindType.FROM_FORTRESS_SOFT, 8f, 12f), new WindData(WindType.FROM_FORTRESS_STRONG, 8f, 12f) }, ListChangeMode.RANDOM_FROM_LIST);
        VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.RAM_02, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER);
        VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.LARGE_VIKING, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_GOLD);
        // duration feeds both spawn tables, the progress bar and the wait below, so one edit here
        // keeps all of them in step.
        float duration = 75f;
        self_.InitCamouflage(10, SpringScene.springDayCamouflage);
        VikingSpawnPoint.instance.SetupVehiclePrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(4, 5, duration, 0f, false) });
        // Sets up prefab indices 0, 1 and 2 with counts 20, 4 and 2. Only the last two entries
        // pass the optional sixth argument (9 and 0).
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 20, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(1, 4, duration, 1.5f, false, 9), new VikingSpawnPoint.PrefabSetupData(2, 2, duration, 1.5f, false, 0) });
        self_.SetProgressBarTime(duration, 0.95f);
        yield return new WaitForSeconds(duration);
        // The implicit Unity bool check skips MatchEnd when no obstacle was found earlier.
        if (goalObstacle) goalObstacle.MatchEnd();
        yield return self_.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(0f, 0f));
        VikingSpawnPoint.instance.SpawnPrefab(6);
        // The bar is reset to one second at full value while the last spawned prefab is dealt
        // with.
        self_.SetProgressBarTime(1f, 1f);
        yield return self_.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(1f, 0f));
        self_.assaultState = AssaultState.FINAL_WAVE;
    }

    /// <summary>
    /// A 60-second phase gated by the threat helper, followed by a short camouflage-limited spawn
    /// of prefab 10.
    /// </summary>
    private IEnumerator CamouflageHuntersLevel(SpringScene self_) {
        VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.LARGE_VIKING, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER);
        self_.SetRockDataList(new RockData[] { new RockData(Rock.RockType.STANDARD_ROCK, 0.2f), new RockData(Rock.RockType.STATUE, 0f) }, ListChangeMode.RANDOM_FROM_LIST);
        self_.InitCamouflage(10, SpringScene.springCamouflage);
        float duration = 60f;
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 15, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(8, 25, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(9, 8, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(6, 5, duration, 1.5f, false) });
        self_.SetProgressBarTime(duration, 0.85f);
        // This phase ends through the threat helper rather than a fixed wait, and passes 10 as the
        // second argument instead of the 0 used elsewhere.
        yield return self_.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(duration, 10f));
        // The camouflage counter limit and enabled flag are changed before the last spawn table is
        // set up, so that table runs under these settings.
        VikingSpawnPoint.instance.maxCamouflageCounter = 1;
        VikingSpawnPoint.instance.camouflageEnabled = 1;
        duration = 8f;
        self_.SetProgressBarTime(duration, 1f);
        // The count is (int)duration, so 8 spawns of prefab 10. The third argument is 3 rather
        // than duration.
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(10, (int)duration, 3f, 1.5f, false) });
        // No wait follows the final setup, so FINAL_WAVE is set while prefab 10 is still
        // configured to spawn.
        self_.assaultState = AssaultState.FINAL_WAVE;
    }

    /// <summary>
    /// Plays a fixed wind sequence whose return-wind strength depends on the player's slingshot
    /// range upgrade. The level ends when the vehicle count falls back to zero.
    /// </summary>
    private IEnumerator WindSequenceLevel(SpringScene self_) {
        // Started without yield, so the rock override runs alongside the rest of the script.
        self_.StartCoroutine_Auto(self_.ForceStandardRocks(true, 3f));
        // The improvement array is indexed by the enum cast to int, and the stored value is
        // truncated to an int level.
        int improvementLevel = (int)SaveData.instance.CurrentProfile().improvement[(int)Profile.Improvement.SLINGSHOT_RANGE_MULT];
        WindType windType = new WindType();
        // Level 0 gives FROM_FORTRESS_HURICANE and level 1 gives FROM_FORTRESS_STRONG. Any other
        // value, including negatives, gives SOFT_BREEZE. For example, level 1 puts
        // FROM_FORTRESS_STRONG in three slots of the sequence below.
        switch (improvementLevel) {
            case 0:
                windType = WindType.FROM_FORTRESS_HURICANE;
                break;
            case 1:
                windType = WindType.FROM_FORTRESS_STRONG;
                break;
            default:
                windType = WindType.SOFT_BREEZE;
                break;
        }
        // Nine entries played in order, with the chosen windType in slots 3, 6 and 9. The last
        // slot uses 999 for both values, far above the others.
        self_.SetWindDataList(new WindData[] { new WindData(WindType.TO_FORTRESS_STRONG, 10f, 10f), new WindData(WindType.TO_FORTRESS_HURICANE, 5f, 5f), new WindData(windType, 8f, 8f), new WindData(WindType.TO_FORTRESS_STRONG, 9f, 9f), new WindData(WindType.TO_FORTRESS_HURICANE, 4f, 4f), new WindData(windType, 9f, 9f), new WindData(WindType.TO_FORTRESS_STRONG, 8f, 8f), new WindData(WindType.TO_FORTRESS_HURICANE, 3f, 3f), new WindData(windType, 999f, 999f) }, ListChangeMode.SEQUENCE);
        // Spawning starts only once one vehicle is counted, then 1.5 seconds later.
        yield return self_.StartCoroutine_Auto(VikingSpawnPoint.instance.WaitForVehicleCount(1));
        yield return new WaitForSeconds(1.5f);
        VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.STRONG_WARRIOR, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_GOLD);
        float duration = 60f;
        self_.SetProgressBarTime(duration, 1f);
        // The third entry gets half the duration, 30 seconds, while the others get the full 60.
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 5, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(8, 5, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(9, 5, duration * 0.5f, 1.5f, false) });
        // The level ends when the vehicle count returns to 0, not when the 60 seconds pass.
        // DisableAllPrefabs is then called before the final state is set.
        yield return self_.StartCoroutine_Auto(VikingSpawnPoint.instance.WaitForVehicleCount(0));
        VikingSpawnPoint.instance.DisableAllPrefabs();
        self_.assaultState = AssaultState.FINAL_WAVE;
    }

    /// <summary>
    /// Sets up a 70-second table of six spawn entries and a matching progress bar, but the
    /// coroutine itself returns after 5 seconds.
    /// </summary>
    private IEnumerator ClubRushLevel(SpringScene self_) {
        self_.InitTransientStats();
        self_.SetRockDataList(new RockData[] { new RockData(Rock.RockType.STANDARD_ROCK, 0.25f), new RockData(Rock.RockType.ROLLING_ROCK, 0f) }, ListChangeMode.RANDOM_FROM_LIST);
        // Not yielded, so the 3-to-4-second carrier delay runs in parallel with the setup below.
        self_.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(3f, 4f), new Box.Reward[] { Box.Reward.GOLD_COIN }, self_.ComputeBoxCarrierSpeedMult()));
        VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.LARGE_VIKING, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER);
        float duration = 70f;
        self_.InitCamouflage(5, SpringScene.springDayCamouflage);
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 5, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(8, 30, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(1, 4, duration, 1.5f, false, 9), new VikingSpawnPoint.PrefabSetupData(2, 4, duration, 1.5f, false, 9), new VikingSpawnPoint.PrefabSetupData(9, 5, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(6, 6, duration, 1.5f, false) });
        self_.SetProgressBarTime(duration, 1f);
        // Waits 5 seconds, not duration, before setting FINAL_WAVE.
        yield return new WaitForSeconds(5);
        self_.assaultState = AssaultState.FINAL_WAVE;
    }

    /// <summary>
    /// A 55-second phase with vehicles and a silver carrier, then a second silver carrier, a
    /// pick-up pause, and one automatic warrior wave.
    /// </summary>
    private IEnumerator SilverCarrierLevel(SpringScene self_) {
        self_.DefRockSetup();
        self_.SetWindDataList(new WindData[] { new WindData(WindType.TO_FORTRESS_SOFT, 8f, 12f), new WindData(WindType.TO_FORTRESS_STRONG, 4f, 8f), new WindData(WindType.FROM_FORTRESS_STRONG, 4f, 8f) }, ListChangeMode.RANDOM_FROM_LIST);
        self_.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(3f, 4f), new Box.Reward[] { Box.Reward.SILVER_COIN }, self_.ComputeBoxCarrierSpeedMult()));
        VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.RAM_02, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_GOLD);
        float duration = 55f;
        self_.InitCamouflage(10, SpringScene.springCamouflage);
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 5, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(8, 15, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(2, 2, duration, 1.5f, false, 9), new VikingSpawnPoint.PrefabSetupData(9, 4, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(6, 6, duration, 1.5f, false) });
        VikingSpawnPoint.instance.SetupVehiclePrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(12, 3, duration, 0f, false) });
        // The bar value rises through the level: 0.55 here, 0.6 for the pick-up pause, and 1 for
        // the closing wave.
        self_.SetProgressBarTime(duration, 0.55f);
        yield return self_.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(duration, 0f));
        // Unlike the opening carrier, this one is awaited, so the pick-up pause starts only after
        // it finishes.
        yield return self_.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(1f, 2f), new Box.Reward[] { Box.Reward.SILVER_COIN }, self_.ComputeBoxCarrierSpeedMult()));
        self_.SetProgressBarTime(SceneDefs.g_WaitForPickTime + 6.5f, 0.6f);
        yield return new WaitForSeconds(SceneDefs.g_WaitForPickTime + 6.5f);
        // A single wave entry. AutoWarriorWave below receives one-element arrays of zero to match
        // it.
        WaveSpawner.WaveData[] waves = new WaveSpawner.WaveData[] { new WaveSpawner.WaveData(10, 10, 0, 0, 0, 0, 0, 2, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f) };
        VikingSpawnPoint.instance.SetProgressBarWavesTime(waves, 1f);
        yield return self_.StartCoroutine(self_.AutoWarriorWave(waves, new float[]{0f}, new float[]{0f}));
        self_.assaultState = AssaultState.FINAL_WAVE;
    }

    /// <summary>
    /// Alternates timed phases and waves: a 25-second phase, a wave with gold pick-ups, a 30-second
    /// phase with vehicles, an awaited carrier and pick pause, a second wave, and a one-second
    /// tail.
    /// </summary>
    private IEnumerator WaveMixLevel(SpringScene self_) {
        self_.DefRockSetup();
        self_.SetWindDataList(new WindData[] { new WindData(WindType.TO_FORTRESS_SOFT, 8f, 12f), new WindData(WindType.TO_FORTRESS_STRONG, 4f, 8f), new WindData(WindType.FROM_FORTRESS_STRONG, 4f, 8f) }, ListChangeMode.RANDOM_FROM_LIST);
        float duration = 25f;
        // The carrier's first argument is duration, so it is given the same 25 seconds as the
        // spawn phase.
        self_.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(duration, new Box.Reward[] { Box.Reward.SILVER_COIN }, self_.ComputeBoxCarrierSpeedMult()));
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 5, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(8, 10, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(9, 4, duration, 1.5f, false) });
        self_.SetProgressBarTime(duration, 0.33f);
        yield return self_.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(duration, 0f));
        duration = 8f;
        // The same pattern is reused with the shorter 8-second duration for the first wave.
        self_.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(duration, new Box.Reward[] { Box.Reward.SILVER_COIN }, self_.ComputeBoxCarrierSpeedMult()));
        WaveSpawner.WaveData[] waves = new WaveSpawner.WaveData[] { new WaveSpawner.WaveData(0, 0, 0, 0, 0, 0, 0, 3, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_GOLD, -1f, 0f, 0.5f, 0f) };
        // This uses SetProgressBarWaves, while the closing wave uses SetProgressBarWavesTime.
        VikingSpawnPoint.instance.SetProgressBarWaves(waves, 0.4f);
        yield return self_.StartCoroutine(self_.AutoWarriorWave(waves, new float[]{0f}, new float[]{0f}));
        duration = 30f;
        VikingSpawnPoint.instance.SetupVehiclePrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(3, 3, duration, 1.5f, false) });
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 5, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(8, 10, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(9, 4, duration, 1.5f, false) });
        self_.SetProgressBarTime(duration, 0.75f);
        yield return self_.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(duration, 0f));
        yield return self_.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(0.5f, 1.5f), new Box.Reward[] { Box.Reward.SILVER_COIN }, self_.ComputeBoxCarrierSpeedMult()));
        yield return new WaitForSeconds(SceneDefs.g_WaitForPickTime + 2f);
        // The second wave reuses the variable with a new one-entry array and gives no pick-up
        // reward.
        waves = new WaveSpawner.WaveData[] { new WaveSpawner.WaveData(4, 8, 3, 5, 0, 0, 0, 2, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f) };
        VikingSpawnPoint.instance.SetProgressBarWavesTime(waves, 1f);
        yield return self_.StartCoroutine(self_.AutoWarriorWave(waves, new float[]{0f}, new float[]{0f}));
        yield return new WaitForSeconds(1f);
        self_.assaultState = AssaultState.FINAL_WAVE;
    }

    /// <summary>
    /// A 30-second phase with camouflage and standard rocks, then a 4-second burst with camouflage
    /// count set to 0.
    /// </summary>
    private IEnumerator StandardRocksLevel(SpringScene self_) {
        self_.InitTransientStats();
        self_.DefRockSetup();
        // Acts on the rock data that DefRockSetup has just set, so its position after that call
        // matters.
        self_.ReplaceRockData(Rock.RockType.ROLLING_ROCK, Rock.RockType.STANDARD_ROCK);
        self_.SetWindDataList(new WindData[] { new WindData(WindType.SOFT_BREEZE, 3f, 4f), new WindData(WindType.FROM_FORTRESS_SOFT, 8f, 12f) }, ListChangeMode.RANDOM_FROM_LIST);
        float duration = 30f;
        // Both bounds are ints, so Unity's integer Random.Range excludes 13 and returns 11 or 12.
        self_.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(11, 13), new Box.Reward[] { Box.Reward.SILVER_COIN, Box.Reward.GOLD_COIN }, self_.ComputeBoxCarrierSpeedMult()));
        self_.InitCamouflage(10, SpringScene.springCamouflage);
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 2, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(8, 15, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(9, 3, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(6, 6, duration, 1.5f, false) });
        self_.SetProgressBarTime(duration, 0.7f);
        yield return self_.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(duration, 0f));
        // Camouflage is reinitialised with a count of 0 for the closing burst, keeping the same
        // camouflage list.
        self_.InitCamouflage(0, SpringScene.springCamouflage);
        duration = 4f;
        // Counts of 8, 8 and 4 over 4 seconds. FINAL_WAVE is set right after, with no wait.
        VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] { new VikingSpawnPoint.PrefabSetupData(0, 8, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(8, 8, duration, 1.5f, false), new VikingSpawnPoint.PrefabSetupData(6, 4, duration, 1.5f, false) });
        self_.SetProgressBarTime(duration, 1f);
        self_.assaultState = AssaultState.FINAL_WAVE;
    }
}

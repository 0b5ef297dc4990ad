/*
 * Coroutines that script each tutorial match of SpringScene, one per level. Each sets rocks (and
 * sometimes wind), schedules box carriers, configures the shared VikingSpawnPoint, WaveSpawner and
 * progress bar, then waits through timed phases before a closing spawn. Every one finishes by
 * setting assaultState to AssaultState.FINAL_WAVE. A plain StartCoroutine call runs alongside the
 * match, while yield return StartCoroutine blocks the match script until the nested coroutine
 * ends, so moving a yield changes the pacing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SpringScene : TutorialScene
{
	public IEnumerator LaunchMatch_Tuto_Intro()
	{
		DefRockSetup();
		// Ten wind entries cycle in SEQUENCE_LOOP order: five blowing toward the fortress, then
		// five blowing away, each with its two floats equal.
		SetWindDataList(new WindData[]
		{
			new WindData(WindType.TO_FORTRESS_SOFT,5.0f,5.0f),
			new WindData(WindType.TO_FORTRESS_STRONG,8.0f,8.0f),
			new WindData(WindType.TO_FORTRESS_HURICANE,5.0f,5.0f),
			new WindData(WindType.TO_FORTRESS_STRONG,8.0f,8.0f),
			new WindData(WindType.TO_FORTRESS_SOFT,3.0f,3.0f),
			new WindData(WindType.FROM_FORTRESS_SOFT,5.0f,5.0f),
			new WindData(WindType.FROM_FORTRESS_STRONG,8.0f,8.0f),
			new WindData(WindType.FROM_FORTRESS_HURICANE,3.0f,3.0f),
			new WindData(WindType.FROM_FORTRESS_STRONG,12.0f,12.0f),
			new WindData(WindType.FROM_FORTRESS_SOFT,3.0f,3.0f)
		},ListChangeMode.SEQUENCE_LOOP);

		// Neither carrier here is awaited; they appear about 12.5–18 s and 42.5–48 s into the
		// match, while the spawner runs.
		StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(12.5f,18.0f),new Box.Reward[] {Box.Reward.SILVER_COIN},ComputeBoxCarrierSpeedMult()));
		StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(42.5f,48.0f),new Box.Reward[] {Box.Reward.SILVER_COIN},ComputeBoxCarrierSpeedMult()));

		// Shared by every prefab entry and the progress bar below, so the spawn period and the
		// bar's first segment stay the same length.
		float actionTime = 50.0f;

		// The last three entries pass windEffPrefabInd, a parameter the first four leave at its
		// default.
		VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(9,7,actionTime,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData(9,4,actionTime,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData(8,5,actionTime,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData(14,5,actionTime,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData( 1,8,actionTime,1.5f,false, windEffPrefabInd : 14),
			new VikingSpawnPoint.PrefabSetupData( 2,6,actionTime,1.5f,false, windEffPrefabInd : 0),
			new VikingSpawnPoint.PrefabSetupData( 3,4,actionTime,1.5f,false, windEffPrefabInd : 14)
		});

		SetProgressBarTime(actionTime,0.85f);

		// Blocks the script until the nested wait finishes; only then does the closing sequence
		// start.
		yield return StartCoroutine(SceneDefs.instance.WaitForCharSpawnEndAndThreatLEqual(2.0f));

		// The extra 3.0 s covers the longest random carrier delay on the next line (1.5–3.0 s), so
		// the bar spans that delay plus the pick wait.
		SetProgressBarTime(g_WaitForPickTime + 3.0f,0.9f);
		yield return StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(1.5f,3.0f),new Box.Reward[] {Box.Reward.SILVER_COIN},ComputeBoxCarrierSpeedMult()));
		yield return new WaitForSeconds(g_WaitForPickTime);
		// The ram and the warrior wave are launched together as the closing assault, and the bar's
		// last 3 s segment is set to reach 1.0.
		VikingSpawnPoint.instance.SpawnRamEx(4,VikingSpawnPoint.VikingType.WEAK_WARRIOR);
		WaveSpawner.instance.SpawnWarriorWave(new WaveSpawner.WaveData(0,6));
		SetProgressBarTime(3.0f,1.0f);
		assaultState = AssaultState.FINAL_WAVE;
	}

	public IEnumerator LaunchMatch_Tuto_RepUsage()
	{
		// InitTransientStats is called only in this match, and before the rock setup.
		InitTransientStats();
		DefRockSetup();

		// Not awaited: two 4-pool waves of one warrior each run in the background while the prefab
		// spawner below works.
		StartCoroutine(AutoWarriorWave(fDelayBetweenWaves : 20.0f,waveDatas : new WaveSpawner.WaveData[] {
			new WaveSpawner.WaveData(pool : 4,inWave : 1),
			new WaveSpawner.WaveData(pool : 4,inWave : 1,pickObjPropType : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER)
		},fDelaysBetweenWaves : new float[] {20.0f,20.0f})

		);
		VikingSpawnPoint.instance.SetupVehicleSpawn(VikingSpawnPoint.VehicleType.SHIELD);

		float actionTime = 50.0f;

		VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			
			new VikingSpawnPoint.PrefabSetupData(8,8,actionTime,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData( 1,5,actionTime,1.5f,false, windEffPrefabInd : 8),
			new VikingSpawnPoint.PrefabSetupData( 2,4,actionTime,1.5f,false, windEffPrefabInd : 0),
			new VikingSpawnPoint.PrefabSetupData( 3,5,actionTime,1.5f,false, windEffPrefabInd : 14)
		});

		SetProgressBarTime(actionTime,0.75f);

		// The wait call gets actionTime as its argument, so it shares the 50 s used by the prefabs
		// and the bar.
		yield return StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(actionTime));

		VikingSpawnPoint.instance.SpawnVehicle(3);

		// Zero delay, and not awaited; the pick time plus 4 s on the next line gives the player
		// time to collect the triple arrow before the big wave.
		StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(0.0f,new Box.Reward[] {Box.Reward.TRIPLE_ARROW},ComputeBoxCarrierSpeedMult()));
		yield return new WaitForSeconds(g_WaitForPickTime + 4.0f);
		WaveSpawner.WaveData wd = new WaveSpawner.WaveData(pool : 4,inWave : 16,easyBreakWave : 0,pickObjPropType : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_GOLD, setHitValue : 6.0f);
		// The bar length comes from the wave's own TimeEstimation, so changing the wave's
		// parameters keeps the bar in step without editing a constant.
		SetProgressBarTime(wd.TimeEstimation(),1.0f);
		WaveSpawner.instance.SpawnWarriorWave(wd
		);
		assaultState = AssaultState.FINAL_WAVE;
	}

	public IEnumerator LaunchMatch_Tuto_Bow()
	{
		DefRockSetup();

		StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(15.0f,30.0f),new Box.Reward[] {Box.Reward.GOLD_COIN},ComputeBoxCarrierSpeedMult()));

		// Vehicle prefabs are set up before SetupVehicleSpawn selects the SHIELD type. Their 55 s
		// duration differs from the 65 s used by the foot prefabs.
		VikingSpawnPoint.instance.SetupVehiclePrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(3,6,55.0f,0.0f,false)
		});
		VikingSpawnPoint.instance.SetupVehicleSpawn(VikingSpawnPoint.VehicleType.SHIELD);

		VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(14,10,65.0f,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData( 0,5,65.0f,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData( 8,8,65.0f,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData( 9,4,65.0f,1.5f,false)
		});

		// This array and waveDatas feed both the background waves and the wait below, so their
		// lengths and values must stay in agreement.
		float[] fDelaysBetweenWaves = new float[] {20.0f,20.0f,20.0f};
		WaveSpawner.WaveData[] waveDatas = new WaveSpawner.WaveData[] {
			new WaveSpawner.WaveData(pool : 3,inWave : 2,pickObjPropType : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER),
			new WaveSpawner.WaveData(pool : 3,inWave : 2,pickObjPropType : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER),
			new WaveSpawner.WaveData(pool : 3,inWave : 2,pickObjPropType : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_GOLD)
		};
		// The bar is built from the same waveDatas that AutoWarriorWave spawns, up to 0.75; the
		// final wave later fills it to 1.0.
		VikingSpawnPoint.instance.SetProgressBarWaves(waveDatas,0.75f);

		StartCoroutine(AutoWarriorWave(fDelayBetweenWaves : 20.0f,waveDatas : waveDatas,fDelaysBetweenWaves : fDelaysBetweenWaves));

		// The wait length comes from the same delay array given to AutoWarriorWave, less 1.5 s, so
		// the power-arrow carrier arrives just before the auto waves would end.
		yield return StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(ComputeWarriorWaveDelay(fDelaysBetweenWaves) - 1.5f));

		StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(0.05f,new Box.Reward[] {Box.Reward.POWER_ARROW},ComputeBoxCarrierSpeedMult()));

		yield return new WaitForSeconds(g_WaitForPickTime);

		// Positional meaning matches the named form: pool 6, 8 in the wave, easyBreakWave 4, with
		// no pick-object reward.
		WaveSpawner.WaveData wd = new WaveSpawner.WaveData(pool : 6,inWave : 8,easyBreakWave : 4);
		SetProgressBarTime(wd.TimeEstimation(),1.0f);
		WaveSpawner.instance.SpawnWarriorWave(wd
		);
		assaultState = AssaultState.FINAL_WAVE;
	}

	public IEnumerator LaunchMatch_Tuto_BowUp()
	{
		DefRockSetup();

		// Ten seconds of quiet before any spawner setup; only the rocks are active then.
		yield return new WaitForSeconds(10.0f);

		VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData( 8,30,50.0f,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData( 9,7,50.0f,1.5f,false)
		});

		// Three silver-coin waves with inWave 0 and setHitValue 6.0 run in the background, 20 s
		// apart.
		float[] fDelaysBetweenWaves = new float[] {20.0f,20.0f,20.0f};
		WaveSpawner.WaveData[] waveDatas = new WaveSpawner.WaveData[] {
			new WaveSpawner.WaveData(pool : 4,inWave : 0,pickObjPropType : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, setHitValue : 6.0f),
			new WaveSpawner.WaveData(pool : 4,inWave : 0,pickObjPropType : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, setHitValue : 6.0f),
			new WaveSpawner.WaveData(pool : 4,inWave : 0,pickObjPropType : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, setHitValue : 6.0f)
		};

		StartCoroutine(AutoWarriorWave(fDelayBetweenWaves : 20.0f,waveDatas : waveDatas,fDelaysBetweenWaves : fDelaysBetweenWaves));

		// FINAL_WAVE is set right after the background waves start, with no yield, so those waves
		// and the 50 s prefabs keep running under a fixed 53 s bar.
		SetProgressBarTime(53.0f,1.0f);
		assaultState = AssaultState.FINAL_WAVE;
	}

	public IEnumerator LaunchMatch_Tuto_EscalateWaves()
	{
		// The bar is set once, for 80 s up to 0.8, before any setup; the wave phase at the end
		// takes it to 1.0.
		SetProgressBarTime(80.0f,0.8f);

		DefRockSetup();
		// RANDOM_FROM_LIST picks between a breeze and a soft push toward the fortress, each with
		// an unequal pair of floats.
		SetWindDataList(new WindData[] {
			new WindData(WindType.SOFT_BREEZE,3.0f,4.0f),
			new WindData(WindType.TO_FORTRESS_SOFT,8.0f,12.0f),
		},ListChangeMode.RANDOM_FROM_LIST);

		StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(4.0f,5.0f),new Box.Reward[] {Box.Reward.SILVER_COIN},ComputeBoxCarrierSpeedMult()));

		float actionTimeTemp = 40.0f;
		float actionTimeRam = 20.0f;

		// Assigned before the vehicle prefabs are set up, so vehicles spawned from them carry
		// silver coins.
		VikingSpawnPoint.instance.pusherPickObj = PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER;
		VikingSpawnPoint.instance.SetupVehiclePrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(3,4,actionTimeTemp,0.0f,false)
		});
		yield return new WaitForSeconds(actionTimeRam);

		// 40 − 20 = 20 s, so foot troops spawn only during the second half of the vehicle window.
		float remainingTime = actionTimeTemp - actionTimeRam;
		VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(0,10,remainingTime,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData(8,5,remainingTime,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData(9,2,remainingTime,1.5f,false)
		});

		// Waits 20 + 13 = 33 s: the rest of the spawn window plus a 13 s margin before the awaited
		// coin carrier.
		yield return new WaitForSeconds(remainingTime + 13.0f);

		yield return StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(0.0f,new Box.Reward[] {Box.Reward.SILVER_COIN},ComputeBoxCarrierSpeedMult()));

		yield return new WaitForSeconds(g_WaitForPickTime + 6.5f);

		// After the single vehicle spawns, the script waits another actionTimeRam (20 s) before
		// the last wave.
		VikingSpawnPoint.instance.SpawnVehicle(12);
		yield return new WaitForSeconds(actionTimeRam);

		WaveSpawner.WaveData[] waveDatas = new WaveSpawner.WaveData[] {
			new WaveSpawner.WaveData(5,8,4,pickObjPropType : PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER)
		};

		VikingSpawnPoint.instance.SetProgressBarWavesTime(waveDatas,1.0f);

		// Awaited here, unlike in the other matches, so FINAL_WAVE is set only after this last
		// wave has been spawned.
		yield return StartCoroutine(AutoWarriorWave(waveDatas,new float[] {0},new float[] {0.25f}));

		assaultState = AssaultState.FINAL_WAVE;
	}

	public IEnumerator LaunchMatch_Tuto_RaceMiniBoss()
	{
		DefRockSetup();

		// Lookup by scene object name; if the object or its GoalObstacle is absent, go stays null
		// and the race phase runs without a goal cap or MatchEnd.
		GameObject obj = GameObject.Find("Goal_Vikings_Obstacle");

		GoalObstacle go = null;

		if (obj)
		{
			go = obj.GetComponent(typeof(GoalObstacle)) as GoalObstacle;
			// The cap is star 0's count for the current stage and level, read only when both
			// indices are non-negative.
			if (go && GlobalObj.instance.currentStageIndex >= 0 && GlobalObj.instance.currentLevelIndex >= 0)
				go.maxGoalCount = ConstData.instance.stageData[GlobalObj.instance.currentStageIndex].levelData[GlobalObj.instance.currentLevelIndex].starData[0].count;
		}

		VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.REGULAR_WARRIOR,PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER);

		float actionTimeTemp = 60.0f;
		VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(0,4,actionTimeTemp,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData(8,50,actionTimeTemp,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData(9,4,actionTimeTemp,1.5f,false)
		});
		SetProgressBarTime(actionTimeTemp,0.9f);
		yield return new WaitForSeconds(actionTimeTemp);

		// The obstacle is closed out first, then the script waits until threat falls to 0 before
		// spawning the final group.
		if (go) go.MatchEnd();
		yield return StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(0));

		VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.REGULAR_WARRIOR,PickObjMgr.PickObjectPropType.PICK_OBJ_NONE);
		VikingSpawnPoint.PrefabSetupData[] finalPrefabs = new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(1,4,4.0f,0.5f,false)
		};
		VikingSpawnPoint.instance.SetupPrefabsEx(finalPrefabs);
		// The final prefab array drives both spawning and the bar, so both follow its 4 s
		// duration.
		VikingSpawnPoint.instance.SetProgressBarTimeEx(finalPrefabs,1.0f);
		assaultState = AssaultState.FINAL_WAVE;
	}

	public IEnumerator LaunchMatch_Tuto_RaceMiniBossStrength()
	{
		// Same obstacle lookup and cap as in LaunchMatch_Tuto_RaceMiniBoss, done here before the
		// rock setup.
		GameObject obj = GameObject.Find("Goal_Vikings_Obstacle");

		GoalObstacle go = null;

		if (obj)
		{
			go = obj.GetComponent(typeof(GoalObstacle)) as GoalObstacle;
			if (go && GlobalObj.instance.currentStageIndex >= 0 && GlobalObj.instance.currentLevelIndex >= 0)
				go.maxGoalCount = ConstData.instance.stageData[GlobalObj.instance.currentStageIndex].levelData[GlobalObj.instance.currentLevelIndex].starData[0].count;
		}

		DefRockSetup();

		StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(32.0f,45.0f),new Box.Reward[] {Box.Reward.SILVER_COIN},ComputeBoxCarrierSpeedMult()));

		VikingSpawnPoint.instance.ramPickObj = PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_GOLD;

		float actionTimeTemp = 65.0f;
		// Camouflage setup is called only in this match, with 10 and springDayCamouflage.
		InitCamouflage(10,springDayCamouflage);
		VikingSpawnPoint.instance.SetupVehiclePrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(4,3,actionTimeTemp,0.0f,false)
		});
		VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(8,42,actionTimeTemp,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData( 2,2,actionTimeTemp,1.5f,false, windEffPrefabInd : 8)
		});
		// The bar runs 70 s while the script waits 65 s, leaving 5 s of bar for the threat to
		// clear after MatchEnd.
		SetProgressBarTime(actionTimeTemp + 5.0f,1.0f);
		yield return new WaitForSeconds(actionTimeTemp);

		if (go) go.MatchEnd();
		yield return StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(0));
		assaultState = AssaultState.FINAL_WAVE;
	}

	public IEnumerator LaunchMatch_Tuto_RaceMiniBossOrigin()
	{
		GameObject obj = GameObject.Find("Goal_Vikings_Obstacle");

		GoalObstacle go = null;

		if (obj)
		{
			go = obj.GetComponent(typeof(GoalObstacle)) as GoalObstacle;
			if (go && GlobalObj.instance.currentStageIndex >= 0 && GlobalObj.instance.currentLevelIndex >= 0)
				go.maxGoalCount = ConstData.instance.stageData[GlobalObj.instance.currentStageIndex].levelData[GlobalObj.instance.currentLevelIndex].starData[0].count;
		}

		// Replaces DefRockSetup. In SEQUENCE_LOOP order, one cactus is followed by four standard
		// rocks, so every fifth rock is a cactus.
		SetRockDataList(new RockData[] {
			new RockData(Rock.RockType.CACTUS,0),
			new RockData(Rock.RockType.STANDARD_ROCK,0),
			new RockData(Rock.RockType.STANDARD_ROCK,0),
			new RockData(Rock.RockType.STANDARD_ROCK,0),
			new RockData(Rock.RockType.STANDARD_ROCK,0),
		},ListChangeMode.SEQUENCE_LOOP);

		StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(12.0f,16.0f),new Box.Reward[] {Box.Reward.SILVER_COIN},ComputeBoxCarrierSpeedMult()));

		VikingSpawnPoint.instance.ramPickObj = PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER;

		float actionTimeTemp = 65.0f;

		VikingSpawnPoint.instance.SetupVehiclePrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(3,3,actionTimeTemp,0.0f,false)
		});
		VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[] {
			new VikingSpawnPoint.PrefabSetupData(8,50,actionTimeTemp,1.5f,false),
			new VikingSpawnPoint.PrefabSetupData(1,5,actionTimeTemp,1.5f,false, windEffPrefabInd : 8)
		});
		// Here the bar length equals the 65 s wait exactly, unlike the Strength variant's extra 5
		// s.
		SetProgressBarTime(actionTimeTemp,1.0f);
		yield return new WaitForSeconds(actionTimeTemp);

		if (go) go.MatchEnd();
		yield return StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(0));
		assaultState = AssaultState.FINAL_WAVE;
	}
}

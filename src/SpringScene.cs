/*
 * SpringScene picks one scripted coroutine for each level of the spring stage and starts it after
 * the base assault setup. BeginAssault works out the level index, looks up its script name in
 * levelScript, and passes that name to LevelScript. LevelScript turns the name into either a
 * nested generator's enumerator or a coroutine method. Each generator enumerator is a state
 * machine: MoveNext runs the code for the current _state, and the stage it hands to Yield decides
 * where the next MoveNext call resumes. Wave settings such as waveDuration are kept in fields so
 * they persist between those calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SpringScene : TutorialScene
{
	// Camouflage prefab indices for SceneDefs.InitCamouflage.
	[System.NonSerialized]
	public static int[] springCamouflage = { 0, 1 };
	[System.NonSerialized]
	public static int[] springDayCamouflage = { 2, 3 };

	// The script of each level of the stage, by level index.
	[System.NonSerialized]
	public static string[] levelScript =
	{
		"SpawnWaves1", "SpawnWaves2", "SpawnWaves3", "LaunchMatch_Tuto_Intro", "SpawnWaves4",
		"LaunchMatch_Tuto_RepUsage", "SpawnWaves5", "LaunchMatch_Tuto_Bow", "SpawnWaves6",
		"LaunchMatch_Tuto_BowUp", "SpawnWaves7", "LaunchMatch_Tuto_EscalateWaves", "SpawnWaves8",
		"LaunchMatch_Tuto_RaceMiniBoss", "SilverCarrierWave", "CamouflageHuntersLevel", "LaunchMatch_Tuto_RaceMiniBossStrength",
		"GoldRushWave", "ClubRushLevel", "LaunchMatch_Tuto_RaceMiniBossOrigin", "WindGuardWave",
		"SilverCarrierLevel", "GoalObstacleLevel", "WindSequenceWave", "WaveMixLevel", "BerserkerArrowWave",
		"StandardRocksLevel", "CatapultObstacleWave", "WindSequenceLevel", "TrenchSiegeWave", "WindCarrierWave",
		"VehicleAssaultWave", "WaitAndSetupScenario"
	};

	public override void BeginAssault()
	{
		GlobalObj g = GlobalObj.instance;
		// In challenge mode the level comes from the challenge's entry in ConstData, otherwise
		// from the current level index. For example, index 28 selects "WindSequenceLevel".
		int level = g.IsChallenge() ? ConstData.instance.challengeData[g.currentChallenge].level : g.currentLevelIndex;
		// An index that is negative or 33 or more, past the table's end, still gets the base
		// assault, but no script is started and nothing is logged.
		bool scripted = level >= 0 && level < levelScript.Length;
		// this level's script waits for the vehicle its scene sends
		if (scripted && levelScript[level] == "WindSequenceLevel")
			VikingSpawnPoint.instance.sceneVehicles = new int[] { 12 };
		// sceneVehicles is assigned before this call and only for the WindSequenceLevel script.
		base.BeginAssault();
		if (!scripted)
			return;
		// The log is 1-based, so index 28 prints "Level 29: WindSequenceLevel".
		Debug.Log("Level " + (level + 1) + ": " + levelScript[level]);
		StartCoroutine(LevelScript(levelScript[level]));
	}

	/// <summary>
	/// Wave names build a fresh generator object and return its enumerator; the other names call a
	/// coroutine method directly. Because of this, every name in levelScript needs a case here.
	/// </summary>
	public virtual IEnumerator LevelScript(string script)
	{
		switch (script)
		{
		case "SpawnWaves1": return new SpawnWaves1(this).GetEnumerator();
		case "SpawnWaves2": return new SpawnWaves2(this).GetEnumerator();
		case "SpawnWaves3": return new SpawnWaves3(this).GetEnumerator();
		case "SpawnWaves4": return new SpawnWaves4(this).GetEnumerator();
		case "SpawnWaves5": return new SpawnWaves5(this).GetEnumerator();
		case "SpawnWaves6": return new SpawnWaves6(this).GetEnumerator();
		case "SpawnWaves7": return new SpawnWaves7(this).GetEnumerator();
		case "SpawnWaves8": return new SpawnWaves8(this).GetEnumerator();
		case "SilverCarrierWave": return new SilverCarrierWave(this).GetEnumerator();
		case "GoldRushWave": return new GoldRushWave(this).GetEnumerator();
		case "WindGuardWave": return new WindGuardWave(this).GetEnumerator();
		case "WindSequenceWave": return new WindSequenceWave(this).GetEnumerator();
		case "BerserkerArrowWave": return new BerserkerArrowWave(this).GetEnumerator();
		case "CatapultObstacleWave": return new CatapultObstacleWave(this).GetEnumerator();
		case "TrenchSiegeWave": return new TrenchSiegeWave(this).GetEnumerator();
		case "VehicleAssaultWave": return new VehicleAssaultWave(this).GetEnumerator();
		case "WindCarrierWave": return new WindCarrierWave(this).GetEnumerator();
		case "LaunchMatch_Tuto_Intro": return LaunchMatch_Tuto_Intro();
		case "LaunchMatch_Tuto_RepUsage": return LaunchMatch_Tuto_RepUsage();
		case "LaunchMatch_Tuto_Bow": return LaunchMatch_Tuto_Bow();
		case "LaunchMatch_Tuto_BowUp": return LaunchMatch_Tuto_BowUp();
		case "LaunchMatch_Tuto_EscalateWaves": return LaunchMatch_Tuto_EscalateWaves();
		case "LaunchMatch_Tuto_RaceMiniBoss": return LaunchMatch_Tuto_RaceMiniBoss();
		case "LaunchMatch_Tuto_RaceMiniBossStrength": return LaunchMatch_Tuto_RaceMiniBossStrength();
		case "LaunchMatch_Tuto_RaceMiniBossOrigin": return LaunchMatch_Tuto_RaceMiniBossOrigin();
		case "GoalObstacleLevel": return GoalObstacleLevel(this);
		case "CamouflageHuntersLevel": return CamouflageHuntersLevel(this);
		case "WindSequenceLevel": return WindSequenceLevel(this);
		case "ClubRushLevel": return ClubRushLevel(this);
		case "SilverCarrierLevel": return SilverCarrierLevel(this);
		case "WaveMixLevel": return WaveMixLevel(this);
		case "StandardRocksLevel": return StandardRocksLevel(this);
		case "WaitAndSetupScenario": return WaitAndSetupScenario();
		}
		// A name with no case returns null.
		return null;
	}

	[System.Serializable]
	internal sealed partial class SilverCarrierWave : Boo.Lang.GenericGenerator<YieldInstruction>
	{
		/// <summary>
		/// The scene is handed on to every enumerator this generator creates.
		/// </summary>
		internal SpringScene scene;

		public SilverCarrierWave(SpringScene self_)
		{
			scene = self_;
		}

		/// <summary>
		/// Each call builds a new enumerator, so it always starts from its first state.
		/// </summary>
		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new SilverCarrierWaveEnumerator(scene);
		}

		[System.Serializable]
		internal sealed partial class SilverCarrierWaveEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
		{
			/// <summary>
			/// Stored as a field because it must survive from one MoveNext call to the next.
			/// </summary>
			internal float waveDuration;

			internal SpringScene scene;

			public SilverCarrierWaveEnumerator(SpringScene self_)
			{
				scene = self_;
			}
		}
	}

	internal sealed partial class WindCarrierWave : Boo.Lang.GenericGenerator<YieldInstruction>
	{
		internal sealed partial class WindCarrierWaveEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
		{
			/// <summary>
			/// Runs as two stages. The default state sets up the first, and state 2 runs after the
			/// threat-wait coroutine finishes.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				// Two stages under a changing wind; waveDuration is the stage duration, carrierDelay the
				// delay of the gold carrier.
				default:
					scene.DefRockSetup(false);
					scene.SetWindDataList(new WindData[2]
					{
						new WindData(WindType.SOFT_BREEZE, 3f, 4f),
						new WindData(WindType.TO_FORTRESS_SOFT, 8f, 12f)
					}, ListChangeMode.RANDOM_FROM_LIST);
					waveDuration = 60f;
					// The carrier is due between 25 and 30 seconds, so it comes inside the
					// 60-second first stage.
					carrierDelay = UnityEngine.Random.Range(25f, 30f);
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(carrierDelay, new Box.Reward[1] { Box.Reward.GOLD_COIN }, scene.ComputeBoxCarrierSpeedMult()));
					// The first stage spawns 8 + 12 + 4 = 24 vikings over waveDuration.
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[3]
					{
						new VikingSpawnPoint.PrefabSetupData(0, 8, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 12, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 4, waveDuration, 1.5f, false)
					});
					scene.SetProgressBarTime(waveDuration, 0.8f);
					// Resumes at case 2 once WaitForThreatLEqual(60, 0) completes, and carries the
					// new state together with the yielded coroutine.
					return Yield(2, scene.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(waveDuration, 0f)));
				// The final 15-second stage spawns 6 + 6 vikings, fills the progress bar to 1 and
				// marks the assault as FINAL_WAVE.
				case 2:
					waveDuration = 15f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[2]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 6, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(5, 6, waveDuration, 1f, false)
					});
					scene.SetProgressBarTime(waveDuration, 1f);
					scene.assaultState = AssaultState.FINAL_WAVE;
					// Moves to state 1 and ends here; a later call in state 1 also returns false.
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	internal sealed partial class SpawnWaves8 : Boo.Lang.GenericGenerator<YieldInstruction>
	{
		internal sealed partial class Enumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
		{
			/// <summary>
			/// Runs in three stages: a 60-second main wave, a pause for a power arrow pick, then a
			/// 20-second final wave.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					self.assaultState = AssaultState.RUN;
					self.DefRockSetup();
					// A silver-coin carrier is due 20 to 25 seconds into the main wave.
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(20f, 25f), new Box.Reward[1] { Box.Reward.SILVER_COIN }, self.ComputeBoxCarrierSpeedMult()));
					delay = 60f;
					// Spawns 10 + 10 + 5 + 4 = 29 vikings across 60 seconds.
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[4]
					{
						new VikingSpawnPoint.PrefabSetupData(0, 10, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 10, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 5, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(1, 4, delay, 1.5f, false, 14)
					});
					self.SetProgressBarTime(delay, 0.8f);
					// Case 2 runs only after spawning has ended and the threat has dropped to
					// zero.
					if (!Yield(2, self.StartCoroutine(SceneDefs.instance.WaitForSpawnEndAndThreatLEqual(0f))))
					{
						break;
					}
					return true;
				case 2:
					// A zero delay sends the power arrow carrier out at once.
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(0f, new Box.Reward[1] { Box.Reward.POWER_ARROW }, self.ComputeBoxCarrierSpeedMult()));
					self.SetProgressBarTime(SceneDefs.g_WaitForPickTime, 0.85f);
					// The player gets g_WaitForPickTime seconds before state 3 starts the final
					// wave.
					if (!Yield(3, new WaitForSeconds(SceneDefs.g_WaitForPickTime)))
					{
						break;
					}
					return true;
				case 3:
					delay = 20f;
					// The final wave spawns 8 + 8 + 4 vikings over 20 seconds.
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[3]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 8, delay, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(5, 8, delay, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(10, 4, delay, 1.5f, false)
					});
					self.SetProgressBarTime(delay, 1f);
					self.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				// Every path that breaks out of the switch arrives here and ends the enumeration.
				return false;
			}
		}
	}
}

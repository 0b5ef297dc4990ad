/*
 * Runs each of SpringScene's assault waves as a hand-written state machine. Each wave class
 * returns a new enumerator bound to the scene, and each call to that enumerator's MoveNext runs
 * one step, chosen by switching on _state. A step sets VikingSpawnPoint spawn tables, box
 * carriers, wind lists and the progress bar. It then returns Yield with the case number the next
 * step enters and the instruction to wait on. When a Coroutine started on the scene is yielded,
 * Unity holds the wave until that inner coroutine finishes. Every wave ends by setting
 * assaultState to FINAL_WAVE, calling YieldDefault(1) and returning false, and case 1 keeps
 * returning false after that.
 */
using Boo.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SpringScene : TutorialScene
{
	internal sealed partial class SilverCarrierWave : GenericGenerator<YieldInstruction>
	{
		internal sealed partial class SilverCarrierWaveEnumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			/// <summary>
			/// Plays two matching rounds. In each round the wave waits on the threat coroutine,
			/// then spawns two silver-coin carriers one after the other, then pauses for pick-up. A
			/// shorter third round follows and sets FINAL_WAVE without waiting. Across the three
			/// rounds the bar fraction rises from 0.35 to 0.7 to 1.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				// Handles the first call and any _state value not listed below.
				default:
					scene.DefRockSetup();
					waveDuration = 20f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[4]
					{
						new VikingSpawnPoint.PrefabSetupData(0, 4, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 10, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 3, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(6, 4, waveDuration, 1.5f, false)
					});
					scene.SetProgressBarTime(waveDuration, 0.35f);
					// Case 2 runs only after the WaitForThreatLEqual coroutine ends, so the
					// carriers come after this round's threat wait.
					return Yield(2, scene.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(waveDuration, 0f)));
				case 2:
					// This carrier coroutine is yielded, so case 3's delay of 1.5 to 2.5 seconds
					// starts counting only after this coroutine has ended. It does not count from
					// the start of the round.
					return Yield(3, scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(Random.Range(0.5f, 1.5f), new Box.Reward[1] { Box.Reward.SILVER_COIN }, scene.ComputeBoxCarrierSpeedMult())));
				case 3:
					return Yield(4, scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(Random.Range(1.5f, 2.5f), new Box.Reward[1] { Box.Reward.SILVER_COIN }, scene.ComputeBoxCarrierSpeedMult())));
				case 4:
					// Gives the pick-up window plus 2 seconds before the next round begins.
					return Yield(5, new WaitForSeconds(SceneDefs.g_WaitForPickTime + 2f));
				case 5:
					waveDuration = 20f;
					VikingSpawnPoint.instance.SpawnPrefab(3);
					// This call is not yielded. The vehicle's 10-second wait therefore runs
					// alongside the foot spawns set just below.
					scene.StartCoroutine_Auto(VikingSpawnPoint.instance.WaitAndSpawnVehicle(10f, VikingSpawnPoint.VehicleType.SHIELD_HARD));
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[4]
					{
						new VikingSpawnPoint.PrefabSetupData(0, 4, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 10, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 3, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(6, 4, waveDuration, 1.5f, false)
					});
					scene.SetProgressBarTime(waveDuration, 0.7f);
					return Yield(6, scene.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(waveDuration, 0f)));
				case 6:
					return Yield(7, scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(Random.Range(0.5f, 1.5f), new Box.Reward[1] { Box.Reward.SILVER_COIN }, scene.ComputeBoxCarrierSpeedMult())));
				case 7:
					return Yield(8, scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(Random.Range(1.5f, 2.5f), new Box.Reward[1] { Box.Reward.SILVER_COIN }, scene.ComputeBoxCarrierSpeedMult())));
				case 8:
					return Yield(9, new WaitForSeconds(SceneDefs.g_WaitForPickTime + 2f));
				case 9:
					// The third round applies camouflage, uses a 15-second table with three
					// entries, skips the threat wait and fills the bar.
					scene.InitCamouflage(1, SpringScene.springCamouflage);
					waveDuration = 15f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[3]
					{
						new VikingSpawnPoint.PrefabSetupData(0, 5, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 5, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 5, waveDuration, 1.5f, false)
					});
					scene.SetProgressBarTime(waveDuration, 1f);
					scene.assaultState = AssaultState.FINAL_WAVE;
					// The enumerator moves to state 1 and returns false, which ends the wave at
					// this step.
					YieldDefault(1);
					return false;
				// Once the wave is finished, later MoveNext calls land here and keep reporting the
				// end.
				case 1:
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class GoldRushWave : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// Back reference given to each enumerator. Coroutines started through it run on the scene,
		/// not on the enumerator.
		/// </summary>
		internal SpringScene scene;

		public GoldRushWave(SpringScene self_)
		{
			scene = self_;
		}

		/// <summary>
		/// Returns a new enumerator on every call, so each run starts in the default case with
		/// fresh fields.
		/// </summary>
		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new GoldRushWaveEnumerator(scene);
		}

		[System.Serializable]
		internal sealed class GoldRushWaveEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal float waveDuration;

			internal SpringScene scene;

			public GoldRushWaveEnumerator(SpringScene self_)
			{
				scene = self_;
			}

			/// <summary>
			/// Schedules three gold carriers and one 75-second spawn table. After 10 seconds it
			/// marks the final wave.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					scene.DefRockSetup(false);
					// None of the three carriers is yielded, so all are timed from this moment:
					// 15, 30 and 45 seconds. The third carries two coins at 1.25 times the
					// computed speed multiplier.
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(15f, new Box.Reward[1] { Box.Reward.GOLD_COIN }, scene.ComputeBoxCarrierSpeedMult()));
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(30f, new Box.Reward[1] { Box.Reward.GOLD_COIN }, scene.ComputeBoxCarrierSpeedMult()));
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(45f, new Box.Reward[2]
					{
						Box.Reward.GOLD_COIN,
						Box.Reward.GOLD_COIN
					}, scene.ComputeBoxCarrierSpeedMult() * 1.25f));
					waveDuration = 75f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[1]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 50, waveDuration, 1f, false)
					});
					scene.SetProgressBarTime(waveDuration, 1f);
					// The enumerator ends after this 10-second wait. The carriers due at 30 and 45
					// seconds still come, because they run as separate coroutines on the scene.
					return Yield(2, new WaitForSeconds(10f));
				case 2:
					scene.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class WindGuardWave : GenericGenerator<WaitForSeconds>
	{
		internal SpringScene scene;

		public WindGuardWave(SpringScene self_)
		{
			scene = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new WindGuardWaveEnumerator(scene);
		}

		[System.Serializable]
		internal sealed class WindGuardWaveEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			/// <summary>
			/// Cast from the profile's SLINGSHOT_RANGE_MULT improvement value. It picks how hard
			/// the wind blows back from the fortress.
			/// </summary>
			internal int windImprovementLevel;

			internal WindType backWind;

			internal int level;

			internal float waveDuration;

			internal SpringScene scene;

			public WindGuardWaveEnumerator(SpringScene self_)
			{
				scene = self_;
			}

			/// <summary>
			/// Starts one gold carrier, a two-step wind sequence and three spawn tables. After 10
			/// seconds it sets FINAL_WAVE.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					scene.DefRockSetup(false);
					// These int arguments use the integer overload of Random.Range, whose upper
					// bound is exclusive. The delay is therefore a whole number from 20 to 39
					// seconds.
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(Random.Range(20, 40), new Box.Reward[1] { Box.Reward.GOLD_COIN }, scene.ComputeBoxCarrierSpeedMult()));
					windImprovementLevel = (int)SaveData.instance.CurrentProfile().improvement[(int)Profile.Improvement.SLINGSHOT_RANGE_MULT];
					backWind = default(WindType);
					level = windImprovementLevel;
					// Level 0 maps to FROM_FORTRESS_HURICANE and level 1 to FROM_FORTRESS_STRONG.
					// Any other level, including 2 or higher, maps to SOFT_BREEZE.
					if (level == 0)
					{
						backWind = WindType.FROM_FORTRESS_HURICANE;
					}
					else if (level == 1)
					{
						backWind = WindType.FROM_FORTRESS_STRONG;
					}
					else
					{
						backWind = WindType.SOFT_BREEZE;
					}
					// SEQUENCE mode gives these two entries in the listed order: a soft wind
					// toward the fortress, then the chosen back wind.
					scene.SetWindDataList(new WindData[2]
					{
						new WindData(WindType.TO_FORTRESS_SOFT, 8f, 12f),
						new WindData(backWind, 8f, 8f)
					}, ListChangeMode.SEQUENCE);
					waveDuration = 75f;
					// Runs before the spawn tables are set, so the fast warriors spawned by this
					// wave carry a silver-coin pick-up.
					VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.FAST_WARRIOR, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER);
					// The third entry's duration is scaled: 75 × 0.75 = 56.25.
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[3]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 24, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(5, 12, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 6, waveDuration * 0.75f, 1f, false)
					});
					// The bar runs 75 + 3 = 78 seconds, longer than the 75-second spawn duration.
					scene.SetProgressBarTime(waveDuration + 3f, 1f);
					return Yield(2, new WaitForSeconds(10f));
				case 2:
					scene.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class WindSequenceWave : GenericGenerator<Coroutine>
	{
		internal SpringScene scene;

		public WindSequenceWave(SpringScene self_)
		{
			scene = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new WindSequenceWaveEnumerator(scene);
		}

		[System.Serializable]
		internal sealed class WindSequenceWaveEnumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal float waveDuration;

			internal SpringScene scene;

			public WindSequenceWaveEnumerator(SpringScene self_)
			{
				scene = self_;
			}

			/// <summary>
			/// Runs a seven-step wind sequence with a spawn table delayed by 6 seconds. It waits on
			/// the threat coroutine, spawns the next wave and closes the bar over 1.5 seconds.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					scene.DefRockSetup(false);
					// The entries run in this order. The wind starts toward the fortress and then
					// swings back and forth between soft and strong winds from the fortress.
					scene.SetWindDataList(new WindData[7]
					{
						new WindData(WindType.TO_FORTRESS_HURICANE, 12f, 12f),
						new WindData(WindType.TO_FORTRESS_SOFT, 8f, 12f),
						new WindData(WindType.FROM_FORTRESS_SOFT, 8f, 12f),
						new WindData(WindType.FROM_FORTRESS_STRONG, 3f, 4f),
						new WindData(WindType.FROM_FORTRESS_SOFT, 8f, 12f),
						new WindData(WindType.FROM_FORTRESS_STRONG, 3f, 4f),
						new WindData(WindType.FROM_FORTRESS_SOFT, 9999f, 9999f)
					}, ListChangeMode.SEQUENCE);
					VikingSpawnPoint.instance.SetType2Reward(VikingSpawnPoint.VikingType.FAST_WARRIOR, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER);
					waveDuration = 60f;
					// The table is handed to a coroutine that is not yielded, so the spawns begin
					// about 6 seconds from now while this step goes straight on.
					scene.StartCoroutine_Auto(VikingSpawnPoint.instance.WaitSetupPrefabsEx(6f, new VikingSpawnPoint.PrefabSetupData[6]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 11, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(5, 11, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(0, 5, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 2, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 10, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(10, 10, waveDuration, 1.5f, false)
					}, 0.05f));
					// The bar covers 60 + 5 = 65 seconds at fraction 0.9. Case 2 then brings it to
					// 1 over 1.5 seconds.
					scene.SetProgressBarTime(waveDuration + 5f, 0.9f);
					return Yield(2, scene.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(waveDuration, 0f)));
				case 2:
					// Runs only after the threat coroutine has finished.
					scene.SpawnNextWave();
					scene.SetProgressBarTime(1.5f, 1f);
					scene.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class BerserkerArrowWave : GenericGenerator<Coroutine>
	{
		internal SpringScene scene;

		public BerserkerArrowWave(SpringScene self_)
		{
			scene = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new BerserkerArrowWaveEnumerator(scene);
		}

		[System.Serializable]
		internal sealed class BerserkerArrowWaveEnumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal float waveDuration;

			internal float carrierDelay;

			internal SpringScene scene;

			public BerserkerArrowWaveEnumerator(SpringScene self_)
			{
				scene = self_;
			}

			/// <summary>
			/// Starts a soft breeze, two timed carriers, one vehicle table and four foot tables. It
			/// waits for DefSpawnAllWaves and then sets FINAL_WAVE.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					scene.DefRockSetup();
					scene.SetWindType(WindType.SOFT_BREEZE, 2f);
					waveDuration = 60f;
					// A single random draw feeds both carriers, so the coin carrier always follows
					// the arrow carrier by 0.66 seconds. For example, a draw of 47.3 gives 47.96.
					carrierDelay = Random.Range(45f, 50f);
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(carrierDelay, new Box.Reward[1] { Box.Reward.BERSERKER_ARROW }, scene.ComputeBoxCarrierSpeedMult()));
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(carrierDelay + 0.66f, new Box.Reward[1] { Box.Reward.GOLD_COIN }, scene.ComputeBoxCarrierSpeedMult()));
					// Vehicle spawn data is set separately from the foot spawn data below.
					VikingSpawnPoint.instance.SetupVehiclePrefabsEx(new VikingSpawnPoint.PrefabSetupData[1]
					{
						new VikingSpawnPoint.PrefabSetupData(3, 1, waveDuration, 1.5f, false)
					});
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[4]
					{
						new VikingSpawnPoint.PrefabSetupData(0, 8, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 12, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 10, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(10, 6, waveDuration, 1.5f, false)
					});
					// The bar runs 60 + 5 = 65 seconds.
					scene.SetProgressBarTime(waveDuration + 5f, 1f);
					// This step stays suspended until the scene's DefSpawnAllWaves coroutine ends.
					return Yield(2, scene.StartCoroutine(scene.DefSpawnAllWaves()));
				case 2:
					scene.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class CatapultObstacleWave : GenericGenerator<WaitForSeconds>
	{
		internal SpringScene scene;

		public CatapultObstacleWave(SpringScene self_)
		{
			scene = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new CatapultObstacleWaveEnumerator(scene);
		}

		[System.Serializable]
		internal sealed class CatapultObstacleWaveEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal int windImprovementLevel;

			internal WindType backWind;

			internal int level;

			internal float firstDelay;

			internal float secondDelay;

			internal float warriorBoxDelay;

			internal float coinBoxDelay;

			internal float waveDuration;

			internal SpringScene scene;

			public CatapultObstacleWaveEnumerator(SpringScene self_)
			{
				scene = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					scene.DefRockSetup(false);
					// Replaced with a one-slot array before
					// SetupCatapultObstacleTimedDestructionStar is called with index 0.
					scene.starManagementData = new StartManagementData[1];
					scene.SetupCatapultObstacleTimedDestructionStar("Catapult_Obstacle", 0);
					windImprovementLevel = (int)SaveData.instance.CurrentProfile().improvement[(int)Profile.Improvement.SLINGSHOT_RANGE_MULT];
					backWind = default(WindType);
					level = windImprovementLevel;
					// Uses the same level-to-back-wind mapping as WindGuardWave: 0 gives
					// hurricane, 1 gives strong and anything else gives a soft breeze.
					if (level == 0)
					{
						backWind = WindType.FROM_FORTRESS_HURICANE;
					}
					else if (level == 1)
					{
						backWind = WindType.FROM_FORTRESS_STRONG;
					}
					else
					{
						backWind = WindType.SOFT_BREEZE;
					}
					// SEQUENCE mode plays these in order, so the chosen back wind comes three
					// times, alternating with winds toward the fortress.
					scene.SetWindDataList(new WindData[6]
					{
						new WindData(WindType.TO_FORTRESS_STRONG, 10f, 10f),
						new WindData(backWind, 25f, 25f),
						new WindData(WindType.TO_FORTRESS_SOFT, 4f, 8f),
						new WindData(backWind, 12f, 16f),
						new WindData(WindType.TO_FORTRESS_SOFT, 12f, 16f),
						new WindData(backWind, 99999f, 99999f)
					}, ListChangeMode.SEQUENCE);
					// Random.Range with equal bounds returns that value, so the first slot is
					// always 3 seconds. The second slot is 47 to 48 seconds.
					firstDelay = Random.Range(3f, 3f);
					secondDelay = Random.Range(47f, 48f);
					warriorBoxDelay = 0f;
					coinBoxDelay = 0f;
					// A roughly even coin flip decides which box arrives first. If the draw is at
					// most 0.5, the gold box comes at 3 seconds and the warrior box at about 47.
					// Otherwise the order is reversed.
					if (Random.Range(0f, 1f) <= 0.5f)
					{
						coinBoxDelay = firstDelay;
						warriorBoxDelay = secondDelay;
					}
					else
					{
						warriorBoxDelay = firstDelay;
						coinBoxDelay = secondDelay;
					}
					// The warrior box carries five rewards: one regular warrior, three fast
					// warriors and one gold coin.
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(warriorBoxDelay, new Box.Reward[5]
					{
						Box.Reward.REGULAR_WARRIOR,
						Box.Reward.FAST_WARRIOR,
						Box.Reward.FAST_WARRIOR,
						Box.Reward.FAST_WARRIOR,
						Box.Reward.GOLD_COIN
					}, scene.ComputeBoxCarrierSpeedMult()));
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(coinBoxDelay, new Box.Reward[1] { Box.Reward.GOLD_COIN }, scene.ComputeBoxCarrierSpeedMult()));
					waveDuration = 60f;
					// This table starts 45 seconds from now with a duration of 60 − 45 = 15
					// seconds. That fits these spawns into the last 15 seconds of the 60-second
					// wave.
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitSetupPrefabsEx(45f, new VikingSpawnPoint.PrefabSetupData[2]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 10, waveDuration - 45f, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(5, 6, waveDuration - 45f, 1f, false)
					}, -1f));
					// This table applies at once and spans the full 60 seconds.
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[3]
					{
						new VikingSpawnPoint.PrefabSetupData(8, 24, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(0, 10, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 4, waveDuration, 1f, false)
					});
					scene.SetProgressBarTime(waveDuration, 1f);
					// FINAL_WAVE is set 10 seconds in, while the delayed table and the second box
					// are still pending on the scene.
					return Yield(2, new WaitForSeconds(10f));
				case 2:
					scene.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class TrenchSiegeWave : GenericGenerator<WaitForSeconds>
	{
		internal SpringScene scene;

		public TrenchSiegeWave(SpringScene self_)
		{
			scene = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new TrenchSiegeWaveEnumerator(scene);
		}

		[System.Serializable]
		internal sealed class TrenchSiegeWaveEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal GameObject siegeObject;

			internal SiegeMgr siegeManager;

			internal float waveDuration;

			internal SpringScene scene;

			public TrenchSiegeWaveEnumerator(SpringScene self_)
			{
				scene = self_;
			}

			/// <summary>
			/// Sets up foot spawns with a random wind. After 15 seconds it adds a short burst of
			/// spawns. After a further 55 seconds it orders the siege manager to retreat and sets
			/// FINAL_WAVE.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					scene.DefRockSetup(false);
					// The manager is looked up once here and kept in a field for case 3.
					siegeObject = GameObject.Find("Trench_SiegeMgr");
					siegeManager = siegeObject.GetComponent(typeof(SiegeMgr)) as SiegeMgr;
					// RANDOM_FROM_LIST mode picks among the two winds instead of playing them in
					// order.
					scene.SetWindDataList(new WindData[2]
					{
						new WindData(WindType.SOFT_BREEZE, 10f, 12f),
						new WindData(WindType.FROM_FORTRESS_SOFT, 4f, 6f)
					}, ListChangeMode.RANDOM_FROM_LIST);
					scene.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(Random.Range(18f, 22f), new Box.Reward[1] { Box.Reward.GOLD_COIN }, scene.ComputeBoxCarrierSpeedMult()));
					waveDuration = 60f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[3]
					{
						new VikingSpawnPoint.PrefabSetupData(8, 24, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(0, 10, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 4, waveDuration, 1f, false)
					});
					scene.SetProgressBarTime(waveDuration, 1f);
					return Yield(2, new WaitForSeconds(15f));
				case 2:
					// Adds three of each listed type over 10 seconds on top of the 60-second
					// table.
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[2]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 3, 10f, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(5, 3, 10f, 1f, false)
					});
					// Waits 60 − 5 = 55 seconds, so the retreat comes about 70 seconds after the
					// wave starts.
					return Yield(3, new WaitForSeconds(waveDuration - 5f));
				case 3:
					// Unity's bool conversion is false for a null or destroyed object, so the
					// retreat is skipped if the manager is gone.
					if (siegeManager)
					{
						siegeManager.Retreat();
					}
					scene.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class VehicleAssaultWave : GenericGenerator<YieldInstruction>
	{
		internal SpringScene scene;

		public VehicleAssaultWave(SpringScene self_)
		{
			scene = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new VehicleAssaultWaveEnumerator(scene);
		}

		[System.Serializable]
		internal sealed class VehicleAssaultWaveEnumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal int counter;

			internal float waveDuration;

			internal float delay;

			internal Wave finalWave;

			internal SpringScene scene;

			public VehicleAssaultWaveEnumerator(SpringScene self_)
			{
				scene = self_;
			}

			/// <summary>
			/// Spawns two vehicles with spawn tables between them, waiting on the threat coroutine
			/// twice. It then spawns the next wave and keeps it in finalWave.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					counter = 0;
					// Sets the 64-second bar once at the start. Case 5 later resets it to 20
					// seconds.
					scene.SetProgressBarTime(64f, 1f);
					waveDuration = 20f;
					VikingSpawnPoint.instance.SpawnVehicle(12);
					return Yield(2, new WaitForSeconds(5f));
				case 2:
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[4]
					{
						new VikingSpawnPoint.PrefabSetupData(0, 6, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 10, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 4, waveDuration, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(10, 4, waveDuration, 1.5f, false)
					});
					// The next table is set only after this threat coroutine ends.
					return Yield(3, scene.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(0f, 25f)));
				case 3:
					waveDuration = 20f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[2]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 7, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(5, 7, waveDuration, 1f, false)
					});
					// Kept in a field so that case 4 can shorten its tables to 20 − 10 = 10
					// seconds.
					delay = 10f;
					return Yield(4, new WaitForSeconds(delay));
				case 4:
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[2]
					{
						new VikingSpawnPoint.PrefabSetupData(8, 6, waveDuration - delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(6, 1, waveDuration - delay, 1.5f, false)
					});
					// Waits on the threat coroutine again with different arguments before the
					// second vehicle.
					return Yield(5, scene.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(0f, 0f)));
				case 5:
					VikingSpawnPoint.instance.SpawnVehicle(0);
					scene.InitCamouflage(7, SpringScene.springCamouflage);
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[3]
					{
						new VikingSpawnPoint.PrefabSetupData(8, 6, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(0, 12, waveDuration, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 3, waveDuration, 1.5f, false)
					});
					scene.SetProgressBarTime(waveDuration, 1f);
					// Waits 20 × 0.85 = 17 seconds, so the next wave is spawned before this
					// table's 20 seconds are over.
					return Yield(6, new WaitForSeconds(waveDuration * 0.85f));
				case 6:
					// SpawnNextWave's result is stored in finalWave before the state is set to
					// FINAL_WAVE.
					finalWave = scene.SpawnNextWave();
					scene.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}

	[System.Serializable]
	internal sealed partial class WindCarrierWave : GenericGenerator<YieldInstruction>
	{
		/// <summary>
		/// Back reference to the scene, passed to each new WindCarrierWaveEnumerator.
		/// </summary>
		internal SpringScene scene;

		public WindCarrierWave(SpringScene self_)
		{
			scene = self_;
		}

		/// <summary>
		/// Each call creates a separate enumerator that starts from its first state.
		/// </summary>
		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new WindCarrierWaveEnumerator(scene);
		}

		[System.Serializable]
		internal sealed partial class WindCarrierWaveEnumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal float waveDuration;

			internal float carrierDelay;

			/// <summary>
			/// The scene this enumerator's steps act on, set once by the constructor.
			/// </summary>
			internal SpringScene scene;

			public WindCarrierWaveEnumerator(SpringScene self_)
			{
				scene = self_;
			}
		}
	}
}

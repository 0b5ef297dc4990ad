/*
 * Eight scripted attack sequences for the spring scene, each written as a generator class whose
 * nested Enumerator is a state machine that Unity-style code can step through MoveNext. Each step
 * works through the owning SpringScene and the shared VikingSpawnPoint.instance: it sets rocks or
 * wind, starts box carriers, warrior waves or timed prefab batches, and feeds the progress bar. A
 * step either yields a started Coroutine, so the next step follows that coroutine, or yields a
 * WaitForSeconds pause. The generator object only stores the scene and hands out a new Enumerator,
 * which keeps the scene plus any wave arrays and delays between calls. Sequences one to seven each
 * finish by setting assaultState to FINAL_WAVE.
 */
using Boo.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityScript.Lang;

public partial class SpringScene : TutorialScene
{
	/// <summary>
	/// Sequence one queues a box of four gunner reinforcements, then runs seven waves and waits for
	/// all of them before entering the final-wave state.
	/// </summary>
	[Serializable]
	internal sealed class SpawnWaves1 : GenericGenerator<Coroutine>
	{
		/// <summary>
		/// Owning scene; every StartCoroutine and scene setting in the enumerator goes through this
		/// reference.
		/// </summary>
		internal SpringScene self;

		public SpawnWaves1(SpringScene self_)
		{
			self = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			// Each call builds a new Enumerator, so every enumeration starts again from the first
			// step instead of sharing progress.
			return new Enumerator(self);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			/// <summary>
			/// Wave table built in the first step and held on the enumerator instead of in a local.
			/// </summary>
			internal WaveSpawner.WaveData[] waves;

			internal SpringScene self;

			public Enumerator(SpringScene self_)
			{
				self = self_;
			}

			/// <summary>
			/// Each call runs one step, picked by _state. Yield(n, x) records n as the state to
			/// resume in and x as the value handed out, and the step then returns true. The final
			/// step calls YieldDefault(1), ignores its result and falls to return false, so the
			/// sequence ends on that same call. State 1 stays recorded, so any later call also
			/// returns false.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				// First step; the switch also lands here for any state it does not list. The
				// gunner box is started 20 s out with the scene's carrier speed multiplier and is
				// not waited on, so it runs beside the waves.
				default:
					self.assaultState = AssaultState.RUN;
					self.DefRockSetup();
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(20f, new Box.Reward[4]
					{
						Box.Reward.REINFORCEMENT_GUNNER,
						Box.Reward.REINFORCEMENT_GUNNER,
						Box.Reward.REINFORCEMENT_GUNNER,
						Box.Reward.REINFORCEMENT_GUNNER
					}, self.ComputeBoxCarrierSpeedMult()));
					// Seven waves: the first six vary only in the eighth count (4, 5, 5, 5, 6, 6)
					// and the drop type, with a silver coin on the sixth. The last wave moves its
					// count of 5 to the first slot. The table's length matches the seven intervals
					// passed below.
					waves = new WaveSpawner.WaveData[7]
					{
						new WaveSpawner.WaveData(0, 0, 0, 0, 0, 0, 0, 4, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 0, 0, 0, 0, 0, 0, 5, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 0, 0, 0, 0, 0, 0, 5, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 0, 0, 0, 0, 0, 0, 5, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 0, 0, 0, 0, 0, 0, 6, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 0, 0, 0, 0, 0, 0, 6, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(5, 0, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f)
					};
					// The bar gets the same table AutoWarriorWave runs, with 1 as the second
					// argument.
					VikingSpawnPoint.instance.SetProgressBarWaves(waves, 1f);
					// The wave coroutine is started and also yielded, so state 2 runs only once
					// that Coroutine is done. Under Unity's scheduler that means the whole run, at
					// 7, 7, 6, 6, 6, 20 and 20 s. The third array is seven zeros.
					if (!Yield(2, self.StartCoroutine(self.AutoWarriorWave(waves, new float[7] { 7f, 7f, 6f, 6f, 6f, 20f, 20f }, new float[7]))))
					{
						// Taken only if Yield reports false; the step then reaches return false
						// and the sequence stops without the final-wave state.
						break;
					}
					return true;
				case 2:
					// Reached after the waves finish. The sequence marks the final wave and ends
					// on this call.
					self.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Sequence two has the same shape as sequence one, with no rock setup and no box carrier, and
	/// eight waves that use the second, third and eighth counts.
	/// </summary>
	[Serializable]
	internal sealed class SpawnWaves2 : GenericGenerator<Coroutine>
	{
		/// <summary>
		/// Owning scene, set once by the constructor.
		/// </summary>
		internal SpringScene self;

		public SpawnWaves2(SpringScene self_)
		{
			self = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new Enumerator(self);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal WaveSpawner.WaveData[] waves;

			internal SpringScene self;

			public Enumerator(SpringScene self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					self.assaultState = AssaultState.RUN;
					// Silver coins ride the fifth and sixth waves. Only the last wave combines
					// three counts (5, 3 and 3).
					waves = new WaveSpawner.WaveData[8]
					{
						new WaveSpawner.WaveData(0, 4, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 4, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 5, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 6, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 0, 0, 0, 0, 0, 0, 6, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 6, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 0, 3, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 5, 3, 0, 0, 0, 0, 3, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f)
					};
					VikingSpawnPoint.instance.SetProgressBarWaves(waves, 1f);
					// Intervals run 8, 8, 8, 8, 12, 9, 12 and 9 s, one per wave. State 2 follows
					// only once the yielded wave coroutine is done.
					if (!Yield(2, self.StartCoroutine(self.AutoWarriorWave(waves, new float[8] { 8f, 8f, 8f, 8f, 12f, 9f, 12f, 9f }, new float[8]))))
					{
						break;
					}
					return true;
				case 2:
					// Final-wave state, then the sequence ends on this call.
					self.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Sequence three yields YieldInstruction rather than Coroutine, so it can wait on both
	/// coroutines and a WaitForSeconds pause. It runs two identical four-wave rounds, separated by
	/// a threat check and a box of three archer reinforcements.
	/// </summary>
	[Serializable]
	internal sealed class SpawnWaves3 : GenericGenerator<YieldInstruction>
	{
		internal SpringScene self;

		public SpawnWaves3(SpringScene self_)
		{
			self = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new Enumerator(self);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			/// <summary>
			/// Intervals for the first round only; the second round passes its own shorter array.
			/// </summary>
			internal float[] timeIntervals;

			internal WaveSpawner.WaveData[] waves;

			internal SpringScene self;

			public Enumerator(SpringScene self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					self.assaultState = AssaultState.RUN;
					self.DefRockSetup();
					// Four 8 s intervals, one for each of the four waves built next.
					timeIntervals = new float[4] { 8f, 8f, 8f, 8f };
					waves = new WaveSpawner.WaveData[4]
					{
						new WaveSpawner.WaveData(2, 3, 0, 0, 0, 0, 0, 1, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, 6f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 4, 0, 0, 0, 0, 0, 1, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, 6f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 5, 1, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, 6f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 5, 2, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f)
					};
					// The bar's second argument rises over the sequence: 0.45 here, 0.55 during
					// the pause and 1 for the second round.
					VikingSpawnPoint.instance.SetProgressBarWaves(waves, 0.45f);
					// State 2 follows only once the yielded first-round coroutine is done.
					if (!Yield(2, self.StartCoroutine(self.AutoWarriorWave(waves, timeIntervals, new float[4]))))
					{
						break;
					}
					return true;
				case 2:
					// Waits on WaitForThreatLEqual(0, 0) before the reinforcement step.
					if (!Yield(3, self.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(0f, 0f))))
					{
						break;
					}
					return true;
				case 3:
					// The archer box is sent with no delay and is not waited on; the pause below
					// runs while it travels.
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(0f, new Box.Reward[3]
					{
						Box.Reward.REINFORCEMENT_ARCHER,
						Box.Reward.REINFORCEMENT_ARCHER,
						Box.Reward.REINFORCEMENT_ARCHER
					}, self.ComputeBoxCarrierSpeedMult()));
					// Bar time and pause use the same value, so they line up: if g_WaitForPickTime
					// were 6, both would be 10 s.
					self.SetProgressBarTime(SceneDefs.g_WaitForPickTime + 4f, 0.55f);
					if (!Yield(4, new WaitForSeconds(SceneDefs.g_WaitForPickTime + 4f)))
					{
						break;
					}
					return true;
				case 4:
					// Same four waves as the first round, but the intervals drop from 8 s each to
					// 4, 4, 3.5 and 3.5 s.
					waves = new WaveSpawner.WaveData[4]
					{
						new WaveSpawner.WaveData(2, 3, 0, 0, 0, 0, 0, 1, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, 6f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 4, 0, 0, 0, 0, 0, 1, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, 6f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 5, 1, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, 6f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 5, 2, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f)
					};
					VikingSpawnPoint.instance.SetProgressBarWaves(waves, 1f);
					if (!Yield(5, self.StartCoroutine(self.AutoWarriorWave(waves, new float[4] { 4f, 4f, 3.5f, 3.5f }, new float[4]))))
					{
						break;
					}
					return true;
				case 5:
					// Reached once the second round finishes; the sequence ends on this call.
					self.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Sequence four schedules enemies through SetupPrefabsEx timed batches instead of
	/// AutoWarriorWave, and adds a barricade star objective.
	/// </summary>
	[Serializable]
	internal sealed class SpawnWaves4 : GenericGenerator<YieldInstruction>
	{
		internal SpringScene self;

		public SpawnWaves4(SpringScene self_)
		{
			self = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new Enumerator(self);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			/// <summary>
			/// Length of the current batch, also passed to the progress bar so the bar spans the
			/// same time.
			/// </summary>
			internal float delay;

			internal SpringScene self;

			public Enumerator(SpringScene self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// Replaces starManagementData with a one-element array, so the index 0 passed
					// next is the only index it has.
					self.starManagementData = new StartManagementData[1];
					self.SetupBarricadeDestroyStar("Wagon_Stuck", 0);
					self.DefRockSetup();
					// Silver-coin box after a random 32–45 s. Both this and the silver-coin fast
					// warrior on the next call, sent after 40–50 s, run alongside the batches.
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(32f, 45f), new Box.Reward[1] { Box.Reward.SILVER_COIN }, self.ComputeBoxCarrierSpeedMult()));
					self.StartCoroutine_Auto(VikingSpawnPoint.instance.WaitAndSpawnReward(UnityEngine.Random.Range(40f, 50f), VikingSpawnPoint.VikingType.FAST_WARRIOR, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER));
					delay = 60f;
					// Five entries share delay and 1.5 as their third and fourth arguments.
					// parseInt turns each float count into an int. First argument 0 appears twice.
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[5]
					{
						new VikingSpawnPoint.PrefabSetupData(0, UnityBuiltins.parseInt(4f), delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, UnityBuiltins.parseInt(8.8f), delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, UnityBuiltins.parseInt(4f), delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(10, UnityBuiltins.parseInt(7.6f), delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(0, UnityBuiltins.parseInt(4.4f), delay, 1.5f, false)
					});
					self.SetProgressBarTime(delay, 0.7f);
					// Waits on WaitForSpawnEndAndThreatLEqual(0) before the next step.
					if (!Yield(2, self.StartCoroutine(SceneDefs.instance.WaitForSpawnEndAndThreatLEqual(0f))))
					{
						break;
					}
					return true;
				case 2:
					// Range(5f, 5f) has equal bounds, so the double-arrow box always comes after
					// exactly 5 s.
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(5f, 5f), new Box.Reward[1] { Box.Reward.DOUBLE_ARROW }, self.ComputeBoxCarrierSpeedMult()));
					self.SetProgressBarTime(SceneDefs.g_WaitForPickTime, 0.75f);
					// The pause equals the bar time set just above.
					if (!Yield(3, new WaitForSeconds(SceneDefs.g_WaitForPickTime)))
					{
						break;
					}
					return true;
				case 3:
					// Second batch of 15 s. The sequence marks the final wave and ends on this
					// call, so it does not wait for this batch.
					delay = 15f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[4]
					{
						new VikingSpawnPoint.PrefabSetupData(0, UnityBuiltins.parseInt(5.6f), delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, UnityBuiltins.parseInt(8.8f), delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, UnityBuiltins.parseInt(4.4f), delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(10, UnityBuiltins.parseInt(7.6f), delay, 1.5f, false)
					});
					self.SetProgressBarTime(delay, 1f);
					self.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Sequence five cycles a rock list, runs seven waves without waiting on them and, after a
	/// threat-based wait, opens the left border with a ram and one extra batch.
	/// </summary>
	[Serializable]
	internal sealed class SpawnWaves5 : GenericGenerator<Coroutine>
	{
		internal SpringScene self;

		public SpawnWaves5(SpringScene self_)
		{
			self = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new Enumerator(self);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal float[] timeIntervals;

			internal WaveSpawner.WaveData[] waves;

			internal float delay;

			internal SpringScene self;

			public Enumerator(SpringScene self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					// SEQUENCE_LOOP cycles four standard rocks and then a pig rock.
					self.SetRockDataList(new RockData[5]
					{
						new RockData(Rock.RockType.STANDARD_ROCK, 0),
						new RockData(Rock.RockType.STANDARD_ROCK, 0),
						new RockData(Rock.RockType.STANDARD_ROCK, 0),
						new RockData(Rock.RockType.STANDARD_ROCK, 0),
						new RockData(Rock.RockType.PIG_ROCK, 0)
					}, ListChangeMode.SEQUENCE_LOOP);
					// Two gold-coin boxes, at 10–15 s and 40–45 s, both running beside the waves.
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(10f, 15f), new Box.Reward[1] { Box.Reward.GOLD_COIN }, self.ComputeBoxCarrierSpeedMult()));
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(40f, 45f), new Box.Reward[1] { Box.Reward.GOLD_COIN }, self.ComputeBoxCarrierSpeedMult()));
					timeIntervals = new float[7] { 8f, 8f, 8f, 8f, 8f, 8f, 8f };
					waves = new WaveSpawner.WaveData[7]
					{
						new WaveSpawner.WaveData(0, 3, 0, 0, 0, 0, 0, 3, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 4, 0, 0, 0, 0, 0, 3, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 5, 0, 0, 0, 0, 0, 3, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(5, 0, 0, 0, 0, 0, 0, 6, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(5, 7, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(5, 8, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 0, 6, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f)
					};
					VikingSpawnPoint.instance.SetProgressBarWaves(waves, 0.9f);
					// Started but not yielded; the wait below decides when state 2 runs, so later
					// steps can overlap the last waves.
					self.StartCoroutine(self.AutoWarriorWave(waves, timeIntervals, new float[7]));
					// Seven 8 s intervals; delay is whatever ComputeWarriorWaveDelay returns for
					// them, minus 8 s. If it returned their sum, 56 s, delay would be 48 s.
					delay = SceneDefs.ComputeWarriorWaveDelay(timeIntervals) - 8f;
					if (!Yield(2, self.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(delay, 0f))))
					{
						break;
					}
					return true;
				case 2:
					// Opens left-border spawning with 10, sends a ram with WEAK_WARRIOR and queues
					// one prefab entry whose sixth argument is 14. The bar gets 5 s, and the
					// sequence ends on this call.
					VikingSpawnPoint.instance.EnableSpawnAtLeftBorder(10f);
					VikingSpawnPoint.instance.SpawnRamEx(1, VikingSpawnPoint.VikingType.WEAK_WARRIOR);
					VikingSpawnPoint.instance.SetupPrefabs(new VikingSpawnPoint.PrefabSetupData[1]
					{
						new VikingSpawnPoint.PrefabSetupData(1, 2, 2.5f, 2.5f, false, 14)
					});
					self.SetProgressBarTime(5f, 1f);
					self.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Sequence six sets random wind and waits on a two-wave opener. It then starts four larger
	/// waves and two timed batches and ends without waiting for them.
	/// </summary>
	[Serializable]
	internal sealed class SpawnWaves6 : GenericGenerator<Coroutine>
	{
		internal SpringScene self;

		public SpawnWaves6(SpringScene self_)
		{
			self = self_;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new Enumerator(self);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal WaveSpawner.WaveData[] waves;

			internal SpringScene self;

			public Enumerator(SpringScene self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					self.DefRockSetup();
					// RANDOM_FROM_LIST picks entries from the list at random; each entry carries
					// two floats.
					self.SetWindDataList(new WindData[2]
					{
						new WindData(WindType.SOFT_BREEZE, 3f, 5f),
						new WindData(WindType.TO_FORTRESS_SOFT, 12f, 16f)
					}, ListChangeMode.RANDOM_FROM_LIST);
					waves = new WaveSpawner.WaveData[2]
					{
						new WaveSpawner.WaveData(0, 4, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(0, 4, 0, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f)
					};
					VikingSpawnPoint.instance.SetProgressBarWaves(waves, 0.1f);
					// State 2 follows only once the yielded two-wave opener is done.
					if (!Yield(2, self.StartCoroutine(self.AutoWarriorWave(waves, new float[2] { 8f, 8f }, new float[2]))))
					{
						break;
					}
					return true;
				case 2:
					waves = new WaveSpawner.WaveData[4]
					{
						new WaveSpawner.WaveData(2, 6, 2, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 6, 2, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_GOLD, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(2, 6, 2, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, -1f, 0f, 0.5f, 0f),
						new WaveSpawner.WaveData(3, 6, 2, 0, 0, 0, 0, 0, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, -1f, 0f, 0.5f, 0f)
					};
					// Four waves 15 s apart, not waited on; gold rides the second wave and silver
					// the fourth.
					self.StartCoroutine(self.AutoWarriorWave(waves, new float[4] { 15f, 15f, 15f, 15f }, new float[4]));
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(30f, 35f), new Box.Reward[1] { Box.Reward.SILVER_COIN }, self.ComputeBoxCarrierSpeedMult()));
					// Two 55 s batches with 14 as sixth argument run beside the waves. The bar
					// below is given 60 s, longer than either.
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[2]
					{
						new VikingSpawnPoint.PrefabSetupData(1, 8, 55f, 1.5f, false, 14),
						new VikingSpawnPoint.PrefabSetupData(2, 8, 55f, 1.5f, false, 14)
					});
					self.SetProgressBarTime(60f, 1f);
					self.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	/// <summary>
	/// Sequence seven sets random wind and waits on a berserker-arrow box, a pause and a single
	/// wave, then starts seven timed batches and ends.
	/// </summary>
	[Serializable]
	internal sealed class SpawnWaves7 : GenericGenerator<YieldInstruction>
	{
		internal SpringScene self;

		public SpawnWaves7(SpringScene self_)
		{
			self = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new Enumerator(self);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			/// <summary>
			/// Single-wave table built in state 3.
			/// </summary>
			internal WaveSpawner.WaveData[] waves;

			internal float delay;

			internal SpringScene self;

			public Enumerator(SpringScene self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					self.DefRockSetup();
					self.SetWindDataList(new WindData[2]
					{
						new WindData(WindType.TO_FORTRESS_SOFT, 3f, 6f),
						new WindData(WindType.TO_FORTRESS_STRONG, 3f, 6f)
					}, ListChangeMode.RANDOM_FROM_LIST);
					// Silver-coin box after 42.5–48 s, not waited on.
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(42.5f, 48f), new Box.Reward[1] { Box.Reward.SILVER_COIN }, self.ComputeBoxCarrierSpeedMult()));
					// The berserker-arrow box after 1.5–3 s is yielded, so state 2 follows only
					// once that carrier coroutine is done.
					if (!Yield(2, self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(1.5f, 3f), new Box.Reward[1] { Box.Reward.BERSERKER_ARROW }, self.ComputeBoxCarrierSpeedMult()))))
					{
						break;
					}
					return true;
				case 2:
					// Then a fixed pause of g_WaitForPickTime plus 6.5 s.
					if (!Yield(3, new WaitForSeconds(SceneDefs.g_WaitForPickTime + 6.5f)))
					{
						break;
					}
					return true;
				case 3:
					waves = new WaveSpawner.WaveData[1]
					{
						new WaveSpawner.WaveData(5, 3, 3, 0, 0, 0, 0, 3, PickObjMgr.PickObjectPropType.PICK_OBJ_COIN_SILVER, -1f, 0f, 0.5f, 0f)
					};
					// One wave with interval 0 and 0.25 in the third array. Every other sequence
					// passes zeros there.
					if (!Yield(4, self.StartCoroutine(self.AutoWarriorWave(waves, new float[1], new float[1] { 0.25f }))))
					{
						break;
					}
					return true;
				case 4:
					delay = 60f;
					// Seven 60 s batches. The last three also pass a sixth argument (14, 14 and
					// 0), and the last two use 5 rather than 1.5 as the fourth.
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[7]
					{
						new VikingSpawnPoint.PrefabSetupData(14, 5, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 5, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(0, 10, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 9, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(1, 3, delay, 1.5f, false, 14),
						new VikingSpawnPoint.PrefabSetupData(2, 3, delay, 5f, false, 14),
						new VikingSpawnPoint.PrefabSetupData(1, 3, delay, 5f, false, 0)
					});
					self.SetProgressBarTime(delay, 1f);
					self.assaultState = AssaultState.FINAL_WAVE;
					YieldDefault(1);
					break;
				case 1:
					break;
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed partial class SpawnWaves8 : GenericGenerator<YieldInstruction>
	{
		/// <summary>
		/// Owning scene, copied into each Enumerator that GetEnumerator builds.
		/// </summary>
		internal SpringScene self;

		public SpawnWaves8(SpringScene self_)
		{
			self = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			// A new Enumerator per call, so each enumeration starts from its own first step.
			return new Enumerator(self);
		}

		[Serializable]
		internal sealed partial class Enumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			/// <summary>
			/// Float held on the enumerator across MoveNext calls, in the same way as the delay
			/// fields of sequences four, five and seven.
			/// </summary>
			internal float delay;

			internal SpringScene self;

			public Enumerator(SpringScene self_)
			{
				// Only the scene is set here; delay keeps the float default of 0 until a step
				// assigns it.
				self = self_;
			}
		}
	}
}

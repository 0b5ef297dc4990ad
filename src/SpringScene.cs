using UnityEngine;
using System.Collections.Generic;

public partial class SpringScene : TutorialScene
{
	// Camouflage prefab indices for SceneDefs.InitCamouflage.
	[System.NonSerialized]
	public static int[] springCamouflage = { 0, 1 };
	[System.NonSerialized]
	public static int[] springDayCamouflage = { 2, 3 };

	[System.Serializable]
	internal sealed partial class wg : Boo.Lang.GenericGenerator<YieldInstruction>
	{
		internal SpringScene cme;

		public wg(SpringScene self_)
		{
			cme = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new wh(cme);
		}

		[System.Serializable]
		internal sealed partial class wh : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
		{
			internal float cmf;

			internal SpringScene cmg;

			public wh(SpringScene self_)
			{
				cmg = self_;
			}
		}
	}

	internal sealed partial class ww : Boo.Lang.GenericGenerator<YieldInstruction>
	{
		internal sealed partial class wx : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
		{
			public override bool MoveNext()
			{
				switch (_state)
				{
				// Two stages under a changing wind; cnt is the stage duration, cnu the delay of the
				// gold carrier.
				default:
					((SceneDefs)cnv).DefRockSetup(false);
					((SceneDefs)cnv).SetWindDataList(new WindData[2]
					{
						new WindData(WindType.SOFT_BREEZE, 3f, 4f),
						new WindData(WindType.TO_FORTRESS_SOFT, 8f, 12f)
					}, ListChangeMode.RANDOM_FROM_LIST);
					cnt = 60f;
					cnu = UnityEngine.Random.Range(25f, 30f);
					cnv.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(cnu, new Box.Reward[1] { Box.Reward.GOLD_COIN }, ((SceneDefs)cnv).ComputeBoxCarrierSpeedMult()));
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[3]
					{
						new VikingSpawnPoint.PrefabSetupData(0, 8, cnt, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 12, cnt, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 4, cnt, 1.5f, false)
					});
					((SceneDefs)cnv).SetProgressBarTime(cnt, 0.8f);
					return Yield(2, cnv.StartCoroutine(SceneDefs.instance.WaitForThreatLEqual(cnt, 0f)));
				case 2:
					cnt = 15f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[2]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 6, cnt, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(5, 6, cnt, 1f, false)
					});
					((SceneDefs)cnv).SetProgressBarTime(cnt, 1f);
					cnv.assaultState = AssaultState.FINAL_WAVE;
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
			public override bool MoveNext()
			{
				switch (_state)
				{
				default:
					self.assaultState = AssaultState.RUN;
					((SceneDefs)self).DefRockSetup();
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(UnityEngine.Random.Range(20f, 25f), new Box.Reward[1] { Box.Reward.SILVER_COIN }, ((SceneDefs)self).ComputeBoxCarrierSpeedMult()));
					delay = 60f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[4]
					{
						new VikingSpawnPoint.PrefabSetupData(0, 10, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(8, 10, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(9, 5, delay, 1.5f, false),
						new VikingSpawnPoint.PrefabSetupData(1, 4, delay, 1.5f, false, 14)
					});
					((SceneDefs)self).SetProgressBarTime(delay, 0.8f);
					if (!Yield(2, self.StartCoroutine(SceneDefs.instance.WaitForSpawnEndAndThreatLEqual(0f))))
					{
						break;
					}
					return true;
				case 2:
					self.StartCoroutine(VikingSpawnPoint.instance.WaitAndSpawnBoxCarrier(0f, new Box.Reward[1] { Box.Reward.POWER_ARROW }, ((SceneDefs)self).ComputeBoxCarrierSpeedMult()));
					((SceneDefs)self).SetProgressBarTime(SceneDefs.g_WaitForPickTime, 0.85f);
					if (!Yield(3, new WaitForSeconds(SceneDefs.g_WaitForPickTime)))
					{
						break;
					}
					return true;
				case 3:
					delay = 20f;
					VikingSpawnPoint.instance.SetupPrefabsEx(new VikingSpawnPoint.PrefabSetupData[3]
					{
						new VikingSpawnPoint.PrefabSetupData(13, 8, delay, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(5, 8, delay, 1f, false),
						new VikingSpawnPoint.PrefabSetupData(10, 4, delay, 1.5f, false)
					});
					((SceneDefs)self).SetProgressBarTime(delay, 1f);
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
}

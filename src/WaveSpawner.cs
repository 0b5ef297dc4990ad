using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WaveSpawner : MonoBehaviour
{
	[System.Serializable]
	public class WaveData
	{
		public int pool;
		public int inWave;
		public int easyBreakWave;
		public int kind3Count;
		public int kind4Count;
		public int kind5Count;
		public int kind6Count;
		public int kind7Count;
		public PickObjMgr.PickObjectPropType pickObjPropType = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE;
		public float setHitValue = -1f;
		public float startDelay;
		public float warriorDelay = 0.5f;
		public float f12;

		public WaveData(int pool = 0, int inWave = 0, int easyBreakWave = 0, int kind3Count = 0, int kind4Count = 0, int kind5Count = 0, int kind6Count = 0, int kind7Count = 0, PickObjMgr.PickObjectPropType pickObjPropType = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, float setHitValue = -1f, float startDelay = 0f, float warriorDelay = 0.5f, float f12 = 0f)
		{
			this.pool = pool;
			this.inWave = inWave;
			this.easyBreakWave = easyBreakWave;
			this.kind3Count = kind3Count;
			this.kind4Count = kind4Count;
			this.kind5Count = kind5Count;
			this.kind6Count = kind6Count;
			this.kind7Count = kind7Count;
			this.pickObjPropType = pickObjPropType;
			this.setHitValue = setHitValue;
			this.startDelay = startDelay;
			this.warriorDelay = warriorDelay;
			this.f12 = f12;
		}

		// The counts of the eight warrior kinds, in WaveSpawner.warriorPrefab order.
		public virtual int[] Counts()
		{
			return new int[] { pool, inWave, easyBreakWave, kind3Count, kind4Count, kind5Count, kind6Count, kind7Count };
		}

		// The time the wave takes to come out: startDelay first, then one warrior every warriorDelay seconds.
		public virtual float TimeEstimation()
		{
			int count = 0;
			int[] counts = Counts();
			for (int i = 0; i < counts.Length; i++)
				count += counts[i];
			return startDelay + count * warriorDelay;
		}
	}

	[System.NonSerialized]
	public static WaveSpawner instance;

	// Viking prefab of each warrior kind counted in WaveData.
	public int[] warriorPrefab = { 0, 8, 9, 10, 13, 5, 6, 1 };

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	// The kinds come one after the other; the first warrior carries the wave's pick object and
	// a setHitValue of 0 or more replaces the warriors' hit value.
	public virtual void SpawnWarriorWave(WaveData wd)
	{
		int[] counts = wd.Counts();
		List<VikingSpawnPoint.PrefabSetupData> data = new List<VikingSpawnPoint.PrefabSetupData>();
		float delay = wd.startDelay;
		for (int i = 0; i < counts.Length; i++)
			if (counts[i] > 0)
			{
				VikingSpawnPoint.PrefabSetupData d = new VikingSpawnPoint.PrefabSetupData(warriorPrefab[i], counts[i], counts[i] * wd.warriorDelay, delay, false);
				d.hitValue = wd.setHitValue;
				if (data.Count == 0)
					d.reward = wd.pickObjPropType;
				data.Add(d);
				delay += counts[i] * wd.warriorDelay;
			}
		VikingSpawnPoint.instance.SetupPrefabsEx(data.ToArray());
		SceneDefs.instance.OnWaveSpawned();
	}
}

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
		public int c3;
		public int c4;
		public int c5;
		public int c6;
		public int c7;
		public PickObjMgr.PickObjectPropType pickObjPropType = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE;
		public float setHitValue = -1f;
		public float f10;
		public float f11 = 0.5f;
		public float f12;

		public WaveData(int pool = 0, int inWave = 0, int easyBreakWave = 0, int c3 = 0, int c4 = 0, int c5 = 0, int c6 = 0, int c7 = 0, PickObjMgr.PickObjectPropType pickObjPropType = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE, float setHitValue = -1f, float f10 = 0f, float f11 = 0.5f, float f12 = 0f)
		{
			this.pool = pool;
			this.inWave = inWave;
			this.easyBreakWave = easyBreakWave;
			this.c3 = c3;
			this.c4 = c4;
			this.c5 = c5;
			this.c6 = c6;
			this.c7 = c7;
			this.pickObjPropType = pickObjPropType;
			this.setHitValue = setHitValue;
			this.f10 = f10;
			this.f11 = f11;
			this.f12 = f12;
		}

		// The counts of the eight warrior kinds, in WaveSpawner.warriorPrefab order.
		public virtual int[] Counts()
		{
			return new int[] { pool, inWave, easyBreakWave, c3, c4, c5, c6, c7 };
		}

		// The time the wave takes to come out: f10 first, then one warrior every f11 seconds.
		public virtual float TimeEstimation()
		{
			int count = 0;
			int[] counts = Counts();
			for (int i = 0; i < counts.Length; i++)
				count += counts[i];
			return f10 + count * f11;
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
		float delay = wd.f10;
		for (int i = 0; i < counts.Length; i++)
			if (counts[i] > 0)
			{
				VikingSpawnPoint.PrefabSetupData d = new VikingSpawnPoint.PrefabSetupData(warriorPrefab[i], counts[i], counts[i] * wd.f11, delay, false);
				d.hitValue = wd.setHitValue;
				if (data.Count == 0)
					d.reward = wd.pickObjPropType;
				data.Add(d);
				delay += counts[i] * wd.f11;
			}
		VikingSpawnPoint.instance.SetupPrefabsEx(data.ToArray());
		SceneDefs.instance.OnWaveSpawned();
	}
}

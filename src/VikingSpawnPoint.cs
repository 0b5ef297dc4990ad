using UnityEngine;
using System.Collections;

[System.Serializable]
public class VikingSpawnPoint : MonoBehaviour
{
	[System.Serializable]
	public enum VikingType
	{
		WEAK_WARRIOR,
		REGULAR_WARRIOR,
		FAST_WARRIOR,
		RAM_02,
		LARGE_VIKING,
		STRONG_WARRIOR,
		WALK_BOW_FAST,
		WALK_SWORD,
		WALK_SPEAR_FAST,
		STEALTH_SPEAR,
		CATAPULT,
		GIANT,
		ELITE
	}

	[System.Serializable]
	public enum VehicleType
	{
		SHIELD,
		SHIELD_HARD
	}

	[System.Serializable]
	public class PrefabSetupData
	{
		public int prefabIndex;
		public VikingType vikingType;
		public bool byType;
		public int count;
		public float duration;
		public float delay;
		public bool flag;
		public int windEffPrefabInd = -1;

		public PrefabSetupData(int prefabIndex, int count, float duration, float delay, bool b, int windEffPrefabInd = -1)
		{
			this.prefabIndex = prefabIndex;
			this.count = count;
			this.duration = duration;
			this.delay = delay;
			flag = b;
			this.windEffPrefabInd = windEffPrefabInd;
		}

		public PrefabSetupData(VikingType type, int count, float duration, float delay, bool b)
		{
			prefabIndex = -1;
			vikingType = type;
			byType = true;
			this.count = count;
			this.duration = duration;
			this.delay = delay;
			flag = b;
		}
	}

	[System.NonSerialized]
	public static VikingSpawnPoint instance;

	public PickObjMgr.PickObjectPropType pusherPickObj = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE;
	public PickObjMgr.PickObjectPropType ramPickObj = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE;
	public int maxCamouflageCounter;
	public int camouflageEnabled;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void SetupPrefabs(PrefabSetupData[] data)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetupPrefabsEx(PrefabSetupData[] data)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetupVehiclePrefabsEx(PrefabSetupData[] data)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator WaitSetupPrefabsEx(float delay, PrefabSetupData[] data, float interval)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator WaitAndSpawnBoxCarrier(float delay, Box.Reward[] rewards, float speedMult)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator WaitAndSpawnReward(float delay, VikingType type, PickObjMgr.PickObjectPropType reward)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator WaitAndSpawnVehicle(float delay, VehicleType type)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator WaitForVehicleCount(int count)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetType2Reward(VikingType type, PickObjMgr.PickObjectPropType reward)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void DisableAllPrefabs()
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetProgressBarWaves(WaveSpawner.WaveData[] waves, float target)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetProgressBarWavesTime(WaveSpawner.WaveData[] waves, float target)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetProgressBarTimeEx(PrefabSetupData[] data, float target)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SpawnPrefab(int index)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SpawnVehicle(int index)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SpawnRamEx(int count, VikingType type)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetupVehicleSpawn(VehicleType type)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void EnableSpawnAtLeftBorder(float time)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void DestroyAllVehicles()
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}
}

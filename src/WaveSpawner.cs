using UnityEngine;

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

		public virtual float TimeEstimation()
		{
			// Job 1: spring stage assault
			throw new System.NotImplementedException("job 1");
		}
	}

	[System.NonSerialized]
	public static WaveSpawner instance;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void SpawnWarriorWave(WaveData wd)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}
}

using UnityEngine;
using System.Collections;

// The scene of an assault: its level script, world bounds, wind, rocks and managers.
[System.Serializable]
public class SceneDefs : MonoBehaviour
{
	[System.NonSerialized]
	public static SceneDefs instance;
	[System.NonSerialized]
	public static float g_WaitForPickTime = 5f;

	public AssaultState assaultState = AssaultState.RUN;
	public StartManagementData[] starManagementData;
	// A negative value keeps the range of the profile's upgrade.
	public float maxSlingshotRangeOverride = -1f;
	public Vector2 vMinScene = new Vector2(-100f, -10f);
	public Vector2 vMaxScene = new Vector2(100f, 50f);
	public float windForce;
	// Indexed by MgrType.
	public Mgr[] managers = new Mgr[0];

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual Mgr GetMgr(MgrType type)
	{
		if ((int)type < 0 || (int)type >= managers.Length)
			return null;
		return managers[(int)type];
	}

	// The time the waves take when started with these delays: the sum of the delays.
	public static float ComputeWarriorWaveDelay(float[] fDelaysBetweenWaves)
	{
		float delay = 0f;
		for (int i = 0; i < fDelaysBetweenWaves.Length; i++)
			delay += fDelaysBetweenWaves[i];
		return delay;
	}

	public virtual void DefRockSetup()
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void DefRockSetup(bool b)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual float ComputeBoxCarrierSpeedMult()
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator AutoWarriorWave(WaveSpawner.WaveData[] waveDatas, float[] fDelaysBetweenWaves = null, float[] fDelaysInWaves = null, float fDelayBetweenWaves = 0f)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetProgressBarTime(float time, float target)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetProgressBarVikingCount(int count, VikingSpawnPoint.VikingType[] types, float target)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator WaitForThreatLEqual(float threat)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator WaitForThreatLEqual(float delay, float threat)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator WaitForSpawnEndAndThreatLEqual(float threat)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator WaitForCharSpawnEndAndThreatLEqual(float threat)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetupBarricadeDestroyStar(string objName, int starIndex)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetupCatapultObstacleTimedDestructionStar(string objName, int starIndex)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetRockDataList(RockData[] list, ListChangeMode mode)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void ReplaceRockData(Rock.RockType from, Rock.RockType to)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator ForceStandardRocks(bool b, float time)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetWindDataList(WindData[] list, ListChangeMode mode)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void SetWindType(WindType type, float time)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void InitCamouflage(int count, int[] camouflage)
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual void InitTransientStats()
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual Wave SpawnNextWave()
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	public virtual IEnumerator DefSpawnAllWaves()
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}

	// The scene's skippable wait (the pause before the next endless day) ends at once: the pause
	// button no longer offers the skip.
	public virtual void OnSkipHit()
	{
		GlobalObj.instance.SetPauseMode(PauseButtonMode.PAUSE_DISABLED);
	}

	public virtual void OnStopAmbient()
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void OnAbortScene()
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void StartSpeech(SoundType type)
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}

	public virtual void StopSpeech()
	{
		// Job 2: slingshot
		throw new System.NotImplementedException("job 2");
	}
}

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

	// wind: the list plays in its mode, each entry for a random time between its bounds
	public WindData[] windData = new WindData[0];
	public ListChangeMode windMode = ListChangeMode.NO_CHANGE;
	public int windIndex = -1;
	public WindType windType = WindType.SOFT_BREEZE;
	public float windTime;
	// Indexed by WindType; positive blows toward the fortress.
	public float[] windTypeForce = { 0f, 1f, 2.5f, 5f, -1f, -2.5f, -5f };

	// rocks the slingshot loads, in the list's mode
	public RockData[] defRockData = { new RockData(Rock.RockType.STANDARD_ROCK, 0f) };
	public RockData[] rockData = new RockData[0];
	public ListChangeMode rockMode = ListChangeMode.SEQUENCE_LOOP;
	public int rockIndex = -1;
	public bool forceStandardRocks;

	// progress bar: moves from its value to the target over a time, or over counted steps (waves
	// spawned, or kills of the counted viking types)
	public float progressBar;
	public float progressBarFrom;
	public float progressBarTarget;
	public float progressBarTime;
	public float progressBarElapsed;
	public int progressBarCount;
	public int progressBarDone;
	public VikingSpawnPoint.VikingType[] progressBarTypes;

	// scene waves for SpawnNextWave
	public Wave[] waves = new Wave[0];
	public int nextWave;

	public float catapultObstacleTimeLimit = 45f;
	// Indexed by Profile.TransientStat.
	public int[] transientStat = new int[(int)Profile.TransientStat.COUNT];
	// Box rewards won in this assault that are not coins, indexed by Box.Reward.
	public int[] boxRewardCount = new int[10];
	public int threat;
	public FortressRepairAlert fortressRepairAlert;
	AssaultState lastAssaultState = AssaultState.RUN;
	bool levelEndSent;

	public virtual void Awake()
	{
		instance = this;
	}

	// The level opens with its lobby: the fade clears and the HUD shows only the briefing's layers.
	public virtual void Start()
	{
		GlobalObj.instance.SetHudMode(HudMode.HUD_DISABLED);
		GlobalObj.instance.SetHudMode(HudMode.FADE);
		GlobalObj.instance.ShowBriefingPlanks();
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	// Called when the lobby is gone: the level's counters start over and the script begins.
	public virtual void BeginAssault()
	{
		// an endless run's points add up over its days
		if (GlobalObj.instance.endlessAssaultDay <= 0)
			GlobalObj.instance.levelPoints = 0;
		GlobalObj.instance.levelCoins = 0;
		GlobalObj.instance.mgrUpdate = true;
		InputMgr.instance.attackEnabled = true;
		assaultState = AssaultState.RUN;
		DefRockSetup(false);
		if (fortressRepairAlert)
		{
			fortressRepairAlert.Init();
			fortressRepairAlert.SetEnabled(true);
		}
		VikingSpawnPoint spawnPoint = VikingSpawnPoint.instance;
		for (int i = 0; i < spawnPoint.sceneVehicles.Length; i++)
			spawnPoint.SpawnVehicle(spawnPoint.sceneVehicles[i]);
	}

	public virtual void Update()
	{
		threat = GetThreat();
		if (windTime > 0f)
		{
			windTime -= Time.deltaTime;
			if (windTime <= 0f)
				NextWind();
		}
		float f = 1f;
		if (progressBarCount > 0)
			f = (float)progressBarDone / progressBarCount;
		else if (progressBarTime > 0f)
		{
			progressBarElapsed += Time.deltaTime;
			f = progressBarElapsed / progressBarTime;
		}
		progressBar = Mathf.Lerp(progressBarFrom, progressBarTarget, Mathf.Clamp01(f));
		if (starManagementData != null)
			for (int i = 0; i < starManagementData.Length; i++)
				if (starManagementData[i] != null)
					starManagementData[i].Check();
		if (assaultState != lastAssaultState)
		{
			lastAssaultState = assaultState;
			Debug.Log("Assault state: " + assaultState);
		}
		if (assaultState == AssaultState.FINAL_WAVE && !levelEndSent && threat == 0 && VikingSpawnPoint.instance.SpawnEnd(false) && (!Fortress.instance || !Fortress.instance.IsInvaded()))
		{
			levelEndSent = true;
			Debug.Log("Assault won");
			GlobalObj.instance.OnLevelEnd(true);
		}
	}

	public virtual Mgr GetMgr(MgrType type)
	{
		if ((int)type < 0 || (int)type >= managers.Length)
			return null;
		return managers[(int)type];
	}

	// The enemies that still attack: live foot vikings and vehicles, and those the schedule has still
	// to spawn; box carriers do not count.
	public virtual int GetThreat()
	{
		int count = 0;
		Mgr mgr = GetMgr(MgrType.VIKING);
		if (mgr)
			for (int i = 0; i < mgr.items.Count; i++)
			{
				Viking viking = mgr.items[i] ? mgr.items[i].GetComponent(typeof(Viking)) as Viking : null;
				if (viking && viking.IsThreat())
					count++;
			}
		if (VikingSpawnPoint.instance)
			count += VikingSpawnPoint.instance.VehicleCount() + VikingSpawnPoint.instance.ScheduledCount();
		return count;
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
		DefRockSetup(true);
	}

	// The default rocks; resetWind also calms the wind.
	public virtual void DefRockSetup(bool resetWind)
	{
		forceStandardRocks = false;
		SetRockDataList((RockData[])defRockData.Clone(), ListChangeMode.SEQUENCE_LOOP);
		if (resetWind)
		{
			windData = new WindData[0];
			SetWindType(WindType.SOFT_BREEZE, 0f);
		}
	}

	// Box carriers get faster level after level.
	public virtual float ComputeBoxCarrierSpeedMult()
	{
		return 1f + 0.01f * Mathf.Max(0, GlobalObj.instance.currentLevelIndex);
	}

	// Spawns each wave and waits its delay (fDelayBetweenWaves where fDelaysBetweenWaves has no
	// entry); a positive fDelaysInWaves entry spaces that wave's warriors.
	public virtual IEnumerator AutoWarriorWave(WaveSpawner.WaveData[] waveDatas, float[] fDelaysBetweenWaves = null, float[] fDelaysInWaves = null, float fDelayBetweenWaves = 0f)
	{
		if (waveDatas.Length == 0)
			yield break;
		VikingSpawnPoint.instance.pendingSpawns++;
		for (int i = 0; i < waveDatas.Length; i++)
		{
			if (fDelaysInWaves != null && i < fDelaysInWaves.Length && fDelaysInWaves[i] > 0f)
				waveDatas[i].warriorDelay = fDelaysInWaves[i];
			WaveSpawner.instance.SpawnWarriorWave(waveDatas[i]);
			if (i == waveDatas.Length - 1)
				VikingSpawnPoint.instance.pendingSpawns--;
			yield return new WaitForSeconds(fDelaysBetweenWaves != null && i < fDelaysBetweenWaves.Length ? fDelaysBetweenWaves[i] : fDelayBetweenWaves);
		}
	}

	public virtual void SetProgressBarTime(float time, float target)
	{
		SetProgressBar(target);
		progressBarTime = time;
		Debug.Log("Progress bar: " + progressBar.ToString("0.##") + " -> " + target + " over " + time.ToString("0.#") + " s");
	}

	// Without types the steps are the waves spawned.
	public virtual void SetProgressBarVikingCount(int count, VikingSpawnPoint.VikingType[] types, float target)
	{
		SetProgressBar(target);
		progressBarCount = count;
		progressBarTypes = types;
		Debug.Log("Progress bar: " + progressBar.ToString("0.##") + " -> " + target + " over " + count + (types == null ? " waves" : " kills"));
	}

	public virtual void SetProgressBar(float target)
	{
		progressBarFrom = progressBar;
		progressBarTarget = target;
		progressBarTime = 0f;
		progressBarElapsed = 0f;
		progressBarCount = 0;
		progressBarDone = 0;
		progressBarTypes = null;
	}

	public virtual void OnWaveSpawned()
	{
		if (progressBarCount > 0 && progressBarTypes == null)
			progressBarDone++;
	}

	public virtual void OnVikingKilled(VikingSpawnPoint.VikingType type)
	{
		if (progressBarTypes != null && System.Array.IndexOf(progressBarTypes, type) >= 0)
			progressBarDone++;
	}

	public virtual IEnumerator WaitForThreatLEqual(float limit)
	{
		return WaitForThreatLEqual(limit, 0f);
	}

	// Ends when the threat is at most threat, or after limit seconds when limit is positive.
	public virtual IEnumerator WaitForThreatLEqual(float limit, float threat)
	{
		float time = 0f;
		while (GetThreat() > threat && (limit <= 0f || time < limit))
		{
			yield return null;
			time += Time.deltaTime;
		}
	}

	public virtual IEnumerator WaitForSpawnEndAndThreatLEqual(float threat)
	{
		while (!VikingSpawnPoint.instance.SpawnEnd(false) || GetThreat() > threat)
			yield return null;
	}

	// Only the foot spawns must be over.
	public virtual IEnumerator WaitForCharSpawnEndAndThreatLEqual(float threat)
	{
		while (!VikingSpawnPoint.instance.SpawnEnd(true) || GetThreat() > threat)
			yield return null;
	}

	// The star is won by destroying the scene object.
	public virtual void SetupBarricadeDestroyStar(string objName, int starIndex)
	{
		starManagementData[starIndex] = new StartManagementData(objName, 0f);
	}

	// The star is won by destroying the scene object in time.
	public virtual void SetupCatapultObstacleTimedDestructionStar(string objName, int starIndex)
	{
		starManagementData[starIndex] = new StartManagementData(objName, catapultObstacleTimeLimit);
	}

	public virtual void SetRockDataList(RockData[] list, ListChangeMode mode)
	{
		rockData = list;
		rockMode = mode;
		rockIndex = -1;
		NextRockType();
	}

	public virtual void ReplaceRockData(Rock.RockType from, Rock.RockType to)
	{
		rockData = (RockData[])rockData.Clone();
		for (int i = 0; i < rockData.Length; i++)
			if (rockData[i].type == from)
				rockData[i] = new RockData(to, rockData[i].value);
	}

	public virtual IEnumerator ForceStandardRocks(bool b, float time)
	{
		yield return new WaitForSeconds(time);
		forceStandardRocks = b;
		NextRockType();
	}

	// Picks the rock the slingshot loads next. In RANDOM_FROM_LIST a positive value is the
	// entry's chance; the entries without one share the rest.
	public virtual Rock.RockType NextRockType()
	{
		Rock.RockType type = Rock.RockType.STANDARD_ROCK;
		if (!forceStandardRocks && rockData.Length > 0)
		{
			if (rockMode == ListChangeMode.RANDOM_FROM_LIST)
			{
				float r = Random.value;
				int rest = 0;
				rockIndex = -1;
				for (int i = 0; i < rockData.Length && rockIndex < 0; i++)
				{
					if (rockData[i].value <= 0f)
						rest++;
					else if (r < rockData[i].value)
						rockIndex = i;
					else
						r -= rockData[i].value;
				}
				if (rockIndex < 0)
				{
					int pick = Random.Range(0, Mathf.Max(1, rest));
					for (rockIndex = 0; rockIndex < rockData.Length - 1; rockIndex++)
						if (rockData[rockIndex].value <= 0f && pick-- == 0)
							break;
				}
			}
			else if (rockMode != ListChangeMode.NO_CHANGE || rockIndex < 0)
				rockIndex = rockIndex + 1 < rockData.Length ? rockIndex + 1 : rockMode == ListChangeMode.SEQUENCE_LOOP ? 0 : rockData.Length - 1;
			type = rockData[rockIndex].type;
		}
		if (SlingShot.instance)
			SlingShot.instance.SetRockType(type);
		return type;
	}

	public virtual void SetWindDataList(WindData[] list, ListChangeMode mode)
	{
		windData = list;
		windMode = mode;
		windIndex = -1;
		NextWind();
	}

	public virtual void NextWind()
	{
		if (windData.Length == 0 || (windMode == ListChangeMode.NO_CHANGE && windIndex >= 0))
			return;
		int next = windIndex + 1;
		if (windMode == ListChangeMode.RANDOM_FROM_LIST)
			next = Random.Range(0, windData.Length);
		else if (next >= windData.Length)
		{
			if (windMode != ListChangeMode.SEQUENCE_LOOP)
				return;
			next = 0;
		}
		windIndex = next;
		SetWindType(windData[next].type, Random.Range(windData[next].minTime, windData[next].maxTime));
	}

	// The wind blows this way for time seconds, then the wind list goes on.
	public virtual void SetWindType(WindType type, float time)
	{
		windType = type;
		windForce = windTypeForce[(int)type];
		windTime = time;
		Debug.Log("Wind: " + type + " (" + windForce + ") for " + time.ToString("0.#") + " s");
	}

	// The next count enemies set up to spawn come camouflaged with the given camouflage prefabs.
	public virtual void InitCamouflage(int count, int[] camouflage)
	{
		VikingSpawnPoint.instance.camouflageCount = count;
		VikingSpawnPoint.instance.camouflageSet = camouflage;
		VikingSpawnPoint.instance.camouflageEnabled = count > 0 ? 1 : 0;
	}

	public virtual void InitTransientStats()
	{
		for (int i = 0; i < transientStat.Length; i++)
			transientStat[i] = 0;
	}

	public virtual Wave SpawnNextWave()
	{
		if (nextWave >= waves.Length)
			return null;
		Wave wave = waves[nextWave++];
		wave.Spawn();
		return wave;
	}

	// Spawns the scene's remaining waves, each once the previous one is over.
	public virtual IEnumerator DefSpawnAllWaves()
	{
		while (SpawnNextWave())
			yield return StartCoroutine(WaitForSpawnEndAndThreatLEqual(0f));
	}

	// The scene's skippable wait (the pause before the next endless day) ends at once: the pause
	// button no longer offers the skip.
	public virtual void OnSkipHit()
	{
		GlobalObj.instance.SetPauseMode(PauseButtonMode.PAUSE_DISABLED);
	}

	// The level ends: the script, the wind, the spawns, the repair alert and the slingshot's
	// launches stop.
	public virtual void OnStopAmbient()
	{
		StopAllCoroutines();
		InputMgr.instance.attackEnabled = false;
		if (fortressRepairAlert)
			fortressRepairAlert.SetEnabled(false);
		windTime = 0f;
		VikingSpawnPoint.instance.StopSpawns();
	}

	public virtual void OnAbortScene()
	{
		OnStopAmbient();
	}

	// The soldiers talk on the scene's audio source until StopSpeech.
	public virtual void StartSpeech(SoundType type)
	{
		if (!audio || !AudioMgr.instance)
			return;
		audio.clip = AudioMgr.instance.clips[(int)type];
		audio.loop = true;
		audio.Play();
	}

	public virtual void StopSpeech()
	{
		if (audio)
			audio.Stop();
	}
}

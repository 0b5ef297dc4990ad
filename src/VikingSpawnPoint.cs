/*
 * Spawns vikings and pushed vehicles for an assault on a timed schedule. Callers add
 * PrefabSetupData entries through SetupPrefabs, AddSchedule or the Wait* coroutines. Each frame,
 * Update advances each entry's elapsed time, spawns as many as Due reports and removes finished
 * entries. Vikings come from the viking manager through ActivateItem, while vehicles are
 * instantiated from vehiclePrefab with pushers lined up beside them. The counters and lists
 * (pendingSpawns, typeSpawnCount, vehicles) let SpawnEnd, VehicleCount and ScheduledCount report
 * how far the assault has gone. The static instance is set in Awake and cleared in OnDestroy only
 * if it still points here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class VikingSpawnPoint : MonoBehaviour
{
	/// <summary>
	/// Values index typeReward and typeSpawnCount, both sized 13 to match the member count.
	/// FindPrefab compares these values with each prefab's Viking.type.
	/// </summary>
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

	/// <summary>
	/// A shield is stored as the member's value + 1, leaving 0 for none: SHIELD gives 1 and
	/// SHIELD_HARD gives 2.
	/// </summary>
	[System.Serializable]
	public enum VehicleType
	{
		SHIELD,
		SHIELD_HARD
	}

	/// <summary>
	/// One scheduled group: count spawns, the first after delay seconds and the rest spread over
	/// duration. elapsed and spawned record progress, and Update advances them.
	/// </summary>
	[System.Serializable]
	public class PrefabSetupData
	{
		/// <summary>
		/// Used directly unless byType is set, in which case PrefabIndex searches by vikingType.
		/// </summary>
		public int prefabIndex;
		public VikingType vikingType;
		public bool byType;
		public int count;
		public float duration;
		public float delay;
		public bool flag;
		/// <summary>
		/// When it is 0 or more, strong wind spawns this prefab index instead; -1 means no wind
		/// variant.
		/// </summary>
		public int windEffPrefabInd = -1;
		// while spawning
		public bool vehicle;
		public int camouflage;
		/// <summary>
		/// Given only to the first enemy this setup spawns, then cleared.
		/// </summary>
		public PickObjMgr.PickObjectPropType reward = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE;
		/// <summary>
		/// A negative value keeps the prefab's own hitValue.
		/// </summary>
		public float hitValue = -1f;
		public float elapsed;
		public int spawned;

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
			// -1 marks that the prefab is found by vikingType instead.
			prefabIndex = -1;
			vikingType = type;
			byType = true;
			this.count = count;
			this.duration = duration;
			this.delay = delay;
			flag = b;
		}

		// How many of the count are due: one at delay, the rest spread evenly over duration.
		public virtual int Due()
		{
			if (elapsed < delay)
				return 0;
			// A zero or negative duration releases the whole count at once.
			if (duration <= 0f)
				return count;
			// Example: count 5, duration 10 and delay 2 give 1 due at elapsed 2, 2 at 4 and 5 at
			// 10, so spawns land at 2, 4, 6, 8 and 10 seconds.
			return Mathf.Min(count, (int)((elapsed - delay) * count / duration) + 1);
		}
	}

	[System.NonSerialized]
	public static VikingSpawnPoint instance;

	// Foot vikings come from the viking manager's prefabs; box carriers too, at carrierPrefabIndex.
	public int carrierPrefabIndex = 15;
	public GameObject[] vehiclePrefab = new GameObject[0];
	// The vehicle WaitAndSpawnVehicle sends, with the shield of its VehicleType.
	public int shieldVehiclePrefab;
	// Vehicles the scene sends when the assault begins.
	public int[] sceneVehicles = new int[0];
	public GameObject[] camouflagePrefab = new GameObject[0];
	// Spawns come from here, or from leftBorderX while leftBorderTime runs.
	public float leftBorderX = -40f;
	/// <summary>
	/// Counts down in Update; SpawnPos uses leftBorderX only while it is above 0.
	/// </summary>
	public float leftBorderTime;
	public int pusherCount = 2;
	public VikingType pusherType = VikingType.WEAK_WARRIOR;
	// Wind at least this strong sends a setup's wind prefab instead.
	public float windEffForce = 2.5f;
	public PickObjMgr.PickObjectPropType pusherPickObj = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE;
	public PickObjMgr.PickObjectPropType ramPickObj = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE;
	// Hits the vehicles' shields take: 0 none, else VehicleType + 1.
	public int vehicleShield;
	/// <summary>
	/// Limit on live camouflaged vikings; 0 or less means no limit.
	/// </summary>
	public int maxCamouflageCounter;
	/// <summary>
	/// Any nonzero value gives new setups camouflageCount camouflaged spawns each.
	/// </summary>
	public int camouflageEnabled;
	public int camouflageCount;
	/// <summary>
	/// Each entry is an index into camouflagePrefab, and Spawn picks one at random.
	/// </summary>
	public int[] camouflageSet = new int[0];
	// Indexed by VikingType.
	public PickObjMgr.PickObjectPropType[] typeReward = new PickObjMgr.PickObjectPropType[13];
	public List<PrefabSetupData> schedule = new List<PrefabSetupData>();
	/// <summary>
	/// Every vehicle that SpawnRam creates; destroyed entries stay in the list until
	/// DestroyAllVehicles clears it.
	/// </summary>
	public List<Viking> vehicles = new List<Viking>();
	// Delayed spawns still to come (carriers, vehicles, rewards, setups, auto waves).
	public int pendingSpawns;
	// Indexed by VikingType.
	public int[] typeSpawnCount = new int[13];
	/// <summary>
	/// These counters are only increased here, never reset.
	/// </summary>
	public int vehicleSpawnCount;
	public int carrierSpawnCount;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void Update()
	{
		// The timer can fall below zero; the > 0 tests treat that as finished.
		if (leftBorderTime > 0f)
			leftBorderTime -= Time.deltaTime;
		for (int i = 0; i < schedule.Count; i++)
		{
			PrefabSetupData data = schedule[i];
			data.elapsed += Time.deltaTime;
			// The loop lets one long frame catch up. If spawned is 1 and Due returns 3, two
			// enemies spawn this frame.
			while (data.spawned < data.Due())
			{
				// spawned is raised before Spawn, so a spawn that yields no viking still counts
				// and the setup still finishes.
				data.spawned++;
				Spawn(data);
			}
			if (data.spawned >= data.count)
				schedule.RemoveAt(i--);
		}
	}

	public virtual void Spawn(PrefabSetupData data)
	{
		int index = PrefabIndex(data);
		if (data.windEffPrefabInd >= 0 && Mathf.Abs(SceneDefs.instance.windForce) >= windEffForce)
			index = data.windEffPrefabInd;
		// Vehicle setups build a ram with pusherCount pushers of pusherType; other setups take a
		// single viking from the pool.
		Viking viking = data.vehicle ? SpawnRam(index, pusherCount, pusherType) : SpawnViking(index, SpawnPos());
		if (!viking)
			return;
		if (data.hitValue >= 0f)
			viking.hitValue = data.hitValue;
		// This runs after SpawnViking has applied any typeReward, so the setup's reward wins for
		// the first spawn.
		if (data.reward != PickObjMgr.PickObjectPropType.PICK_OBJ_NONE)
		{
			viking.reward = data.reward;
			data.reward = PickObjMgr.PickObjectPropType.PICK_OBJ_NONE;
		}
		// Camouflage is used up one spawn at a time, and only while camouflageSet has entries and
		// the live count is under the limit.
		if (data.camouflage > 0 && camouflageSet.Length > 0 && (maxCamouflageCounter <= 0 || CamouflageCount() < maxCamouflageCounter))
		{
			data.camouflage--;
			viking.camouflage = Instantiate(camouflagePrefab[camouflageSet[Random.Range(0, camouflageSet.Length)]]) as GameObject;
			viking.camouflage.transform.parent = viking.transform;
			viking.camouflage.transform.localPosition = Vector3.zero;
		}
	}

	// The setup's prefab among the vikings' or the vehicles'.
	public virtual int PrefabIndex(PrefabSetupData data)
	{
		// A byType lookup searches vehiclePrefab for vehicle setups and the viking prefabs
		// otherwise, returning -1 when nothing matches.
		return data.byType ? FindPrefab(data.vehicle ? vehiclePrefab : VikingPrefabs(), data.vikingType) : data.prefabIndex;
	}

	public virtual GameObject[] VikingPrefabs()
	{
		return SceneDefs.instance.GetMgr(MgrType.VIKING).itemPrefab;
	}

	public virtual int FindPrefab(GameObject[] prefabs, VikingType type)
	{
		for (int i = 0; i < prefabs.Length; i++)
			if (prefabs[i] && ((Viking)prefabs[i].GetComponent(typeof(Viking))).type == type)
				return i;
		return -1;
	}

	public virtual Vector3 SpawnPos()
	{
		Vector3 pos = transform.position;
		if (leftBorderTime > 0f)
			pos.x = leftBorderX;
		return pos;
	}

	public virtual Viking SpawnViking(int index, Vector3 pos)
	{
		Component item = SceneDefs.instance.GetMgr(MgrType.VIKING).ActivateItem(index);
		// When the manager activates no item, nothing is positioned or counted and null is
		// returned.
		if (!item)
			return null;
		Viking viking = item.GetComponent(typeof(Viking)) as Viking;
		viking.transform.position = pos;
		// A typeReward replaces the prefab's reward only when one is set for this type.
		if (typeReward[(int)viking.type] != PickObjMgr.PickObjectPropType.PICK_OBJ_NONE)
			viking.reward = typeReward[(int)viking.type];
		typeSpawnCount[(int)viking.type]++;
		return viking;
	}

	public virtual Viking SpawnType(VikingType type, Vector3 pos)
	{
		return SpawnViking(FindPrefab(VikingPrefabs(), type), pos);
	}

	// A vehicle pushed by pushers of the given type.
	public virtual Viking SpawnRam(int index, int pushers, VikingType type)
	{
		// An out-of-range or empty vehicle index spawns nothing and returns null.
		if (index < 0 || index >= vehiclePrefab.Length || !vehiclePrefab[index])
			return null;
		// Vehicles are newly instantiated, not taken from the manager's pool.
		Viking ram = (Viking)(Instantiate(vehiclePrefab[index], SpawnPos(), Quaternion.identity) as GameObject).GetComponent(typeof(Viking));
		ram.reward = ramPickObj;
		// The ram takes the vehicleShield in force now; WaitAndSpawnVehicle overwrites it
		// afterwards.
		ram.shield = vehicleShield;
		vehicles.Add(ram);
		vehicleSpawnCount++;
		for (int i = 0; i < pushers; i++)
		{
			// Pushers stand 1.5 units apart to the ram's left: at -1.5, -3.0 and so on along x.
			Viking pusher = SpawnType(type, ram.transform.position - new Vector3(1.5f * (i + 1), 0f, 0f));
			if (pusher)
				pusher.reward = pusherPickObj;
		}
		Debug.Log("Vehicle " + ram.type + " with " + pushers + " " + type);
		return ram;
	}

	public virtual int VehicleCount()
	{
		int count = 0;
		for (int i = 0; i < vehicles.Count; i++)
			if (vehicles[i] && vehicles[i].IsThreat())
				count++;
		return count;
	}

	// The enemies the schedule has still to spawn.
	public virtual int ScheduledCount()
	{
		int count = 0;
		for (int i = 0; i < schedule.Count; i++)
			count += schedule[i].count - schedule[i].spawned;
		return count;
	}

	public virtual int CamouflageCount()
	{
		int count = 0;
		List<GameObject> items = SceneDefs.instance.GetMgr(MgrType.VIKING).items;
		for (int i = 0; i < items.Count; i++)
			if (items[i] && ((Viking)items[i].GetComponent(typeof(Viking))).camouflage)
				count++;
		return count;
	}

	// charOnly leaves out the vehicle setups and the delayed spawns.
	public virtual bool SpawnEnd(bool charOnly)
	{
		// With charOnly, pending spawns and vehicle setups are ignored, and only a remaining
		// non-vehicle setup returns false. Without it, any pending spawn or any setup returns
		// false.
		if (!charOnly && pendingSpawns > 0)
			return false;
		for (int i = 0; i < schedule.Count; i++)
			if (!charOnly || !schedule[i].vehicle)
				return false;
		return true;
	}

	public virtual void StopSpawns()
	{
		// Wait* coroutines that are already running are not stopped by this.
		schedule.Clear();
		pendingSpawns = 0;
	}

	public virtual void SetupPrefabs(PrefabSetupData[] data)
	{
		// Only the non-vehicle setups are removed first; vehicle setups keep running.
		DisableAllPrefabs();
		SetupPrefabsEx(data);
	}

	public virtual void SetupPrefabsEx(PrefabSetupData[] data)
	{
		AddSchedule(data, false);
	}

	public virtual void SetupVehiclePrefabsEx(PrefabSetupData[] data)
	{
		AddSchedule(data, true);
	}

	public virtual void AddSchedule(PrefabSetupData[] data, bool vehicle)
	{
		string text = vehicle ? "Vehicle schedule:" : "Spawn schedule:";
		for (int i = 0; i < data.Length; i++)
		{
			// vehicle and camouflage are set here, overwriting any values the caller put in the
			// data.
			data[i].vehicle = vehicle;
			data[i].camouflage = camouflageEnabled != 0 ? camouflageCount : 0;
			schedule.Add(data[i]);
			GameObject[] prefabs = vehicle ? vehiclePrefab : VikingPrefabs();
			int index = PrefabIndex(data[i]);
			// Builds the log line only; a prefab index outside the array is printed as "#" plus
			// the index.
			text += " " + data[i].count + " " + (index >= 0 && index < prefabs.Length ? ((Viking)prefabs[index].GetComponent(typeof(Viking))).type.ToString() : "#" + index) + " in " + data[i].duration + " s +" + data[i].delay + (data[i].camouflage > 0 ? " camouflaged" : "") + ";";
		}
		Debug.Log(text);
	}

	// interval, when positive, staggers the setups' starts.
	public virtual IEnumerator WaitSetupPrefabsEx(float delay, PrefabSetupData[] data, float interval)
	{
		// Counting the wait as pending keeps SpawnEnd(false) false until the setups are added.
		pendingSpawns++;
		yield return new WaitForSeconds(delay);
		pendingSpawns--;
		for (int i = 0; i < data.Length; i++)
			data[i].delay += Mathf.Max(0f, interval) * i;
		SetupPrefabsEx(data);
	}

	public virtual IEnumerator WaitAndSpawnBoxCarrier(float delay, Box.Reward[] rewards, float speedMult)
	{
		pendingSpawns++;
		yield return new WaitForSeconds(delay);
		pendingSpawns--;
		// The carrier comes from the viking manager at carrierPrefabIndex, and its speed is scaled
		// by speedMult.
		Viking carrier = SpawnViking(carrierPrefabIndex, SpawnPos());
		carrier.boxRewards = rewards;
		carrier.speed *= speedMult;
		carrierSpawnCount++;
		string text = "Box carrier:";
		for (int i = 0; i < rewards.Length; i++)
			text += " " + rewards[i];
		Debug.Log(text);
	}

	public virtual IEnumerator WaitAndSpawnReward(float delay, VikingType type, PickObjMgr.PickObjectPropType reward)
	{
		pendingSpawns++;
		yield return new WaitForSeconds(delay);
		pendingSpawns--;
		// The given reward replaces any typeReward the spawn received.
		SpawnType(type, SpawnPos()).reward = reward;
	}

	public virtual IEnumerator WaitAndSpawnVehicle(float delay, VehicleType type)
	{
		pendingSpawns++;
		yield return new WaitForSeconds(delay);
		pendingSpawns--;
		Viking vehicle = SpawnRam(shieldVehiclePrefab, pusherCount, pusherType);
		// The shield is set after SpawnRam, so it overrides vehicleShield for this vehicle only.
		vehicle.shield = (int)type + 1;
	}

	// Waits until count vehicles are on the field.
	public virtual IEnumerator WaitForVehicleCount(int count)
	{
		// The coroutine checks once per frame and ends only on an exact match with count.
		while (VehicleCount() != count)
			yield return null;
	}

	public virtual void SetType2Reward(VikingType type, PickObjMgr.PickObjectPropType reward)
	{
		typeReward[(int)type] = reward;
	}

	public virtual void DisableAllPrefabs()
	{
		for (int i = 0; i < schedule.Count; i++)
			if (!schedule[i].vehicle)
				schedule.RemoveAt(i--);
	}

	public virtual void SetProgressBarWaves(WaveSpawner.WaveData[] waves, float target)
	{
		// The bar target is the number of waves, not the number of vikings.
		SceneDefs.instance.SetProgressBarVikingCount(waves.Length, null, target);
	}

	public virtual void SetProgressBarWavesTime(WaveSpawner.WaveData[] waves, float target)
	{
		float time = 0f;
		// The wave time estimates are added together, so the bar's time assumes the waves run one
		// after another.
		for (int i = 0; i < waves.Length; i++)
			time += waves[i].TimeEstimation();
		SceneDefs.instance.SetProgressBarTime(time, target);
	}

	public virtual void SetProgressBarTimeEx(PrefabSetupData[] data, float target)
	{
		float time = 0f;
		for (int i = 0; i < data.Length; i++)
			time = Mathf.Max(time, data[i].delay + data[i].duration);
		SceneDefs.instance.SetProgressBarTime(time, target);
	}

	public virtual void SpawnPrefab(int index)
	{
		SpawnViking(index, SpawnPos());
	}

	public virtual void SpawnVehicle(int index)
	{
		SpawnRam(index, pusherCount, pusherType);
	}

	public virtual void SpawnRamEx(int count, VikingType type)
	{
		// Uses the first RAM_02 vehicle prefab, with count pushers of the given type.
		SpawnRam(FindPrefab(vehiclePrefab, VikingType.RAM_02), count, type);
	}

	// The vehicles spawned from now on come with this shield.
	public virtual void SetupVehicleSpawn(VehicleType type)
	{
		// Example: SHIELD_HARD stores 2.
		vehicleShield = (int)type + 1;
	}

	public virtual void EnableSpawnAtLeftBorder(float time)
	{
		leftBorderTime = time;
	}

	public virtual void DestroyAllVehicles()
	{
		for (int i = 0; i < vehicles.Count; i++)
			if (vehicles[i])
				Destroy(vehicles[i].gameObject);
		// The list is emptied, so VehicleCount returns 0 afterwards.
		vehicles.Clear();
	}
}

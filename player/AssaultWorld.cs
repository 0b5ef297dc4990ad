// The assault world's placeholders: the enemy, carrier, vehicle and camouflage
// prefabs, and what the assault scene holds for the level scripts.
using UnityEngine;

public static partial class Boot
{
	// The spawn point's own prefabs, kept for the scene.
	public static GameObject[] vehiclePrefabs, camouflagePrefabs;

	// Viking prefab types by index; index 15 is the box carrier.
	static readonly VikingSpawnPoint.VikingType[] vikingTypes =
	{
		VikingSpawnPoint.VikingType.REGULAR_WARRIOR, VikingSpawnPoint.VikingType.WEAK_WARRIOR, VikingSpawnPoint.VikingType.FAST_WARRIOR,
		VikingSpawnPoint.VikingType.STRONG_WARRIOR, VikingSpawnPoint.VikingType.LARGE_VIKING, VikingSpawnPoint.VikingType.FAST_WARRIOR,
		VikingSpawnPoint.VikingType.LARGE_VIKING, VikingSpawnPoint.VikingType.WALK_BOW_FAST, VikingSpawnPoint.VikingType.WEAK_WARRIOR,
		VikingSpawnPoint.VikingType.REGULAR_WARRIOR, VikingSpawnPoint.VikingType.GIANT, VikingSpawnPoint.VikingType.WALK_SWORD,
		VikingSpawnPoint.VikingType.WALK_SPEAR_FAST, VikingSpawnPoint.VikingType.ELITE, VikingSpawnPoint.VikingType.STEALTH_SPEAR,
		VikingSpawnPoint.VikingType.WEAK_WARRIOR
	};

	/// <summary>
	/// Runs from Prefabs, after the fourteen base viking prefabs exist and while Engine.prefabMode
	/// is still set; it widens vikingPrefabs to one prefab per vikingTypes entry and fills the
	/// vehicle and camouflage arrays.
	/// </summary>
	static partial void BuildAssaultPrefabs()
	{
		GameObject[] vikings = new GameObject[vikingTypes.Length];
		for (int i = 0; i < vikings.Length; i++)
		{
			// Indices below the old array's length reuse the base prefab, and the rest are made
			// here: with 14 base prefabs, index 14 becomes Viking_14 and index 15 becomes
			// BoxCarrier.
			vikings[i] = i < vikingPrefabs.Length ? vikingPrefabs[i] : Add(i == 15 ? "BoxCarrier" : "Viking_" + i, null, Vector3.zero, 0, typeof(MeshRenderer), typeof(BoxCollider), typeof(Animation));
			Viking v = (Viking)vikings[i].AddComponent(typeof(Viking));
			v.type = vikingTypes[i];
			string t = v.type.ToString();
			// Names containing FAST are checked first and get only a speed of 4.5 (index 7,
			// WALK_BOW_FAST, for example). The heavy types get speed, hit value and points. Every
			// other type keeps the Viking defaults.
			if (t.Contains("FAST"))
				v.speed = 4.5f;
			else if (t.Contains("LARGE") || v.type == VikingSpawnPoint.VikingType.GIANT || v.type == VikingSpawnPoint.VikingType.STRONG_WARRIOR || v.type == VikingSpawnPoint.VikingType.ELITE)
			{
				v.speed = 2f;
				v.hitValue = 2.5f;
				v.points = 25;
			}
		}
		vikingPrefabs = vikings;
		// Each vehicle gets its Viking from Add, so GetComponent finds it. Index 10 is the
		// catapult and the other twelve are rams, all flagged as vehicles with the same speed, hit
		// value and points.
		vehiclePrefabs = new GameObject[13];
		for (int i = 0; i < vehiclePrefabs.Length; i++)
		{
			vehiclePrefabs[i] = Add("Vehicle_" + i, null, Vector3.zero, 0, typeof(MeshRenderer), typeof(BoxCollider), typeof(Viking));
			Viking v = (Viking)vehiclePrefabs[i].GetComponent(typeof(Viking));
			v.type = i == 10 ? VikingSpawnPoint.VikingType.CATAPULT : VikingSpawnPoint.VikingType.RAM_02;
			v.vehicle = true;
			v.speed = 1.5f;
			v.hitValue = 4f;
			v.points = 50;
		}
		string[] camouflage = { "Bush", "Rock", "Hay", "Flowers" };
		camouflagePrefabs = new GameObject[camouflage.Length];
		for (int i = 0; i < camouflage.Length; i++)
			camouflagePrefabs[i] = Add(camouflage[i], null, Vector3.zero, 0, typeof(MeshRenderer));
	}
}

public static partial class Scenes
{
	static partial void BuildAssaultWorld(GameObject sceneRoot)
	{
		// GameObject.Find looks the spawn point up by name, so the loaded scene must hold an
		// active object called VikingSpawnPoint; otherwise GetComponent is called on null.
		VikingSpawnPoint spawn = (VikingSpawnPoint)GameObject.Find("VikingSpawnPoint").GetComponent(typeof(VikingSpawnPoint));
		// The spawn point takes the same array instances Boot built, not copies.
		spawn.vehiclePrefab = Boot.vehiclePrefabs;
		spawn.camouflagePrefab = Boot.camouflagePrefabs;
		spawn.leftBorderX = -15f;
		// the race goal, the trench siege and the star obstacles the scripts look up by name
		Boot.Add("Goal_Vikings_Obstacle", null, new Vector3(10f, 0f, 0f), 0, typeof(GoalObstacle));
		Boot.Add("Trench_SiegeMgr", null, new Vector3(-10f, 0f, 0f), 0, typeof(SiegeMgr));
		Boot.Add("Wagon_Stuck", null, new Vector3(-5f, 1f, 0f), 0, typeof(MeshRenderer), typeof(BoxCollider));
		Boot.Add("Catapult_Obstacle", null, new Vector3(-20f, 1f, 0f), 0, typeof(MeshRenderer), typeof(BoxCollider));
		// the waves SceneDefs.SpawnNextWave sends
		SceneDefs scene = (SceneDefs)sceneRoot.GetComponent(typeof(SceneDefs));
		// Two waves, Wave_01 and Wave_02, are parented under the scene root; any WaveData argument
		// not named keeps its default.
		scene.waves = new Wave[2];
		for (int i = 0; i < scene.waves.Length; i++)
			scene.waves[i] = (Wave)Boot.Add("Wave_0" + (i + 1), sceneRoot.transform, Vector3.zero, 0, typeof(Wave)).GetComponent(typeof(Wave));
		scene.waves[0].waveData = new WaveSpawner.WaveData(pool: 4, inWave: 6);
		scene.waves[1].waveData = new WaveSpawner.WaveData(inWave: 8, kind4Count: 2);
	}
}

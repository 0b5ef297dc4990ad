// The game's Unity scenes, built when Application.LoadLevel asks for them (Engine.sceneLoader).
using UnityEngine;

public static partial class Scenes
{
	// The scene content of each part: the main menu's settings planks, the assault world (enemies,
	// spawn positions, repair dialogs), the in-game HUD buttons.
	static partial void BuildMainMenu(GameObject root);
	static partial void BuildAssaultWorld(GameObject sceneRoot);
	static partial void BuildAssaultHud(GameObject sceneRoot);
	// The slingshot's and the repair alert's scene content.
	static partial void BuildSling(GameObject sceneRoot);

	public static void Load(string name)
	{
		if (name == "MainMenu")
			BuildMainMenu(Boot.Add("MainMenu", null, Vector3.zero, 0, typeof(MainMenu)));
		else if (name == ConstData.instance.stageData[0].sceneName)
			Assault();
		// the select screens are outside the first commit: empty scenes
		else if (name != "StageSelect" && name != "LevelSelect1" && name != "ChallengeSelect")
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
	}

	// The spring stage's assault: the level script, fortress, slingshot, spawners, repair alert,
	// the booster lobby and the HUD buttons. The world lies around x 0, the fortress on the right.
	static void Assault()
	{
		GlobalObj g = GlobalObj.instance;
		Vector3 hud = Boot.hudOrigin;
		GameObject root = Boot.Add("SpringScene", null, Vector3.zero, 0, typeof(SpringScene));
		SceneDefs scene = (SceneDefs)root.GetComponent(typeof(SceneDefs));
		scene.managers = new Mgr[] { Manager("RockMgr", root, Boot.rockPrefabs), Manager("VikingMgr", root, Boot.vikingPrefabs) };
		Boot.Add("Ground", null, new Vector3(0f, -0.5f, 0f), g.groundLayer, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(200f, 1f, 20f);

		Fortress fortress = (Fortress)Boot.Add("Fortress", null, new Vector3(14f, 0f, 0f), 0, typeof(Fortress)).GetComponent(typeof(Fortress));
		GameObject wall = Boot.Add("FortressWall", fortress.transform, new Vector3(-1f, 4f, 0f), 0, typeof(MeshRenderer), typeof(BoxCollider), typeof(FortressWall));
		wall.GetComponent<BoxCollider>().size = new Vector3(2f, 8f, 4f);
		fortress.fortressWall = wall.collider;
		fortress.fortressWallMinX = 12f;
		fortress.fortressWallMaxX = 14f;

		// on the rampart, above the wall, facing the field on its left
		GameObject sling = Boot.Add("Slingshot", null, new Vector3(17f, 10f, 0f), 0);
		Boot.Add("SlingshotCenter", sling.transform, Vector3.zero, 0).transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		Boot.Add("Basket", sling.transform, Vector3.zero, g.handlesLayer, typeof(MeshRenderer), typeof(SphereCollider), typeof(SlingShot));
		MultiAudioSource charge = (MultiAudioSource)Boot.Add("SlingShotChargeMgr", null, Vector3.zero, 0, typeof(AudioSource), typeof(MultiAudioSource)).GetComponent(typeof(MultiAudioSource));
		Boot.Quiet(charge.audio, null);
		charge.clips = new AudioClip[] { new AudioClip("SlingshotCharge", 1f) };
		Boot.Add("VikingSpawnPoint", null, new Vector3(-30f, 0f, 0f), 0, typeof(VikingSpawnPoint));
		Boot.Add("WaveSpawner", null, new Vector3(-30f, 0f, 0f), 0, typeof(WaveSpawner));

		GameObject alert = Boot.Add("FortressRepairAlert", null, hud + new Vector3(6f, 2.5f, 0f), g.hudHandleLayer, typeof(BoxCollider), typeof(FortressRepairAlert));
		Boot.Clips(Boot.Add("Warning", alert.transform, Vector3.zero, g.hudHandleLayer, typeof(MeshRenderer), typeof(Animation)).animation, "start", 0.5f, "loop", 1f, "end", 0.5f);

		string[] huds = { "Pause_Resume", "Restart", "Menu" };
		for (int i = 0; i < huds.Length; i++)
			((HudButton)Boot.Add(huds[i], null, hud + new Vector3(8f, 2.5f - 1.5f * i, 0f), g.hudHandleLayer, typeof(MeshRenderer), typeof(BoxCollider), typeof(HudButton))
				.GetComponent(typeof(HudButton))).hudType = (HudButton.HudType)i;
		BuildAssaultHud(root);

		int menu = g.menuButtonLayer;
		GameObject lobby = Boot.Add("Lobby", null, hud, menu, typeof(Lobby));
		Transform slots = Boot.Add("Booster_Slot_Root", lobby.transform, Vector3.zero, menu).transform;
		for (int i = 1; i <= 3; i++)
			Boot.Add("Booster_Slot_0" + i, slots, new Vector3(4f * i - 8f, 0.5f, 0f), menu);
		Boot.Add("SelectBoosters", lobby.transform, new Vector3(0f, 3f, 0f), menu, typeof(TextMesh));
		Transform tap = Boot.Add("TapHere", lobby.transform, new Vector3(0f, -3f, 0f), menu).transform;
		Boot.Add("Start", tap, Vector3.zero, menu, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(ButtonEx)).GetComponent<ButtonEx>().buttonTag = "Start";
		tap.Find("Start").GetComponent<BoxCollider>().size = new Vector3(4f, 1.5f, 1f);
		Boot.Add("Start_Text", tap, new Vector3(0f, -1f, 0f), menu, typeof(TextMesh));
		BuildAssaultWorld(root);
		BuildSling(root);
	}

	static Mgr Manager(string name, GameObject root, GameObject[] items)
	{
		Mgr mgr = (Mgr)Boot.Add(name, root.transform, Vector3.zero, 0, typeof(Mgr)).GetComponent(typeof(Mgr));
		mgr.itemPrefab = items;
		return mgr;
	}
}

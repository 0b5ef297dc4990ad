// The slingshot's and the repair alert's placeholders: the HUD's rock icons, the
// dialog prefabs; the scene's speech source and bounds, the repair alert's dialogs.
using UnityEngine;

public static partial class Boot
{
	public static GameObject freeRepairDialog, repairDialog, goldDialog;

	static partial void BuildSling(GlobalObj g)
	{
		int handle = g.hudHandleLayer;
		for (int i = 0; i < (int)Rock.RockType.ROCK_TYPE_COUNT; i++)
			Add(((Rock.RockType)i).ToString(), g.inGameCurrentRockRoot, Vector3.zero, handle, typeof(MeshRenderer)).SetActive(false);
		Engine.prefabMode = true;
		g.dialogPrefab = DialogPrefab("DefaultDialog", handle);
		freeRepairDialog = DialogPrefab("FreeRepairDialog", handle);
		repairDialog = DialogPrefab("RepairDialog", handle);
		goldDialog = DialogPrefab("GoldDialog", handle);
		Engine.prefabMode = false;
	}

	// A dialog: its texts (the message, the coins, a second line) and the Accept and Cancel buttons.
	static GameObject DialogPrefab(string name, int layer)
	{
		GameObject root = Add(name, null, Vector3.zero, layer, typeof(MeshRenderer));
		Add("Dialog", root.transform, new Vector3(0f, 1.2f, 0f), layer, typeof(TextMesh));
		Add("Price_Text", Add("Current_Coins", root.transform, new Vector3(2.5f, 2.2f, 0f), layer).transform, Vector3.zero, layer, typeof(TextMesh));
		Add("Dialog_02", root.transform, new Vector3(0f, 0.2f, 0f), layer, typeof(TextMesh));
		string[] buttons = { "Accept", "Cancel" };
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject b = Add(buttons[i], root.transform, new Vector3(3.6f * i - 1.8f, -1.5f, 0f), layer, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
			b.GetComponent<BoxCollider>().size = new Vector3(3f, 1f, 1f);
			Add("Text", b.transform, Vector3.zero, layer, typeof(TextMesh)).GetComponent<TextMesh>().text = buttons[i];
		}
		return root;
	}
}

public static partial class Scenes
{
	static partial void BuildSling(GameObject sceneRoot)
	{
		SceneDefs scene = (SceneDefs)sceneRoot.GetComponent(typeof(SceneDefs));
		Boot.Quiet((AudioSource)sceneRoot.AddComponent(typeof(AudioSource)), null);
		// what the camera may frame: from the spawn point to right of the slingshot
		scene.vMinScene = new Vector2(-40f, -5f);
		scene.vMaxScene = new Vector2(30f, 35f);
		FortressRepairAlert alert = (FortressRepairAlert)GameObject.Find("FortressRepairAlert").GetComponent(typeof(FortressRepairAlert));
		alert.freeFortressRepairPrefab = Boot.freeRepairDialog;
		alert.buyFortressRepairPrefab_AS = Boot.repairDialog;
		alert.buyGoldPrefab = Boot.goldDialog;
		scene.fortressRepairAlert = alert;
	}
}

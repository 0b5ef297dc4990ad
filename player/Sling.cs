// The slingshot's and the repair alert's placeholders (branch sling): the HUD's rock icons, the
// scene's speech source, bounds and slingshot facing.
using UnityEngine;

public static partial class Boot
{
	static partial void BuildSling(GlobalObj g)
	{
		int handle = g.hudHandleLayer;
		for (int i = 0; i < (int)Rock.RockType.ROCK_TYPE_COUNT; i++)
			Add(((Rock.RockType)i).ToString(), g.inGameCurrentRockRoot, Vector3.zero, handle, typeof(MeshRenderer)).SetActive(false);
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
	}
}

// The HUD's title bar and loading text.
using UnityEngine;

public static partial class Boot
{
	static partial void BuildUiHud(GlobalObj g)
	{
		int menu = g.menuButtonLayer;
		g.menuPlankData.title = Add("Title", g.menuPlanksRoot, new Vector3(0f, 4.3f, 0f), menu, typeof(MeshRenderer), typeof(TextMesh)).transform;
		Add("Loading", g.hudRoot, new Vector3(0f, 0f, -0.8f), menu, typeof(MeshRenderer), typeof(TextMesh)).GetComponent<TextMesh>().text = "Loading...";
		// Transform.Find looks only at hudRoot's direct children by name, so it finds the Loading
		// text just made, which then starts hidden.
		g.hudRoot.Find("Loading").gameObject.SetActive(false);
	}
}

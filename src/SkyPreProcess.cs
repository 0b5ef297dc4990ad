using UnityEngine;

// Renders the level's sky (its theme's) once into a texture that the sky backdrop shows, so the
// sky costs nothing per frame; a texture lost while the application was in the background is
// rendered again.
[System.Serializable]
public class SkyPreProcess : MonoBehaviour
{
	[System.NonSerialized]
	public static SkyPreProcess instance;

	public Camera skyCamera;
	public Renderer skyRenderer;
	public RenderTexture skyTexture;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void Start()
	{
		Process();
	}

	public virtual void Process()
	{
		if (!skyCamera)
			return;
		if (!skyTexture)
			skyTexture = new RenderTexture(Screen.width, Screen.height, 16);
		skyTexture.Create();
		GlobalObj.instance.RequestCamScreenGrab(skyCamera, skyTexture);
		if (skyRenderer)
			skyRenderer.material.mainTexture = skyTexture;
		Debug.Log("Sky rendered: " + GlobalObj.instance.GetCurrentInGameTheme() + (GlobalObj.instance.GetPanoramicAspect() ? ", panoramic" : ""));
	}

	public virtual void OnPause(bool paused)
	{
		if (!skyTexture)
			return;
		if (paused)
			skyTexture.Release();
		else if (!skyTexture.IsCreated())
			Process();
	}
}

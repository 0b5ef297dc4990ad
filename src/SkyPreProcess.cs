using UnityEngine;

[System.Serializable]
public class SkyPreProcess : MonoBehaviour
{
	[System.NonSerialized]
	public static SkyPreProcess instance;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void OnPause(bool paused)
	{
		// Job 14: app lifecycle and analytics
		throw new System.NotImplementedException("job 14");
	}
}

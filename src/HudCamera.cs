using UnityEngine;

[System.Serializable]
public class HudCamera : MonoBehaviour
{
	public delegate void FadeCB(object obj);

	public virtual void Init()
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	public virtual void EnableRenderer(bool b)
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void StartFadeOut(FadeCB onComplete, object param)
	{
		// Job 9: level end and navigation
		throw new System.NotImplementedException("job 9");
	}

	public virtual void OnPause(bool paused)
	{
		// Job 14: app lifecycle and analytics
		throw new System.NotImplementedException("job 14");
	}
}

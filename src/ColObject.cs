using UnityEngine;

[System.Serializable]
public class ColObject : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual bool OnTouch()
	{
		return false;
	}

	public virtual void OnPauseResume()
	{
	}

	public virtual void OnPause()
	{
	}

	public virtual void OnResume()
	{
	}

	public virtual void OnRestart()
	{
	}

	public virtual void OnMenu()
	{
	}

	public virtual void InitializeCol(Transform t)
	{
		// Job 8: pause, resume and HUD buttons
		throw new System.NotImplementedException("job 8");
	}

	public virtual void UpdateColSector(Vector3 pos)
	{
		// Job 8: pause, resume and HUD buttons
		throw new System.NotImplementedException("job 8");
	}
}

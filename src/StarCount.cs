using UnityEngine;

[System.Serializable]
public class StarCount : MonoBehaviour
{
	public virtual void Initialize()
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	public virtual void Show(bool b)
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}

	public virtual void Punch()
	{
		// Job 13: HUD modes, star counter, warning banner
		throw new System.NotImplementedException("job 13");
	}
}

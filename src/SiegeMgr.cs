using UnityEngine;

[System.Serializable]
public class SiegeMgr : MonoBehaviour
{
	public virtual void Retreat()
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}
}

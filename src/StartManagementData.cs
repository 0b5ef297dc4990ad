using UnityEngine;

// A star won by destroying a scene object, within a time limit when it is positive.
[System.Serializable]
public class StartManagementData
{
	public string objName;
	public GameObject target;
	public float timeLimit;
	public float startTime;
	public bool destroyed;
	public bool achieved;

	public StartManagementData(string objName, float timeLimit)
	{
		this.objName = objName;
		this.timeLimit = timeLimit;
		target = GameObject.Find(objName);
		startTime = Time.time;
	}

	public virtual void Check()
	{
		if (destroyed || (object)target == null || target)
			return;
		destroyed = true;
		achieved = timeLimit <= 0f || Time.time - startTime <= timeLimit;
	}
}

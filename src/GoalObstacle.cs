using UnityEngine;

// Counts the vikings that reach the fortress while the match runs, up to maxGoalCount.
[System.Serializable]
public class GoalObstacle : MonoBehaviour
{
	[System.NonSerialized]
	public static GoalObstacle instance;

	public int maxGoalCount;
	public int goalCount;
	public bool matchEnded;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public virtual void OnGoal()
	{
		if (matchEnded || goalCount >= maxGoalCount)
			return;
		goalCount++;
		SaveData.instance.CurrentProfile().AddStat((int)Profile.Stat.GOALS, 1);
	}

	public virtual void MatchEnd()
	{
		matchEnded = true;
		Debug.Log("Match end: " + goalCount + " goals");
	}
}

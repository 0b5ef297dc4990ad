using UnityEngine;

[System.Serializable]
public class GoalObstacle : MonoBehaviour
{
	public int maxGoalCount;

	public virtual void MatchEnd()
	{
		// Job 1: spring stage assault
		throw new System.NotImplementedException("job 1");
	}
}

using UnityEngine;

[System.Serializable]
public class Arrow : MonoBehaviour
{
	// Time for a body thrown from startY with vertical speed velocityY to reach targetY; ascending
	// picks the first crossing, otherwise the last one. 0 when targetY is never reached.
	public static float PredictTime2Height(float targetY, float startY, float velocityY, bool ascending, float gravityY)
	{
		float a = 0.5f * gravityY;
		float c = startY - targetY;
		if (a == 0)
			return velocityY != 0 ? Mathf.Max(0, -c / velocityY) : 0f;
		float d = velocityY * velocityY - 4 * a * c;
		if (d < 0)
			return 0f;
		float s = Mathf.Sqrt(d);
		float t1 = (-velocityY + s) / (2 * a);
		float t2 = (-velocityY - s) / (2 * a);
		return ascending ? Mathf.Min(t1, t2) : Mathf.Max(t1, t2);
	}

	// Height above the start reached at the top of the flight.
	public static float PredictMaxHeight(float velocityY, float gravityY)
	{
		if (velocityY <= 0 || gravityY >= 0)
			return 0f;
		return velocityY * velocityY / (-2 * gravityY);
	}
}

using UnityEngine;
using System.Collections;

[System.Serializable]
public class Util
{
	// Waits in real time, so it also ends while Time.timeScale is 0.
	public static IEnumerator WaitForRealTime(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
			yield return null;
	}
}

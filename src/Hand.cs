using UnityEngine;

// The pointing hand taps: it pulses around the scale it was spawned with (whose sign faces it for
// the player's hand), in real time so it also taps while the game is paused.
[System.Serializable]
public class Hand : MonoBehaviour
{
	public float tapScale = 0.2f;
	public float tapTime = 0.8f;
	Vector3 spawnScale;

	public virtual void Start()
	{
		spawnScale = transform.localScale;
	}

	public virtual void Update()
	{
		float f = Mathf.PingPong(Time.realtimeSinceStartup * 2f / tapTime, 1f);
		transform.localScale = spawnScale * (1f - tapScale * f);
	}
}

using UnityEngine;

// Plays one of its clips, picked at random, on its AudioSource.
[System.Serializable]
public class MultiAudioSource : MonoBehaviour
{
	public AudioClip[] clips = new AudioClip[0];

	public virtual void Play()
	{
		if (!audio)
			return;
		if (clips.Length > 0)
			audio.clip = clips[Random.Range(0, clips.Length)];
		audio.Play();
	}
}

/*
 * Plays sound effects from a table indexed by SoundType through the object's own AudioSource,
 * either at once or after a delay by coroutine. It also pauses, resumes or stops the scene's
 * ambient loop sources. Awake and OnDestroy keep the static instance pointing at the live manager.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioMgr : MonoBehaviour
{
	[System.NonSerialized]
	public static AudioMgr instance;
	// Delay in seconds, one frame at 30 fps.
	[System.NonSerialized]
	public static float soundFrameDelay = 1f / 30f;

	// Indexed by SoundType.
	public AudioClip[] clips = new AudioClip[(int)SoundType.COUNT];
	// The ambient loops of the scene.
	public AudioSource[] loops = new AudioSource[0];

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnDestroy()
	{
		// Cleared only when this is the registered manager, so a newer manager isn't unset.
		if (instance == this)
			instance = null;
	}

	public virtual void PlayClip(SoundType type)
	{
		PlayClipEx(type, 1f, 0f);
	}

	public virtual void PlayClip(SoundType type, float posX)
	{
		PlayClipEx(type, 1f, 0f);
	}

	public virtual void PlayClipEx(SoundType type, float volume, float delay)
	{
		AudioClip clip = (int)type < clips.Length ? clips[(int)type] : null;
		// A type past the table's end, an empty slot or a missing AudioSource plays nothing.
		if (!clip || !audio)
			return;
		if (delay > 0)
			StartCoroutine(DelayedPlay(clip, volume, delay));
		else
			audio.PlayOneShot(clip, volume);
	}

	IEnumerator DelayedPlay(AudioClip clip, float volume, float delay)
	{
		yield return new WaitForSeconds(delay);
		audio.PlayOneShot(clip, volume);
	}

	public virtual void PlayLoops(bool b)
	{
		for (int i = 0; i < loops.Length; i++)
			if (loops[i])
			{
				// false pauses every loop; true starts only the loops not already playing.
				if (!b)
					loops[i].Pause();
				else if (!loops[i].isPlaying)
					loops[i].Play();
			}
	}

	public virtual void StopAllLoops()
	{
		for (int i = 0; i < loops.Length; i++)
			if (loops[i])
				loops[i].Stop();
	}
}

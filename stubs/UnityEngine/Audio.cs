// Stand-in for Unity 4's AudioSource, AudioClip and AudioListener: a source "plays" for its clip's length in real time; no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
        public AudioClip() { }
        public AudioClip(string name, float length) { nm = name; this.length = length; }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause;
        bool playing, paused;
        float elapsed;

        internal override void Cloned() { playing = paused = false; elapsed = 0f; }
        public bool isPlaying { get { return playing && !paused; } }
        public float time { get { return elapsed; } set { elapsed = value; } }
        public void Play()
        {
            elapsed = 0f;
            paused = false;
            playing = clip && (loop || clip.length > 0);
        }
        /// <summary>
        /// The delay is ignored in this stub, so playback starts at once, while Unity waits the
        /// given delay first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void Stop() { playing = paused = false; elapsed = 0f; }
        public void Pause() { paused = playing; }
        /// <summary>
        /// PlayOneShot does nothing in this stub, while Unity plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

        internal override void Tick()
        {
            if (!playing || paused || (AudioListener.pause && !ignoreListenerPause)) return;
            elapsed += Engine.frameTime;
            if (!clip) playing = false;
            else if (elapsed >= clip.length) { if (loop && clip.length > 0) elapsed %= clip.length; else if (!loop) Stop(); }
        }
    }
}

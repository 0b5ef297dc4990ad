// Stand-in for Unity 4's legacy Animation, AnimationState and AnimationClip: clips by name that "play" for their length in scaled time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public AnimationClip() { }
        public AnimationClip(string name, float length) { nm = name; this.length = length; }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip ? clip.length : 0f; } }
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
        internal bool Loops { get { WrapMode m = wrapMode != WrapMode.Default ? wrapMode : clip ? clip.wrapMode : WrapMode.Default; return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever; } }
        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        List<AnimationState> queued = new List<AnimationState>();
        AnimationClip defaultClip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        internal override void Cloned() { states = states.ConvertAll(s => s.Copy()); queued = new List<AnimationState>(); }
        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; if (value && this[value.name] == null) AddClip(value, value.name); }
        }
        public AnimationState this[string name] { get { foreach (AnimationState s in states) if (s.name == name) return s; return null; } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
        public int GetClipCount() { return states.Count; }
        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = this[newName];
            if (s == null) states.Add(s = new AnimationState { name = newName });
            s.clip = clip;
        }

        public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play() { return defaultClip && Play(defaultClip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// Every other state is stopped and rewound whatever the mode, unlike Unity, where
        /// StopSameLayer stops only the states on the played state's layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState o in states) if (o != s) { o.enabled = false; o.time = 0f; }
            queued.Clear();
            Start(s, !s.enabled);
            return true;
        }
        static void Start(AnimationState s, bool rewind)
        {
            if (rewind) s.time = s.speed < 0 ? s.length : 0f;
            s.enabled = s.Loops || s.length > 0;
        }
        /// <summary>
        /// A crossfade is a plain Play in this stub: fadeLength is ignored and no weights are
        /// blended, unlike Unity, which fades the animation in over fadeLength.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue, mode); }
        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
        public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
            else queued.Add(s);
            return s;
        }
        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } queued.Clear(); }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }
        /// <summary>
        /// Sample does nothing in this stub, whereas Unity applies the current time of every
        /// enabled state to the animated objects immediately.
        /// </summary>
        public void Sample() { }

        internal override void Tick()
        {
            if (!on) return;
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                if (!s.Loops && (s.time >= s.length || s.time < 0)) { s.enabled = false; s.time = 0f; }
            }
            while (queued.Count > 0 && !isPlaying)
            {
                AnimationState s = queued[0];
                queued.RemoveAt(0);
                Start(s, true);
            }
        }
    }
}

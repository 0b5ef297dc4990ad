// Stand-in for Unity 4's UnityEngine.MonoBehaviour and its yield instructions: coroutines and Invoke, run by Engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done, endOfFrame;
        internal int frame;
        internal double until = -1;
        internal Coroutine waitOn;
        internal List<Coroutine> waiters;
        internal Coroutine() { }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.Method(GetType(), methodName, value == null ? 0 : 1) ?? Engine.Method(GetType(), methodName, 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
            return Engine.StartRoutine(this, m.Invoke(this, args) as IEnumerator, methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName, null); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(this, null, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { Engine.StopRoutines(this, null, null); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, at = Time.t + time, rate = repeatRate });
        }
        public void CancelInvoke() { CancelInvoke(null); }
        public void CancelInvoke(string methodName)
        {
            foreach (Engine.Invocation v in Engine.invokes) if (v.owner == this && (methodName == null || v.name == methodName)) v.dead = true;
        }
        public bool IsInvoking() { return IsInvoking(null); }
        public bool IsInvoking(string methodName)
        {
            foreach (Engine.Invocation v in Engine.invokes) if (!v.dead && v.owner == this && (methodName == null || v.name == methodName)) return true;
            return false;
        }

        public static void print(object message) { Debug.Log(message); }
    }
}

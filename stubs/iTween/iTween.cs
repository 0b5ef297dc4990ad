// Stand-in for the iTween library: MoveTo, ScaleTo and ColorTo run frame by frame from the current value to the target; Stop ends them.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    const int MOVE = 0, SCALE = 1, COLOR = 2;

    class Tween
    {
        public int kind;
        public Hashtable args;
        public float elapsed, lastRealtime;
        public float[] from, to;
        public float Num(string key, float byDefault) => args[key] == null ? byDefault : Convert.ToSingle(args[key]);
        public bool Flag(string key) => args[key] != null && Convert.ToBoolean(args[key]);
    }

    readonly List<Tween> tweens = new();

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, MOVE, args); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, SCALE, args); }

    // Colours the material of the renderers on the object and its children.
    public static void ColorTo(GameObject target, Hashtable args)
    {
        foreach (Component r in target.GetComponentsInChildren(typeof(Renderer), true))
            Launch(r.gameObject, COLOR, args);
    }

    public static void Stop(GameObject target)
    {
        iTween tween = target.GetComponent(typeof(iTween)) as iTween;
        if (tween != null)
            tween.tweens.Clear();
    }

    // A new tween of the same kind on the same object replaces the running one. Keys are read whatever their case.
    static void Launch(GameObject target, int kind, Hashtable args)
    {
        Tween t = new Tween { kind = kind, args = new Hashtable(args, StringComparer.OrdinalIgnoreCase) };
        t.lastRealtime = Time.realtimeSinceStartup;
        iTween tween = target.GetComponent(typeof(iTween)) as iTween;
        if (tween == null)
            tween = (iTween)target.AddComponent(typeof(iTween));
        tween.tweens.RemoveAll(old => old.kind == kind);
        tween.tweens.Add(t);
    }

    void Update()
    {
        foreach (Tween t in tweens.ToArray())
            if (Step(t))
                tweens.Remove(t);
    }

    // Advances a tween by one frame (after its "delay"); true once it has ended on its target.
    bool Step(Tween t)
    {
        t.elapsed += t.Flag("ignoretimescale") ? Time.realtimeSinceStartup - t.lastRealtime : Time.deltaTime;
        t.lastRealtime = Time.realtimeSinceStartup;
        float p = (t.elapsed - t.Num("delay", 0f)) / Math.Max(t.Num("time", 1f), 0.001f);
        if (p < 0f)
            return false;
        if (t.from == null)
        {
            t.from = Get(t);
            string[] keys = t.kind == COLOR ? new[] { "r", "g", "b", "a" } : new[] { "x", "y", "z" };
            t.to = new float[keys.Length];
            for (int i = 0; i < keys.Length; i++)
                t.to[i] = t.Num(keys[i], t.from[i]);
        }
        float e = Ease(Convert.ToString(t.args["easetype"]), Math.Min(p, 1f));
        float[] now = new float[t.to.Length];
        for (int i = 0; i < now.Length; i++)
            now[i] = t.from[i] + (t.to[i] - t.from[i]) * e;
        Set(t, p >= 1f ? t.to : now);
        return p >= 1f;
    }

    // The tweened value: world position (local with "islocal"), local scale, or the material's colour.
    float[] Get(Tween t)
    {
        Color c = t.kind == COLOR ? renderer.material.color : default;
        Vector3 v = t.kind == SCALE ? transform.localScale : t.Flag("islocal") ? transform.localPosition : transform.position;
        return t.kind == COLOR ? new[] { c.r, c.g, c.b, c.a } : new[] { v.x, v.y, v.z };
    }

    void Set(Tween t, float[] v)
    {
        if (t.kind == COLOR)
            renderer.material.color = new Color(v[0], v[1], v[2], v[3]);
        else if (t.kind == SCALE)
            transform.localScale = new Vector3(v[0], v[1], v[2]);
        else if (t.Flag("islocal"))
            transform.localPosition = new Vector3(v[0], v[1], v[2]);
        else
            transform.position = new Vector3(v[0], v[1], v[2]);
    }

    static float Ease(string type, float t)
    {
        switch (type.ToLowerInvariant())
        {
            case "linear": return t;
            case "spring": return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
            case "easeoutquad": return t * (2f - t);
            case "easeinoutquad": return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case "easeinback": return t * t * (2.70158f * t - 1.70158f);
            default: return 1f - Mathf.Pow(2f, -10f * t); // easeOutExpo, iTween's default
        }
    }
}

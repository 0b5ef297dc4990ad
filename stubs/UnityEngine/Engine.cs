// Stand-in for the Unity player loop: the host's API to build scenes, run frames, feed input; not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 30f;
        public static Action<string> sceneLoader;
        public static bool prefabMode;
        public static string dataPath = Path.Combine(Path.GetTempPath(), "engine-data");
        public static event Action<string> onLog;
        public static bool quitRequested { get; internal set; }
        // In the background the application runs no frames; only the real-time clock goes on.
        public static bool applicationPaused { get; private set; }

        internal sealed class Invocation { internal MonoBehaviour owner; internal string name; internal double at; internal float rate; internal bool dead; }

        internal static readonly List<GameObject> objects = new List<GameObject>(), prefabs = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static string pendingLevel;
        static List<Component> queue = new List<Component>();
        static int building;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Reset()
        {
            pendingLevel = null;
            building = 0;
            queue.Clear();
            doomed.Clear();
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.tr.par == null) DestroyNow(g);
            foreach (GameObject g in objects) Kill(g);
            foreach (GameObject g in prefabs) Kill(g);
            objects.Clear(); prefabs.Clear(); comps.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); resources.Clear();
            Input.Clear();
            Time.Clear();
            Random.seed = 12345;
            AudioListener.pause = false;
            AudioListener.volume = 1f;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            RenderTexture.active = null;
            Application.loadedLevelName = "";
            prefabMode = false;
            quitRequested = false;
            applicationPaused = false;
        }
        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.comps) c.destroyed = true;
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / frameTime - 1e-3);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            if (applicationPaused) { Time.real += frameTime; return; }
            Time.Advance();
            Input.Advance();
            for (int i = 0; i < comps.Count; i++)
            {
                MonoBehaviour b = comps[i] as MonoBehaviour;
                if (b != null && !b.started && Runnable(b)) { b.started = true; Send(b, "Start"); }
            }
            Each("Update");
            RunRoutines(false);
            for (int i = 0; i < invokes.Count; i++)
            {
                Invocation v = invokes[i];
                if (v.dead || Time.t + 1e-5 < v.at) continue;
                if (!v.owner) { v.dead = true; continue; }
                if (v.rate > 0) v.at += v.rate; else v.dead = true;
                if (Method(v.owner.GetType(), v.name, 0) == null) Debug.LogError("Trying to Invoke method: " + v.owner.GetType().Name + "." + v.name + " couldn't be called.");
                else Call(v.owner, v.name, null, false);
            }
            for (int i = 0; i < comps.Count; i++) if (!comps[i].destroyed && comps[i].go.activeInHierarchy) comps[i].Tick();
            Each("LateUpdate");
            // FixedUpdate runs exactly once per frame here, after LateUpdate, with no fixed
            // timestep and no catch-up steps, followed by one Physics.Step. Unity runs FixedUpdate
            // on its own fixed timestep before Update, zero or more times per frame.
            Each("FixedUpdate");
            Physics.Step();
            RunRoutines(true);
            for (int i = 0; i < doomed.Count; i++)
                if (doomed[i].Value <= Time.t + 1e-5) { Object o = doomed[i].Key; doomed.RemoveAt(i--); DestroyNow(o); }
            if (pendingLevel != null) LoadLevelNow();
            Compact();
        }
        static bool Runnable(MonoBehaviour b) { return !b.destroyed && b.awoken && b.on && b.go.activeInHierarchy; }
        static void Each(string message)
        {
            for (int i = 0; i < comps.Count; i++)
            {
                MonoBehaviour b = comps[i] as MonoBehaviour;
                if (b != null && b.started && Runnable(b)) Send(b, message);
            }
        }
        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            comps.RemoveAll(c => c.destroyed);
            routines.RemoveAll(c => c.done);
            invokes.RemoveAll(v => v.dead);
        }

        static void LoadLevelNow()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.tr.par == null && !g.kept) DestroyNow(g);
            Compact();
            Application.loadedLevelName = name;
            Time.levelStart = Time.t;
            Build(() => { if (sceneLoader != null) sceneLoader(name); });
        }

        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally
            {
                if (--building == 0)
                {
                    List<Component> q = queue;
                    queue = new List<Component>();
                    foreach (Component c in q) { c.queued = false; if (!c.destroyed && c.go.activeInHierarchy) Wake(c); }
                }
            }
        }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
        public static void SetPointer(Vector3 screenPos, bool down) { Input.Set(screenPos, down); }
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ApplicationPause(bool paused) { applicationPaused = paused; Broadcast("OnApplicationPause", paused, true); }
        public static void ApplicationQuit() { Broadcast("OnApplicationQuit", null, false); }
        static void Broadcast(string message, object arg, bool hasArg)
        {
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour && !c.destroyed && c.awoken) Call((MonoBehaviour)c, message, arg, hasArg);
        }
        public static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed) yield return g;
        }

        internal static void Log(string line)
        {
            Console.WriteLine(line);
            if (onLog != null) onLog(line);
        }

        // --- components and messages ---
        internal static MethodInfo Method(Type t, string name, int argc)
        {
            var key = (t, name, argc);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.ContainsGenericParameters && mi.GetParameters().Length == argc) { m = mi; break; }
            return methods[key] = m;
        }
        internal static void Send(MonoBehaviour b, string name) { Call(b, name, null, false); }
        internal static bool Call(MonoBehaviour b, string name, object arg, bool hasArg)
        {
            MethodInfo m = hasArg ? Method(b.GetType(), name, 1) : null;
            object[] args = new object[0];
            if (m != null) args = new[] { arg }; else m = Method(b.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                IEnumerator e = m.Invoke(b, args) as IEnumerator;
                if (e != null) StartRoutine(b, e, name);
            }
            catch (Exception ex) { Debug.LogException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex); }
            return true;
        }

        internal static void Added(Component c)
        {
            if (c.go.prefab) return;
            if (building > 0) { c.queued = true; queue.Add(c); }
            else if (c.go.activeInHierarchy) Wake(c);
        }
        internal static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour) Send((MonoBehaviour)c, "Awake");
            if (!c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).on)) Enabled(c);
        }
        internal static void Enabled(Component c)
        {
            if (c is MonoBehaviour) Send((MonoBehaviour)c, "OnEnable");
            AudioSource a = c as AudioSource;
            if (a != null && a.playOnAwake && a.clip) a.Play();
        }
        internal static void Disabled(Component c)
        {
            if (c is MonoBehaviour) Send((MonoBehaviour)c, "OnDisable");
            if (c is AudioSource) ((AudioSource)c).Stop();
        }
        internal static List<GameObject> Tree(GameObject g)
        {
            List<GameObject> l = new List<GameObject> { g };
            for (int i = 0; i < l.Count; i++) foreach (Transform k in l[i].tr.kids) l.Add(k.go);
            return l;
        }
        internal static bool[] Was(List<GameObject> tree) { return tree.ConvertAll(g => g.activeInHierarchy).ToArray(); }
        internal static void Activation(List<GameObject> tree, bool[] was)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject g = tree[i];
                bool now = g.activeInHierarchy;
                if (g.destroyed || g.prefab || now == was[i]) continue;
                foreach (Component c in g.comps.ToArray())
                {
                    if (c.destroyed) continue;
                    bool on = !(c is Behaviour) || ((Behaviour)c).on;
                    if (now) { if (!c.awoken) { if (!c.queued) Wake(c); } else if (on) Enabled(c); }
                    else if (c.awoken)
                    {
                        if (on) Disabled(c);
                        if (c is MonoBehaviour) StopRoutines((MonoBehaviour)c, null, null);
                    }
                }
            }
        }
        internal static IEnumerable<Object> Live(Type type)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.comps.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            GameObject g = o as GameObject;
            Component one = o as Component;
            // Destroying a Transform here destroys its whole GameObject, tree included. Unity
            // refuses to destroy a Transform component and logs an error telling the caller to
            // destroy the GameObject instead.
            if (one is Transform) { DestroyNow(one.go); return; }
            if (g == null && one == null) { o.destroyed = true; return; }
            List<GameObject> tree = g != null ? Tree(g) : new List<GameObject> { one.go };
            List<Component> cs = new List<Component>();
            foreach (GameObject t in tree) if (g != null) cs.AddRange(t.comps); else cs.Add(one);
            foreach (Component c in cs)
                if (!c.go.prefab && c.awoken && !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).on)) Disabled(c);
            foreach (Component c in cs)
                if (!c.go.prefab && c.awoken && !c.destroyed && c is MonoBehaviour) Send((MonoBehaviour)c, "OnDestroy");
            if (g != null)
            {
                if (g.tr.par != null) g.tr.par.kids.Remove(g.tr);
                foreach (GameObject t in tree) t.destroyed = true;
            }
            else one.go.comps.Remove(one);
            foreach (Component c in cs)
            {
                c.destroyed = true;
                if (c is MonoBehaviour) { StopRoutines((MonoBehaviour)c, null, null); foreach (Invocation v in invokes) if (v.owner == c) v.dead = true; }
            }
        }

        // --- Instantiate ---
        internal static Object Instantiate(Object original, bool pose, Vector3 p, Quaternion r)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            Component srcComp = original as Component;
            GameObject src = srcComp != null ? srcComp.go : original as GameObject;
            if (src == null) { Object a = original.CloneAsset(); a.nm = original.nm + "(Clone)"; return a; }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> made = new List<Component>();
            GameObject root = CopyTree(src, map, made);
            root.nm = src.nm + "(Clone)";
            root.tr.lp = pose ? p : src.tr.position;
            root.tr.lr = pose ? r : src.tr.rotation;
            foreach (Component c in made) Remap(c, map);
            foreach (Component c in made) Added(c);
            return srcComp != null ? map[srcComp] : root;
        }
        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject g = new GameObject(s.nm);
            g.self = s.self; g.layer = s.layer; g.tag = s.tag;
            g.tr.lp = s.tr.lp; g.tr.lr = s.tr.lr; g.tr.ls = s.tr.ls;
            map[s] = g;
            map[s.tr] = g.tr;
            foreach (Component sc in s.comps)
            {
                if (sc is Transform || sc.destroyed) continue;
                Component c = (Component)sc.Copy();
                c.go = g;
                c.awoken = c.started = c.queued = false;
                c.Cloned();
                g.comps.Add(c);
                if (!g.prefab) comps.Add(c);
                map[sc] = c;
                made.Add(c);
            }
            foreach (Transform k in s.tr.kids)
            {
                if (k.destroyed) continue;
                GameObject kg = CopyTree(k.go, map, made);
                kg.tr.par = g.tr;
                g.tr.kids.Add(kg.tr);
            }
            return g;
        }
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object) { Object m; if (map.TryGetValue((Object)v, out m)) f.SetValue(c, m); continue; }
                    IList l = null;
                    if (v is Array && ((Array)v).Rank == 1) l = (IList)((Array)v).Clone();
                    else if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) l = (IList)Activator.CreateInstance(v.GetType(), v);
                    if (l == null) continue;
                    for (int i = 0; i < l.Count; i++) { Object m; if (l[i] is Object && map.TryGetValue((Object)l[i], out m)) l[i] = m; }
                    f.SetValue(c, l);
                }
        }

        // --- coroutines ---
        internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e, string method)
        {
            if (e == null) return null;
            if (!b || !b.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + (b ? b.name : "null") + "' is inactive!"); return null; }
            Coroutine c = new Coroutine { owner = b, routine = e, method = method ?? RoutineName(e) };
            routines.Add(c);
            Step(c);
            return c;
        }
        static string RoutineName(IEnumerator e)
        {
            Type t = e.GetType();
            int j = t.Name.IndexOf('>');
            if (t.Name.StartsWith("<") && j > 1) return t.Name.Substring(1, j - 1);
            return t.DeclaringType != null ? t.DeclaringType.Name : t.Name;
        }
        internal static void StopRoutines(MonoBehaviour b, string method, IEnumerator e)
        {
            foreach (Coroutine c in routines)
                if (c.owner == b && (method == null || c.method == method) && (e == null || c.routine == e)) c.done = true;
        }
        static void Step(Coroutine c)
        {
            if (c.done) return;
            c.waitOn = null; c.until = -1; c.endOfFrame = false;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                if (c.waiters != null) foreach (Coroutine w in c.waiters) if (w.waitOn == c) Step(w);
                return;
            }
            c.frame = Time.frameCount;
            object y = c.routine.Current;
            if (y is WaitForSeconds) c.until = Time.t + ((WaitForSeconds)y).seconds;
            else if (y is WaitForEndOfFrame) c.endOfFrame = true;
            else if (y is Coroutine || y is IEnumerator)
            {
                Coroutine other = y as Coroutine ?? StartRoutine(c.owner, (IEnumerator)y, null);
                if (other != null && !other.done)
                {
                    c.waitOn = other;
                    if (other.waiters == null) other.waiters = new List<Coroutine>();
                    other.waiters.Add(c);
                }
            }
        }
        static void RunRoutines(bool endOfFrame)
        {
            int n = routines.Count;
            for (int i = 0; i < (endOfFrame ? n : routines.Count); i++)
            {
                Coroutine c = routines[i];
                if (c.done || c.waitOn != null || c.endOfFrame != endOfFrame) continue;
                if (!endOfFrame && (Time.frameCount <= c.frame || Time.t + 1e-5 < c.until)) continue;
                Step(c);
            }
        }
    }
}

// Stand-in for Unity 4's UnityEngine.GameObject: name, layer, tag, active state, components, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool self = true, prefab, kept;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            nm = name;
            prefab = Engine.prefabMode;
            (prefab ? Engine.prefabs : Engine.objects).Add(this);
            tr = (Transform)AddComponent(typeof(Transform));
        }
        public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

        /// <summary>
        /// Any integer is stored as the layer here. Unity accepts only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// A tag that is not defined just compares unequal here and gives false. Unity reports the
        /// undefined tag as an error.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && (tr == null || tr.par == null || tr.par.go.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value)
        {
            if (value == self || destroyed) return;
            List<GameObject> tree = Engine.Tree(this);
            bool[] was = Engine.Was(tree);
            self = value;
            Engine.Activation(tree, was);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
        public AudioSource audio { get { return (AudioSource)GetComponent(typeof(AudioSource)); } }
        public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
        public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
        public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
        public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) && tr != null) return tr;
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            comps.Add(c);
            if (!prefab) Engine.comps.Add(c);
            Engine.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component[] GetComponents(Type type) { return Collect<Component>(type, false, true, false).ToArray(); }
        public T[] GetComponents<T>() where T : Component { return Collect<T>(typeof(T), false, true, false).ToArray(); }
        public Component GetComponentInChildren(Type type)
        {
            List<Component> l = Collect<Component>(type, true, false, true);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect<Component>(type, true, includeInactive, false).ToArray(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Collect<T>(typeof(T), true, includeInactive, false).ToArray(); }

        List<T> Collect<T>(Type type, bool deep, bool inactive, bool first) where T : Component
        {
            List<T> l = new List<T>();
            foreach (GameObject g in deep ? Engine.Tree(this) : new List<GameObject> { this })
            {
                if (!inactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.comps)
                    if (!c.destroyed && type.IsInstanceOfType(c)) { l.Add((T)c); if (first) return l; }
            }
            return l;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Message(new List<GameObject> { this }, methodName, value, options); }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Message(Engine.Tree(this), methodName, value, options); }
        static void Message(List<GameObject> objs, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject g in objs)
                if (g.activeInHierarchy)
                    foreach (Component c in g.comps.ToArray())
                        if (c is MonoBehaviour && !c.destroyed && Engine.Call((MonoBehaviour)c, name, value, true)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver && objs.Count > 0) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in Engine.objects)
            {
                if (g.destroyed || !g.activeInHierarchy || g.nm != parts[parts.Length - 1]) continue;
                Transform t = g.tr.par;
                bool ok = true;
                for (int i = parts.Length - 2; ok && i >= 0; i--) { ok = t != null && t.go.nm == parts[i]; if (ok) t = t.par; }
                if (ok && (!rooted || t == null)) return g;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives an empty array here, so FindWithTag and
        /// FindGameObjectWithTag give null. Unity throws a UnityException saying the tag is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject g in Engine.objects) if (!g.destroyed && g.activeInHierarchy && g.tag == tag) l.Add(g);
            return l.ToArray();
        }
    }
}

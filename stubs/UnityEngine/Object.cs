// Stand-in for Unity 4's UnityEngine.Object: names, instance ids, Unity's null semantics, Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        internal string nm = "";

        public string name
        {
            get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.nm : nm; }
            set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.nm = value; else nm = value; }
        }
        public int GetInstanceID() { return id; }

        internal Object Copy()
        {
            Object o = (Object)MemberwiseClone();
            o.id = ++lastId;
            o.destroyed = false;
            return o;
        }
        internal virtual Object CloneAsset() { return Copy(); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an && bn) return true;
            if (bn) return a.destroyed;
            if (an) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
        public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, true, position, rotation); }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.doomed.Add(new KeyValuePair<Object, double>(obj, Time.t + t)); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored, and DestroyImmediate always hands the object
        /// to Engine.DestroyNow. Unity instead refuses to destroy an asset, and logs an error,
        /// unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target is Component ? ((Component)target).go : null);
            if (g) g.transform.root.go.kept = true;
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.Live(type)) return o;
            return null;
        }
        public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Engine.Live(type)).ToArray(); }
    }
}

// Stand-in for Unity 4's physics: Physics raycasts against sphere and box colliders, Rigidbody motion under gravity, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Raycast(ray, out h, distance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (RaycastHit h in Hits(ray, distance, layerMask)) if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
            return any;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }
        public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> l = Hits(ray, distance, layerMask);
            l.Sort((a, b) => a.distance.CompareTo(b.distance));
            return l.ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), distance, layerMask);
        }
        static List<RaycastHit> Hits(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> l = new List<RaycastHit>();
            foreach (Component c in Engine.comps.ToArray())
            {
                Collider col = c as Collider;
                RaycastHit h;
                if (col != null && (layerMask & (1 << col.go.layer)) != 0 && col.Raycast(ray, out h, distance)) l.Add(h);
            }
            return l;
        }

        /// <summary>
        /// Bodies here only move by their own velocity, with no collision response. Unlike Unity's
        /// physics they pass through colliders and each other. The step also uses Time.deltaTime
        /// rather than a fixed timestep, and mass plays no part.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Component c in Engine.comps.ToArray())
            {
                Rigidbody rb = c as Rigidbody;
                if (rb == null || rb.destroyed || rb.isKinematic || !rb.go.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
                rb.angularVelocity *= Mathf.Clamp01(1f - rb.angularDrag * dt);
                Transform t = rb.transform;
                t.position += rb.velocity * dt;
                float w = rb.angularVelocity.magnitude;
                // freezeRotation is not checked in this step. So an angularVelocity set directly
                // still turns the body, whereas Unity's frozen rotation keeps it fixed.
                if (w > 0) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * t.rotation;
            }
        }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value { get; set; }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { LayerMask m = new LayerMask(); m.value = v; return m; }
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            // An unknown name gets a new layer here, from 8 up to 31, and then -1. Unity returns
            // -1 for any name not set up in the project. So GetMask with an unknown name gains a
            // bit here where Unity's would not.
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            while (names.Count < 8) names.Add("");
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.par) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float d;
            Vector3 n;
            if (!enabled || destroyed || !go.activeInHierarchy || !Hit(ray, out d, out n) || d > distance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
            return true;
        }
        /// <summary>
        /// The base never reports a hit, so a collider type without its own Hit override is never
        /// struck by Physics.Raycast or RaycastAll.
        /// </summary>
        internal virtual bool Hit(Ray ray, out float d, out Vector3 n) { d = 0; n = Vector3.zero; return false; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r); } }
        internal override bool Hit(Ray ray, out float d, out Vector3 n)
        {
            Vector3 c = transform.TransformPoint(center), o = ray.origin - c;
            float r = WorldRadius, b = Vector3.Dot(o, ray.direction), q = o.sqrMagnitude - r * r, disc = b * b - q;
            d = -b - Mathf.Sqrt(Math.Max(disc, 0));
            n = (ray.GetPoint(d) - c).normalized;
            return disc >= 0 && d >= 0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
        public override Bounds bounds
        {
            get
            {
                Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
                return b;
            }
        }
        internal override bool Hit(Ray ray, out float d, out Vector3 n)
        {
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(ray.origin), dir = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f, ln = Vector3.zero;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            d = 0; n = Vector3.zero;
            for (int a = 0; a < 3; a++)
            {
                if (Math.Abs(dir[a]) < 1e-12f) { if (o[a] < lo[a] || o[a] > hi[a]) return false; continue; }
                float t1 = (lo[a] - o[a]) / dir[a], t2 = (hi[a] - o[a]) / dir[a];
                Vector3 an = Vector3.zero;
                an[a] = t1 < t2 ? -1 : 1;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > near) { near = t1; ln = an; }
                far = Math.Min(far, t2);
            }
            if (near > far || near < 0) return false;
            d = near;
            n = t.TransformDirection(ln).normalized;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true, freezeRotation;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// The transform moves at once. In Unity, MovePosition and MoveRotation take effect during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        /// <summary>
        /// Velocity changes immediately rather than being accumulated and applied at the next
        /// physics step as in Unity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += Change(force, mode); }
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
        /// <summary>
        /// Torque is divided by mass alone in Change. Unity scales it by the body's inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic && !freezeRotation) angularVelocity += Change(torque, mode); }
        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f / mass * Time.fixedDeltaTime;
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }
    }
}

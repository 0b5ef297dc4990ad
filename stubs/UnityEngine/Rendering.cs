// Stand-in for Unity 4's rendering types (Renderer, Material, Shader, textures, Mesh, Font, TextMesh, LineRenderer): they keep state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left, Center, Right }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            Shader s;
            // Unlike Unity, which returns null for a shader name it does not know, any name yields
            // a shader here. A destroyed cached one is replaced.
            if (!found.TryGetValue(name, out s) || !s) found[name] = s = new Shader { nm = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            nm = source.nm;
            props = new Dictionary<string, object>(source.props);
        }
        internal override Object CloneAsset() { return new Material(this); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_Offset", Vector2.zero); } set { props["_MainTex_ST_Offset"] = value; } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_ST_Scale", Vector2.one); } set { props["_MainTex_ST_Scale"] = value; } }
        /// <summary>
        /// HasProperty is always true here. Unity answers from the material's shader, so code that
        /// guards on it runs every branch in this stub.
        /// </summary>
        public bool HasProperty(string propertyName) { return true; }
        public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetVector(string propertyName, Vector4 vector) { props[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
        public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        T Get<T>(string name, T fallback) { object v; return props.TryGetValue(name, out v) && v is T ? (T)v : fallback; }
    }

    public class Texture : Object
    {
        internal int w = 64, h = 64;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { w = width; h = height; }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int depth;
        bool created;
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
        public bool Create() { return created = true; }
        public bool IsCreated() { return created; }
        public void Release() { created = false; }
    }

    public class Mesh : Object
    {
        public Mesh() { }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { nm = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[1];
        bool instanced;
        internal override void Cloned() { mats = (Material[])mats.Clone(); instanced = false; }
        public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; instanced = false; } }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); instanced = false; } }
        public Material material
        {
            get { return materials.Length > 0 ? mats[0] : null; }
            set { sharedMaterial = value; instanced = true; }
        }
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    if (mats.Length == 0) mats = new Material[1];
                    for (int i = 0; i < mats.Length; i++)
                    {
                        mats[i] = mats[i] ? new Material(mats[i]) : new Material((Shader)null) { nm = "Default-Material" };
                        mats[i].nm += " (Instance)";
                    }
                }
                return (Material[])mats.Clone();
            }
            set { mats = (Material[])value.Clone(); instanced = true; }
        }
        /// <summary>
        /// These bounds are a box of the transform's lossyScale around its position, not the world
        /// extent of the rendered geometry as in Unity.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unity's mesh getter gives this filter its own copy of the shared mesh on first use. Here
        /// it returns sharedMesh itself, so edits reach every filter sharing it; a new empty Mesh
        /// is made only when none is set.
        /// </summary>
        public Mesh mesh { get { if (!sharedMesh) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public int fontSize;
        public float characterSize = 1f, lineSpacing = 1f, offsetZ;
        public Color color = Color.white;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public TextAlignment alignment = TextAlignment.Left;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public bool useWorldSpace = true;
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1f, endWidth = 1f;
        internal override void Cloned() { base.Cloned(); points = (Vector3[])points.Clone(); }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) { Array.Resize(ref points, Math.Max(0, count)); }
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Length) points[index] = position; }
        public int vertexCount { get { return points.Length; } }
        public Vector3 GetPosition(int index) { return points[index]; }
    }
}

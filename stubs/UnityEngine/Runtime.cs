// Stand-in for Unity 4's Time, Random, Input, Application, Debug, Resources, WWW and SystemInfo, driven by Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public sealed class Time
    {
        internal static double t, real, levelStart;
        internal static float dt = Engine.frameTime;
        public static float time { get { return (float)t; } }
        public static float deltaTime { get { return dt; } }
        public static float unscaledDeltaTime { get { return Engine.frameTime; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static float timeSinceLevelLoad { get { return (float)(t - levelStart); } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = Engine.frameTime;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// realtimeSinceStartup advances by Engine.frameTime each frame, not by the wall clock as
        /// in Unity.
        /// </summary>
        internal static void Advance() { frameCount++; dt = Engine.frameTime * timeScale; t += dt; real += Engine.frameTime; }
        internal static void Clear() { t = real = levelStart = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = dt = Engine.frameTime; }
    }

    public sealed class Random
    {
        static int s = 12345;
        /// <summary>
        /// The generator starts from the same fixed seed on every run, where Unity seeds it
        /// differently at startup. Random.value and float Range also never reach their upper end
        /// here, since NextDouble is below 1, while Unity's include it.
        /// </summary>
        static System.Random rng = new System.Random(12345);
        public static int seed { get { return s; } set { s = value; rng = new System.Random(value); } }
        public static float value { get { return (float)rng.NextDouble(); } }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }

    public sealed class Input
    {
        static Vector3 pos, nextPos;
        static bool button, nextButton, down, up, nextDown, nextUp;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static void Set(Vector3 p, bool d)
        {
            nextPos = p;
            if (d && !nextButton) nextDown = true;
            if (!d && nextButton) nextUp = true;
            nextButton = d;
        }
        internal static void Press(KeyCode k) { nextKeys.Add(k); }
        internal static void Advance()
        {
            pos = nextPos; button = nextButton; down = nextDown; up = nextUp;
            nextDown = nextUp = false;
            keysUp = keys; keys = nextKeys; nextKeys = new HashSet<KeyCode>();
        }
        internal static void Clear()
        {
            pos = nextPos = Vector3.zero;
            button = nextButton = down = up = nextDown = nextUp = false;
            keys.Clear(); keysUp.Clear(); nextKeys.Clear();
        }
        public static Vector3 mousePosition { get { return pos; } }
        public static int touchCount { get { return 0; } }
        public static bool multiTouchEnabled { get; set; }
        public static bool anyKeyDown { get { return down || keys.Count > 0; } }
        /// <summary>
        /// Only button 0 is tracked; buttons 1 and 2 always read false.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && button; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
        public static bool GetKey(KeyCode k) { return k == KeyCode.Mouse0 ? button : keys.Contains(k); }
        /// <summary>
        /// Keys given through Press stay in keys for one frame only, so GetKey and GetKeyDown give
        /// the same answer. Unity tells the first frame of a held key apart from the later ones.
        /// </summary>
        public static bool GetKeyDown(KeyCode k) { return k == KeyCode.Mouse0 ? down : keys.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return k == KeyCode.Mouse0 ? up : keysUp.Contains(k); }
    }

    public sealed class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }
        public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(Engine.dataPath); return Engine.dataPath; } }
        public static string dataPath { get { return Engine.dataPath; } }
        /// <summary>
        /// The platform is always reported as Android and isEditor as false, whatever machine runs
        /// this.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static void Quit() { Engine.quitRequested = true; }
        /// <summary>
        /// Nothing is opened here; the URL is only written to the log.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public sealed class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Engine.Log("Exception: " + exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }

    public sealed class Resources
    {
        public static Object Load(string path) { Object o; return Engine.resources.TryGetValue(path, out o) && o ? o : null; }
        public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return o && systemTypeInstance.IsInstanceOfType(o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    }

    public sealed class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }
        public WWW(string url, byte[] postData) : this(url) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url) { }
        public string url { get; private set; }
        /// <summary>
        /// Every request is finished at once and failed: isDone is true, progress is 1, the error
        /// is fixed, and text, data and bytes are empty. No network traffic is made.
        /// </summary>
        public string error { get { return "Could not resolve host: no network in this stand-in"; } }
        public string data { get { return ""; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public void Dispose() { }
    }

    public sealed class SystemInfo
    {
        /// <summary>
        /// The same fixed identifier is returned on every machine.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
        public static string deviceModel { get { return "Engine stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }
}

// The part Unity plays as the game's host: boots the first scene, starts a scene and runs the
// player's commands (README, "Build, test, start"). Tests drive the game through it.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;

public static class Host
{
	// Resets the engine, sets the saved data's folder (default: a fresh temporary one) and builds
	// what the first scene holds.
	public static void Boot(string dataDir)
	{
		// A new run: the last run's billing listeners end with it, as when the app ends.
		if (IAP.instance)
			IAP.instance.Destroy();
		Engine.Reset();
		Engine.dataPath = dataDir ?? Path.Combine(Path.GetTempPath(), "player-" + Path.GetRandomFileName());
		Engine.sceneLoader = Scenes.Load;
		Advertisement.nextResult = null;
		UtilPlugin.musicPlaying = false;
		global::Boot.FirstScene();
	}

	// menu | level N | endless | challenge N: GlobalObj's own methods pick the mode and level. The
	// scene loads (Awake) at the end of the frame run here; its Start comes with the next frame.
	public static bool Start(string scene, params string[] args)
	{
		GlobalObj g = GlobalObj.instance;
		int n = 0;
		if (args.Length > 0 && !int.TryParse(args[0], out n) || (scene == "level" || scene == "challenge") && args.Length == 0)
			return !Error("usage: " + scene + " N");
		string refused = scene == "level" || scene == "challenge" ? Refused(scene, n) : null;
		if (refused != null)
			return !Error(refused);
		if (scene == "menu")
			Application.LoadLevel("MainMenu");
		else if (scene == "level")
		{
			g.currentStageIndex = 0;
			g.currentLevelIndex = n;
			Call(g.RestartLevel);
		}
		else if (scene == "endless")
			Call(() => { g.InitializeEndlessAssaultMode(); g.LoadEndlessFirstAssault(); });
		else if (scene == "challenge")
		{
			g.currentChallenge = n;
			Call(g.RestartLevel);
		}
		else
			return !Error("unknown scene '" + scene + "' (menu, level N, endless, challenge N)");
		Engine.Frame();
		return true;
	}

	// The select screens stand empty: a level or challenge they would not open is refused here.
	static string Refused(string scene, int n)
	{
		Profile profile = SaveData.instance.CurrentProfile();
		int count = scene == "level" ? ConstData.instance.stageData[0].levelData.Length : ConstData.instance.challengeData.Length;
		if (n < 0 || n >= count)
			return "usage: " + scene + " N, N from 0 to " + (count - 1);
		if (scene == "level" && !profile.GetLevelUnlocked(0, n))
			return "level " + n + " is locked: " + profile.GetLevelLockState(0, n);
		if (scene == "challenge" && (profile.challenge[n] == Profile.PlayState.BUY_LOCKED || profile.challenge[n] == Profile.PlayState.COMING_SOON_LOCKED))
			return "challenge " + n + " is locked: " + profile.challenge[n];
		return null;
	}

	// Runs one command line; false once the application has quit.
	public static bool Run(string line)
	{
		int hash = line.IndexOf('#');
		line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
		if (line.Length == 0)
			return true;
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim().Trim('"');
		string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x = 0f, y = 0f;
		bool point = xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
		float seconds;
		switch (cmd)
		{
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return Error("usage: wait SECONDS");
				Engine.Run(seconds);
				break;
			case "tap":
				if (!point && !Locate(arg, out x, out y))
					break;
				Pointer(x, y, true);
				Pointer(x, y, false);
				break;
			case "press":
			case "drag":
				if (!point)
					return Error("usage: " + cmd + " X Y");
				Pointer(x, y, true);
				break;
			case "release":
				Pointer(Input.mousePosition.x, Input.mousePosition.y, false);
				break;
			case "back":
				Engine.PressKey(KeyCode.Escape);
				Engine.Frame();
				break;
			case "pause":
			case "resume":
				Engine.ApplicationPause(cmd == "pause");
				Engine.Frame();
				break;
			case "quit":
				Engine.ApplicationQuit();
				return false;
			case "menu":
				ContextMenu(arg);
				break;
			case "ad":
				if (arg == "finish") Advertisement.nextResult = ShowResult.Finished;
				else if (arg == "skip") Advertisement.nextResult = ShowResult.Skipped;
				else if (arg == "fail") Advertisement.nextResult = ShowResult.Failed;
				else return Error("usage: ad finish|skip|fail");
				break;
			case "music":
				if (arg != "on" && arg != "off")
					return Error("usage: music on|off");
				UtilPlugin.musicPlaying = arg == "on";
				break;
			case "inspect":
				Inspect(arg);
				break;
			default:
				return Error("unknown command '" + cmd + "'");
		}
		// Application.Quit ends the run as the device would: OnApplicationQuit, then exit.
		if (!Engine.quitRequested)
			return true;
		Engine.ApplicationQuit();
		return false;
	}

	static bool Error(string message)
	{
		Console.WriteLine("error: " + message);
		return true;
	}

	// Game code called from here logs its exceptions as the engine does for a frame.
	static void Call(Action action)
	{
		try { action(); }
		catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
	}

	static void Pointer(float x, float y, bool down)
	{
		Engine.SetPointer(new Vector3(x, y, 0f), down);
		Engine.Frame();
	}

	// The screen point of a live object (exact name or path): its collider's centre, or its
	// position, through the highest camera that draws its layer.
	static bool Locate(string name, out float x, out float y)
	{
		x = y = 0f;
		GameObject go = GameObject.Find(name);
		if (!go)
			return !Error("no active object '" + name + "'");
		Camera cam = null;
		foreach (Camera c in Camera.allCameras)
			if ((c.cullingMask & 1 << go.layer) != 0 && !c.targetTexture && (!cam || c.depth > cam.depth))
				cam = c;
		if (!cam)
			return !Error("no camera draws '" + name + "' (layer " + go.layer + ")");
		Vector3 p = cam.WorldToScreenPoint(go.collider ? go.collider.bounds.center : go.transform.position);
		x = p.x;
		y = p.y;
		return true;
	}

	// Runs the [ContextMenu(name)] methods of the live components, as the editor does.
	static void ContextMenu(string name)
	{
		bool found = false;
		foreach (GameObject go in Engine.AllGameObjects())
			foreach (Component c in go.GetComponents(typeof(MonoBehaviour)))
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					UnityEngine.ContextMenu a = (UnityEngine.ContextMenu)m.GetCustomAttribute(typeof(UnityEngine.ContextMenu));
					if (a == null || a.menuItem != name || m.GetParameters().Length > 0 || !go.activeInHierarchy)
						continue;
					found = true;
					Call(() => m.Invoke(c, null));
				}
		if (!found)
			Error("no live component has the context menu '" + name + "'");
	}

	// The public fields of each component of the named object, as the inspector shows them.
	static void Inspect(string name)
	{
		GameObject go = GameObject.Find(name);
		foreach (GameObject g in Engine.AllGameObjects())
			if (!go && g.name == name)
				go = g;
		if (!go)
		{
			Error("no object '" + name + "'");
			return;
		}
		Console.WriteLine(go.name + (go.activeInHierarchy ? "" : " (inactive)") + " layer " + go.layer + " at " + go.transform.position + " scale " + go.transform.localScale);
		foreach (Component c in go.GetComponents(typeof(Component)))
		{
			Console.WriteLine("  " + c.GetType().Name);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsDefined(typeof(HideInInspector)))
					Console.WriteLine("    " + f.Name + " = " + Show(f.GetValue(c), true));
		}
	}

	static string Show(object v, bool deep)
	{
		if (v is UnityEngine.Object)
			return (UnityEngine.Object)v ? ((UnityEngine.Object)v).name : "null";
		if (v == null)
			return "null";
		if (v is string)
			return "\"" + v + "\"";
		Type t = v.GetType();
		if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Namespace == "UnityEngine")
			return Convert.ToString(v, CultureInfo.InvariantCulture);
		// values kept hidden (SecureInt, GameVersion*) show what they read out
		MethodInfo get = t.GetMethod("Get", Type.EmptyTypes) ?? t.GetMethod("GetValue", Type.EmptyTypes);
		if (get != null && get.ReturnType.IsPrimitive)
			return Show(get.Invoke(v, null), false);
		if (!deep)
			return v is ICollection ? t.Name.Replace("[]", "[" + ((ICollection)v).Count + "]") : t.Name;
		string s = "";
		if (v is IEnumerable)
			foreach (object e in (IEnumerable)v)
				s += (s.Length > 0 ? ", " : "") + Show(e, false);
		else
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				s += (s.Length > 0 ? ", " : "") + f.Name + ": " + Show(f.GetValue(v), false);
		return v is IEnumerable ? "[" + s + "]" : "{" + s + "}";
	}
}

using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

// The game's own key/value store: one "key=value" line per key in a file of the app's data
// folder. It is read when first needed and written by Flush; after a Flush, or when the data
// folder changes, it is read anew when next needed.
public class CustomPlayerPrefs
{
	public static string fileName = "prefs.txt";

	private static SortedDictionary<string, string> values;
	private static string loadedPath;

	public static void SetString(string key, string value)
	{
		Load();
		values[key] = value;
	}

	public static string GetString(string key)
	{
		Load();
		string value;
		return values.TryGetValue(key, out value) ? value : string.Empty;
	}

	public static void Flush()
	{
		Load();
		string path = FilePath();
		if (path != null)
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values)
				sb.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path + ".tmp", sb.ToString());
			File.Move(path + ".tmp", path, true);
			values = null;
		}
	}

	private static string FilePath()
	{
		string folder = Application.persistentDataPath;
		return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, fileName);
	}

	private static void Load()
	{
		string path = FilePath();
		if (values != null && path == loadedPath)
			return;
		values = new SortedDictionary<string, string>();
		loadedPath = path;
		if (path == null || !File.Exists(path))
			return;
		foreach (string line in File.ReadAllLines(path))
		{
			int i = 0;
			string key = Unescape(line, ref i);
			if (i < line.Length)
			{
				i++;
				values[key] = Unescape(line, ref i);
			}
		}
	}

	private static string Escape(string s)
	{
		return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\=");
	}

	// reads up to the first unescaped '=' or the end of the line
	private static string Unescape(string line, ref int i)
	{
		StringBuilder sb = new StringBuilder();
		for (; i < line.Length && line[i] != '='; i++)
		{
			if (line[i] == '\\' && i + 1 < line.Length)
			{
				i++;
				sb.Append(line[i] == 'n' ? '\n' : line[i] == 'r' ? '\r' : line[i]);
			}
			else
			{
				sb.Append(line[i]);
			}
		}
		return sb.ToString();
	}
}

/*
 * Keeps every player profile in memory and persists them through CustomPlayerPrefs, one string per
 * profile under Profile.key + index, plus the index of the current profile. Awake registers the
 * single instance, keeps it across scene loads and loads at once. Each profile is serialised by
 * reflection to a compact text form by Write and read back by Read and Skip. Before reading, Load
 * shapes each profile's stage and level arrays from ConstData, because Read fills existing objects
 * and arrays in place. The remaining members route purchases, stats, the gold multiplier and
 * analytics events to the current profile, and save where the change should persist immediately.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public class SaveData : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The static SignOut and SendKontagentEvent test it before use, because they can
	/// run with no SaveData present.
	/// </summary>
	public static SaveData instance;

	public static string currentProfileKey = "currentProfile";

	/// <summary>
	/// Public and private instance fields are both saved; static fields are never written or read.
	/// </summary>
	private const BindingFlags allFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public Profile[] profile;
	/// <summary>
	/// Load clamps this index into the profile range. Any later assignment must keep it below
	/// profile.Length, or CurrentProfile will throw.
	/// </summary>
	public int currentProfile = 0;

	public virtual void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		Load();
	}

	public virtual Profile CurrentProfile()
	{
		return profile[currentProfile];
	}

	// every profile is read back from the store; one never saved starts as a reset profile
	public virtual void Load()
	{
		profile = new Profile[Profile.profileCount];
		for (int i = 0; i < profile.Length; i++)
		{
			Profile p = new Profile();
			// The arrays are sized from ConstData before reading because Read keeps existing array
			// lengths. With 4 levels in ConstData and 5 saved, the fifth is dropped; with 5 in
			// ConstData and 4 saved, the fifth keeps its defaults.
			InitStageData(p);
			string text = CustomPlayerPrefs.GetString(Profile.key + i);
			if (text != string.Empty)
			{
				int pos = 0;
				Read(text, ref pos, typeof(Profile), p);
				// This runs after Read, so it sees the loaded field values rather than the
				// defaults.
				p.InitChallengeData();
			}
			else
			{
				p.ResetProfile();
			}
			profile[i] = p;
		}
		int current;
		// A missing or non-numeric value leaves current at 0, because int.TryParse sets its out
		// value to 0 when it fails.
		int.TryParse(CustomPlayerPrefs.GetString(currentProfileKey), out current);
		// Example: a stored value of 7 with 3 profiles becomes 2, and -1 becomes 0.
		currentProfile = Mathf.Clamp(current, 0, profile.Length - 1);
	}

	public virtual void Save()
	{
		// Every profile is rewritten on each save, not only the current one.
		for (int i = 0; i < profile.Length; i++)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, profile[i]);
			CustomPlayerPrefs.SetString(Profile.key + i, sb.ToString());
		}
		CustomPlayerPrefs.SetString(currentProfileKey, currentProfile.ToString());
		// Flush follows the writes so that all profiles and the current index go out together.
		CustomPlayerPrefs.Flush();
	}

	// one StageData per stage of ConstData, with one LevelData per level
	private static void InitStageData(Profile p)
	{
		ConstData.StageStaticData[] stages = ConstData.instance.stageData;
		p.stageData = new Profile.StageData[stages.Length];
		for (int i = 0; i < stages.Length; i++)
		{
			p.stageData[i] = new Profile.StageData();
			p.stageData[i].levelData = new Profile.LevelData[stages[i].levelData.Length];
			for (int j = 0; j < stages[i].levelData.Length; j++)
				p.stageData[i].levelData[j] = new Profile.LevelData();
		}
	}

	public virtual void ShowAchievementUI()
	{
		Leaderboard.ShowAchievementUI();
	}

	public virtual void ShowLeaderboardsUI()
	{
		Leaderboard.ShowLeaderboardUI();
	}

	public virtual void SubmitEndlessAssaultScore(int score)
	{
		// Save runs only when SetBestEndlessAssaultScore returns true.
		if (CurrentProfile().SetBestEndlessAssaultScore(score))
			Save();
	}

	public virtual void AddRockTotalStat(int n)
	{
		CurrentProfile().AddStat((int)Profile.Stat.ROCK_TOTAL, n);
		Debug.Log("Rocks launched: " + CurrentProfile().GetStat((int)Profile.Stat.ROCK_TOTAL));
	}

	/// <summary>
	/// save is false for callers that will save later themselves.
	/// </summary>
	public virtual void OnPurchaseComplete(int id, bool save)
	{
		// the _VGP products are the same gold as the ones without
		if (id >= (int)IAP.PurchaseID.GOLD_2X_VGP)
			id -= (int)IAP.PurchaseID.GOLD_2X_VGP;
		// The reduced id is what indexes ConstData's gold data, so the _VGP ids must follow the
		// same order as the plain ones. GOLD_2X_VGP itself maps to 0.
		Profile.GoldData gold = ConstData.instance.GetGoldData(id);
		// An id with no gold data returns without changing anything and without saving.
		if (gold == null)
			return;
		// The GOLD_2X product sets the coin multiplier on every profile instead of adding coins.
		if (id == (int)IAP.PurchaseID.GOLD_2X)
			SetGoldMultiplier(gold.multiplier);
		else
			CurrentProfile().AddCoins(gold.goldAmount);
		if (save)
			Save();
	}

	public virtual void OnIAP(string productId, string priceInCents)
	{
		Profile p = CurrentProfile();
		// Only the purchase count changes; productId and priceInCents are not stored.
		p.SetProperty((int)Profile.Property.PURCHASE_COUNT, p.GetProperty((int)Profile.Property.PURCHASE_COUNT) + 1);
		Save();
	}

	// the multiplier is owned by the store account, so every profile gets it
	public virtual void SetGoldMultiplier(int m)
	{
		for (int i = 0; i < profile.Length; i++)
			profile[i].SetProperty((int)Profile.Property.GOLD_MULTIPLIER, m);
	}

	public virtual int GetGoldMultiplier()
	{
		int m = CurrentProfile().GetProperty((int)Profile.Property.GOLD_MULTIPLIER);
		// An unset or non-positive value counts as 1, so callers can multiply by the result
		// without checking it. For example, 0 gives 1 and 2 gives 2.
		return m > 0 ? m : 1;
	}

	public virtual void OnBooster()
	{
		Profile p = CurrentProfile();
		// This does not save; the count is written at the next Save.
		p.SetProperty((int)Profile.Property.BOOSTERS_USED, p.GetProperty((int)Profile.Property.BOOSTERS_USED) + 1);
	}

	public static void SignOut()
	{
		// Unity's bool test is false both for null and for a destroyed SaveData, so sign-out
		// without a live instance does nothing.
		if (instance)
			instance.Save();
	}

	public static void SendKontagentEvent(string n, string st1, string st2, string v)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		// Null or empty values are left out of the dictionary instead of being sent as empty
		// entries.
		if (!string.IsNullOrEmpty(st1))
			dict.Add("st1", st1);
		if (!string.IsNullOrEmpty(st2))
			dict.Add("st2", st2);
		if (!string.IsNullOrEmpty(v))
			dict.Add("v", v);
		// With a SaveData present, the event goes through the current profile; otherwise it goes
		// straight to KontagentBinding.customEvent.
		if (instance)
			instance.CurrentProfile().SendKontagentEvent(n, dict);
		else
			KontagentBinding.customEvent(n, dict);
	}

	// A profile is saved as one line: objects as {field:value;...} over all their fields, private
	// ones included, arrays as [a,b,...], enums and SecureInts as ints, null as ~.
	private static void Write(StringBuilder sb, object o)
	{
		if (o == null)
		{
			sb.Append('~');
		}
		else if (o is SecureInt)
		{
			// The SecureInt is stored as its plain Get() value, and Read wraps it again.
			sb.Append(((SecureInt)o).Get());
		}
		else if (o is Enum)
		{
			sb.Append(Convert.ToInt32(o));
		}
		else if (o.GetType().IsPrimitive)
		{
			// The invariant culture keeps decimal points as '.', so a float never brings a ','
			// that the reader would take for an array separator.
			sb.Append(Convert.ToString(o, CultureInfo.InvariantCulture));
		}
		else if (o is Array)
		{
			// Example: an int[] holding 1 and 2 is written as [1,2], and an empty array as [].
			sb.Append('[');
			Array a = (Array)o;
			for (int i = 0; i < a.Length; i++)
			{
				if (i > 0)
					sb.Append(',');
				Write(sb, a.GetValue(i));
			}
			sb.Append(']');
		}
		else
		{
			sb.Append('{');
			// Fields are written under their names, in the order that GetFields reports them. Read
			// finds fields by name, so order does not matter. Example: an object with a=3 and
			// b={1,2} is written as {a:3;b:[1,2];}.
			foreach (FieldInfo f in o.GetType().GetFields(allFields))
			{
				sb.Append(f.Name).Append(':');
				Write(sb, f.GetValue(o));
				sb.Append(';');
			}
			sb.Append('}');
		}
	}

	// Reads into what is there: arrays keep their length, fields not in the text keep their value.
	private static object Read(string s, ref int pos, Type type, object into)
	{
		// A null value is written as '~' and read back as null, replacing whatever the target
		// held.
		if (s[pos] == '~')
		{
			pos++;
			return null;
		}
		if (type.IsArray)
		{
			// The element type comes from the declared type, not from the text. Each element is
			// read into the existing element at the same index, so nested objects are also filled
			// in place.
			Array old = into as Array;
			List<object> items = new List<object>();
			pos++;
			while (s[pos] != ']')
			{
				int i = items.Count;
				items.Add(Read(s, ref pos, type.GetElementType(), (old != null && i < old.Length) ? old.GetValue(i) : null));
				if (s[pos] == ',')
					pos++;
			}
			pos++;
			// With an existing array, surplus saved items are discarded and missing items leave
			// the old elements. Example: existing length 4 and text [1,2,3,4,5] keeps 1 to 4. Only
			// with no existing array is a new one sized to the text.
			Array a = old != null ? old : Array.CreateInstance(type.GetElementType(), items.Count);
			for (int i = 0; i < items.Count && i < a.Length; i++)
				a.SetValue(items[i], i);
			return a;
		}
		if (s[pos] == '{')
		{
			// Reading into the existing object preserves values set before the read, such as the
			// arrays built by InitStageData. A newly created object needs a parameterless
			// constructor.
			object o = into != null ? into : Activator.CreateInstance(type);
			pos++;
			while (s[pos] != '}')
			{
				// The field name runs from the current position to the next ':'.
				int colon = s.IndexOf(':', pos);
				FieldInfo f = type.GetField(s.Substring(pos, colon - pos), allFields);
				pos = colon + 1;
				if (f != null)
					f.SetValue(o, Read(s, ref pos, f.FieldType, f.GetValue(o)));
				else
					Skip(s, ref pos);
				// This steps over the ';' that ends the field.
				pos++;
			}
			// This steps over the closing '}', as the pos++ after an array's loop steps over ']'.
			pos++;
			return o;
		}
		int start = pos;
		// A scalar token runs up to the next separator and stays unconsumed, so the enclosing loop
		// can see the ',', ';', ']' or '}'.
		while (",;]}".IndexOf(s[pos]) < 0)
			pos++;
		string token = s.Substring(start, pos - start);
		if (type == typeof(SecureInt))
			return new SecureInt(int.Parse(token, CultureInfo.InvariantCulture));
		if (type.IsEnum)
			return Enum.ToObject(type, int.Parse(token, CultureInfo.InvariantCulture));
		// Other primitives parse with the invariant culture, matching how Write formatted them.
		return Convert.ChangeType(token, type, CultureInfo.InvariantCulture);
	}

	// passes over the value of a field the profile no longer has
	private static void Skip(string s, ref int pos)
	{
		// depth counts the open brackets, so a ';' or '}' inside a nested value does not end the
		// skip. For "x:[{a:1;}];" it stops on the final ';', which Read's pos++ then passes.
		int depth = 0;
		while (depth > 0 || ";}".IndexOf(s[pos]) < 0)
		{
			if (s[pos] == '[' || s[pos] == '{')
				depth++;
			else if (s[pos] == ']' || s[pos] == '}')
				depth--;
			pos++;
		}
	}
}

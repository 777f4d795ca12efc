// Stand-in for the Unity engine's PlayerPrefs: typed keys kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Every Set, DeleteKey and DeleteAll rewrites the whole JSON file at once, unlike Unity, which
	/// writes preferences to disk on Save or when the application quits.
	/// </summary>
	public static class PlayerPrefs
	{
		// key -> { type ("int", "float" or "string"), value as invariant text }
		static Dictionary<string, string[]> prefs;

		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string[]>();
				return prefs;
			}
		}

		static string Get(string key, string type)
		{
			string[] entry;
			return Prefs.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
		}

		static void Set(string key, string type, string value)
		{
			Prefs[key] = new[] { type, value };
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, "int");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key, "float");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true })); }

		// Engine.Reset: the next access reads the file again (the data folder may have changed).
		internal static void Forget() { prefs = null; }
	}
}

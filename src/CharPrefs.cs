using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// A character's own prefs, kept as a JSON object of strings in characters/NAME.chr under the data
/// path. The current character is the one named by the "DefaultCharacter" pref.
/// </summary>
public class CharPrefs
{
	private static CharPrefs current;

	private string name;
	private string path;
	private Dictionary<string, string> values = new Dictionary<string, string>();

	private CharPrefs(string name)
	{
		this.name = name;
		path = GetCharPath(name);
	}

	public static string GetCharPath(string name)
	{
		return Path.Combine(Path.Combine(Application.persistentDataPath, "characters"), name + ".chr");
	}

	/// <summary>
	/// Names of the saved characters, in name order.
	/// </summary>
	public static IEnumerable<string> GetCharacters()
	{
		string folder = Path.Combine(Application.persistentDataPath, "characters");
		if (!Directory.Exists(folder))
		{
			return new string[0];
		}
		return Directory.GetFiles(folder, "*.chr").Select(f => Path.GetFileNameWithoutExtension(f)).OrderBy(n => n, StringComparer.Ordinal).ToList();
	}

	/// <summary>
	/// Writes a new, empty character; an unusable or existing name throws.
	/// </summary>
	public static CharPrefs Create(string name)
	{
		if (string.IsNullOrEmpty(name) || name.Trim('.', ' ').Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
		{
			throw new Exception(T.UI("名称不可用", name));
		}
		if (File.Exists(GetCharPath(name)))
		{
			throw new Exception(T.UI("Character: [FF0000]{0}[-], already exists!", name));
		}
		CharPrefs prefs = new CharPrefs(name);
		prefs.Save();
		return prefs;
	}

	/// <summary>
	/// The current character, loaded from its file when the default character or the data folder changed; "Player"
	/// when none was chosen.
	/// </summary>
	public static CharPrefs Current()
	{
		string name = PlayerPrefs.GetString("DefaultCharacter", string.Empty);
		if (string.IsNullOrEmpty(name))
		{
			name = "Player";
		}
		if (current == null || current.path != GetCharPath(name))
		{
			current = new CharPrefs(name);
			string path = GetCharPath(name);
			if (File.Exists(path))
			{
				current.values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? current.values;
			}
		}
		return current;
	}

	public void Save()
	{
		string path = GetCharPath(name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
	}

	public string GetString(string key, string defaultValue = "")
	{
		string value;
		return values.TryGetValue(key, out value) ? value : defaultValue;
	}

	public void SetString(string key, string value)
	{
		values[key] = value;
	}

	public int GetInt(string key, int defaultValue = 0)
	{
		int value;
		return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public void SetInt(string key, int value)
	{
		values[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	public float GetFloat(string key, float defaultValue = 0f)
	{
		float value;
		return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public void SetFloat(string key, float value)
	{
		values[key] = value.ToString("R", CultureInfo.InvariantCulture);
	}
}

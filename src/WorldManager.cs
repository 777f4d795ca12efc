/*
 * Manages saved worlds as subfolders of a "worlds" folder under Unity's persistent data path.
 * Create, Load and Delete each run the given name through SanitizeName, combine it with that
 * folder and check whether the folder exists before acting. Create and Load return an
 * FSWorldPersistence and store the sanitized name as the DefaultWorld preference, which Delete
 * clears when it removes that world. List describes each subfolder from which a seed can be read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Blocksters.Terrain.chunk;

public class WorldManager : MonoBehaviour
{
	
	/// <summary>
	/// Any character not in this set becomes a space in SanitizeName, so "my/world!" becomes "my
	/// world " and then "my world" after trimming.
	/// </summary>
	const string ValidCharacters = @"абвгдеёжзийклмнопрстуфхцчшщъыьэюяАБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯabcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_. ";
	public static string loadedWorldName;

	private string saveID = string.Empty;
	
	/// <summary>
	/// Replaces every character not in ValidCharacters with a space, then trims; a name made only
	/// of invalid characters, or one that names no folder inside the worlds folder (dots only),
	/// throws rather than mapping to the worlds folder itself or its parent.
	/// </summary>
	private string SanitizeName(string text) {
		System.Text.StringBuilder ret = new System.Text.StringBuilder();
		foreach (char c in text) {
			if (ValidCharacters.Contains(string.Empty+c))
				ret.Append(c);
			else
				ret.Append(" ");
		}
		string retS = ret.ToString().Trim();
		// GetFullPath normalises the folder so that it can be compared with
		// DirectoryInfo.Parent.FullName.
		string worlds = System.IO.Path.GetFullPath(System.IO.Path.Combine(Application.persistentDataPath, "worlds"));
		if (retS == string.Empty || new System.IO.DirectoryInfo(System.IO.Path.Combine(worlds, retS)).Parent.FullName != worlds)
			throw new Exception(T.UI("Invalid world name: [00FF00]{0}[-], use only letters, numbers or space.", text));
		return retS;
	}
	
	public IWorldPersistence Create(string name, string seed, WorldMode mode) {
		// loadedWorldName keeps the name as passed, before sanitizing, and is set even if the call
		// then throws.
		loadedWorldName = name;
		string folder = System.IO.Path.Combine(Application.persistentDataPath, "worlds");
		name = SanitizeName(name);
		folder = System.IO.Path.Combine(folder, name);
		System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(folder);
		if (dirInfo.Exists)
			throw new Exception(T.UI("World: [00FF00]{0}[-], already exists. Pick a different name.", name));
		Debug.Log("Storing world in directory "+folder);
		// The seed is passed only when creating a world; Load opens an existing folder without
		// one.
		FSWorldPersistence persistence = new FSWorldPersistence(dirInfo, seed);
		persistence.Mode = mode;
		// The preference holds the sanitized name, which is also the folder name.
		PlayerPrefs.SetString("DefaultWorld", name);
		Debug.Log("Saved default world with name: "+PlayerPrefs.GetString("DefaultWorld"));
		return persistence;
	}
	
	public IWorldPersistence Load(string name) {
		loadedWorldName = name;
		string folder = System.IO.Path.Combine(Application.persistentDataPath, "worlds");
		name = SanitizeName(name);
		folder = System.IO.Path.Combine(folder, name);
		System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(folder);
		if (!dirInfo.Exists) 
			throw new Exception(T.UI("World: [00FF00]{0}[-], not found.", name));
		Debug.Log("Storing world in directory "+folder);
		FSWorldPersistence persistence = new FSWorldPersistence(dirInfo);
		PlayerPrefs.SetString("DefaultWorld", name);
		Debug.Log("Saved default world with name: "+PlayerPrefs.GetString("DefaultWorld"));
		return persistence;
	}
	
	private string getSeed(System.IO.DirectoryInfo d) {
		// Any exception while opening the folder yields null, which List uses to skip folders it
		// cannot read as worlds.
		try { 
          var fs = new FSWorldPersistence(d);
          return fs.seed;
        } catch { return null; }
	}
	
	public WorldMode GetMode (System.IO.DirectoryInfo d)
	{
		var fs = new FSWorldPersistence(d);
		return fs.Mode;
	}
	
	public List<WorldDescription> List() {
		string folder = System.IO.Path.Combine(Application.persistentDataPath, "worlds");
		System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(folder);
		List<WorldDescription> uhh = new List<WorldDescription>();
		if (!dirInfo.Exists) 
			return uhh;
		// The query runs at ToList; each folder that is kept is opened three times, twice through
		// getSeed and once through GetMode.
		var notQuite = from d in dirInfo.GetDirectories() where getSeed(d) != null
			select new WorldDescription {name = d.Name, path = d.FullName, lastAccessTime = d.LastAccessTime, seed = getSeed(d), mode = GetMode(d)};
		var worlds = notQuite.ToList();
		Debug.Log("Found "+worlds.Count+" worlds");
		foreach (var world in worlds) {
			Debug.Log("Found world "+world.name);
		}
		return worlds;
	}
	
	
	public void Delete(string name)
	{
		string folder = System.IO.Path.Combine(Application.persistentDataPath, "worlds");
		name = SanitizeName(name);
		folder = System.IO.Path.Combine(folder, name);
		System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(folder);
		if (!dirInfo.Exists) 
			throw new Exception(T.UI("World: [00FF00]{0}[-], not found.", name));
		string defaultWorld = PlayerPrefs.GetString("DefaultWorld");
		// This compares the sanitized name, matching the value that Create and Load stored.
		if (defaultWorld == name)
		{
			Debug.Log("Deleted default world with name: "+PlayerPrefs.GetString("DefaultWorld"));
			PlayerPrefs.DeleteKey("DefaultWorld");
		}
		// Passing true deletes the world's files and subfolders along with the folder itself.
		dirInfo.Delete(true);
	}
	
	/// <summary>
	/// Holds one world's folder name, full path, last access time, seed and mode, as built by List.
	/// </summary>
	public class WorldDescription {
		public string name;
		public string path;
		public DateTime lastAccessTime;
		public string seed;
		public WorldMode mode;
	}
}

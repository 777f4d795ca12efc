using System.IO;
using UnityEngine;
using Blocksters.Terrain.chunk;

/// <summary>
/// Opens the default world (the "DefaultWorld" pref, a folder under worlds/) and makes its block
/// world in that world's mode; Mode is the loaded world's mode for everyone to read.
/// </summary>
public class TerrainLoader : MonoBehaviour
{
	public static Blocksters.Terrain.chunk.WorldMode Mode;

	public World world;

	void Awake()
	{
		global::WorldMode mode = global::WorldMode.Standard;
		string name = PlayerPrefs.GetString("DefaultWorld", string.Empty);
		if (!string.IsNullOrEmpty(name))
		{
			try
			{
				mode = new FSWorldPersistence(new DirectoryInfo(Path.Combine(Path.Combine(Application.persistentDataPath, "worlds"), name))).Mode;
			}
			catch (System.Exception e)
			{
				Debug.LogWarning("World " + name + " not opened: " + e.Message);
			}
		}
		Mode = (Blocksters.Terrain.chunk.WorldMode)mode;
		world = new World(Mode);
	}
}

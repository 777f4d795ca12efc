using System;
using System.IO;
using Blocksters.Terrain.chunk;

/// <summary>
/// A world kept in its own folder; the folder's world.txt holds the seed on its first line and the
/// mode number on its second.
/// </summary>
public class FSWorldPersistence : IWorldPersistence
{
	const string InfoFile = "world.txt";

	private DirectoryInfo dir;
	private WorldMode mode;

	public readonly string seed;

	/// <summary>
	/// Makes a new world folder with the seed, in Standard mode.
	/// </summary>
	public FSWorldPersistence(DirectoryInfo dir, string seed)
	{
		this.dir = dir;
		this.seed = seed;
		dir.Create();
		Write();
	}

	/// <summary>
	/// Opens an existing world folder; a folder without the world file throws.
	/// </summary>
	public FSWorldPersistence(DirectoryInfo dir)
	{
		this.dir = dir;
		string[] lines = File.ReadAllLines(Path.Combine(dir.FullName, InfoFile));
		seed = lines[0];
		mode = lines.Length > 1 ? (WorldMode)int.Parse(lines[1]) : WorldMode.Standard;
	}

	public WorldMode Mode
	{
		get
		{
			return mode;
		}
		set
		{
			mode = value;
			Write();
		}
	}

	void Write()
	{
		File.WriteAllLines(Path.Combine(dir.FullName, InfoFile), new string[] { seed, ((int)mode).ToString() });
	}
}

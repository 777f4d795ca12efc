using UnityEngine;
using Blocksters.MathLib;

/// <summary>
/// Where the player respawns: on the bed last slept in (kept per world in the character's prefs),
/// otherwise at spawnPoint. It takes the player's Respawn message; CurrentRespawn leaves the player
/// where they are.
/// </summary>
public class BedLocator : MonoBehaviour
{
	public Vector3 spawnPoint = new Vector3(0.5f, 1, 0.5f);

	string Key
	{
		get
		{
			return WorldManager.loadedWorldName + " Bed";
		}
	}

	public void SetBedSpawn(Vector3i location)
	{
		CharPrefs.Current().SetString(Key, location.X + "," + location.Y + "," + location.Z);
		CharPrefs.Current().Save();
	}

	/// <summary>
	/// The point above the bed, or spawnPoint when there is none.
	/// </summary>
	public Vector3 GetSpawn()
	{
		string bed = CharPrefs.Current().GetString(Key, string.Empty);
		if (bed == string.Empty)
		{
			return spawnPoint;
		}
		string[] p = bed.Split(',');
		return new Vector3(int.Parse(p[0]) + 0.5f, int.Parse(p[1]) + 1, int.Parse(p[2]) + 0.5f);
	}

	void Respawn()
	{
		transform.position = GetSpawn();
	}

	void CurrentRespawn()
	{
	}
}

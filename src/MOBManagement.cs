using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

/// <summary>
/// Keeps the mobs, pets and vehicles as its children. ForceSpawn puts a mob of a type (its prefab
/// is prefabs[type]) at a block, raised to the first free block at most searchHeight above.
/// spawnMobs says whether mobs may appear by themselves.
/// </summary>
public class MOBManagement : MonoBehaviour
{
	public GameObject[] prefabs;
	public bool spawnMobs = true;

	public GameObject ForceSpawn(Vector3i position, MOBTypes type, int searchHeight, GameObject prefab, Quaternion rotation)
	{
		if (prefab == null)
		{
			prefab = prefabs[(int)type];
		}

		World world = World.Active;
		int y = position.Y;
		while (world != null && world[position.X, y, position.Z].IsSolid && y < position.Y + searchHeight)
		{
			y++;
		}

		GameObject mob = (GameObject)Instantiate(prefab, new Vector3(position.X + 0.5f, y, position.Z + 0.5f), rotation);
		mob.transform.parent = transform;
		return mob;
	}
}

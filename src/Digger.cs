using System;
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

/// <summary>
/// A digging tool. Dig picks the first solid block within reach ahead of eye; percentage then runs
/// from 0 to 1 over digTime, and at 1 the block breaks: it becomes air, goes into the collector and
/// OnDestroyBlock is raised.
/// </summary>
public class Digger : MonoBehaviour
{
	/// <summary>
	/// The extra loot that mining may drop, set by the play scene.
	/// </summary>
	public static ItemDropLoot dropChance;

	public static event Action<Block, Vector3i> OnDestroyBlock;

	public Transform eye;
	public InventoryCollector collector;
	public float reach = 5;
	public float digTime = 1;

	public float percentage;

	bool digging;
	Vector3i target;

	void Dig()
	{
		World world = World.Active;
		Transform from = eye != null ? eye : transform;
		if (digging || world == null)
		{
			return;
		}
		foreach (RayTracer.Hit h in RayTracer.trace(from.position, from.forward * reach))
		{
			if (world[h.x, h.y, h.z].IsSolid)
			{
				target = new Vector3i(h.x, h.y, h.z);
				digging = true;
				percentage = 0;
				return;
			}
		}
	}

	void Update()
	{
		if (!digging)
		{
			return;
		}
		percentage += Time.deltaTime / digTime;
		if (percentage >= 1)
		{
			digging = false;
			percentage = 0;
			World world = World.Active;
			Block block = world[target];
			world[target] = new Block(BlockTypes.None);
			if (collector != null)
			{
				collector.Collect(block, 1);
			}
			if (OnDestroyBlock != null)
			{
				OnDestroyBlock(block, target);
			}
			if (dropChance != null)
			{
				dropChance.Drop(new Vector3(target.X + 0.5f, target.Y + 0.5f, target.Z + 0.5f));
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// The extra loot that mining may drop: each drop is tried, with its own chance, where a block was
/// broken.
/// </summary>
public class ItemDropLoot : MonoBehaviour
{
	public LootDrop[] drops;

	public void Drop(Vector3 position)
	{
		foreach (LootDrop drop in drops)
			drop.AttemptDrop(position, Quaternion.identity);
	}
}

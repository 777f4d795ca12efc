using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The goods an NPC store can offer, and the ones it shows now.
/// </summary>
public class StoreInventory : MonoBehaviour
{
	public List<InvDatabase.GameItem> storeItems;
	public List<InvGameItem> shown = new List<InvGameItem>();

	/// <summary>
	/// count goods in a random order, each at most once.
	/// </summary>
	public List<InvGameItem> GetRandomItems(int count)
	{
		List<InvDatabase.GameItem> pool = new List<InvDatabase.GameItem>(storeItems);
		List<InvGameItem> items = new List<InvGameItem>();
		while (items.Count < count && pool.Count > 0)
		{
			int index = Random.Range(0, pool.Count);
			InvGameItem item = InvDatabase.CreateItem(pool[index]);
			pool.RemoveAt(index);
			if (item != null)
				items.Add(item);
		}
		return items;
	}

	public void SetStoreItems(List<InvGameItem> items)
	{
		shown = items;
	}
}

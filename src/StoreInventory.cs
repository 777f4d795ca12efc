using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An NPC store's storage: the goods it can offer, and the ones it shows now in its slots, which
/// the store window's UIItemStorage shows. Nothing is saved; each visit sets the goods again.
/// </summary>
public class StoreInventory : ItemStorage
{
	public List<InvDatabase.GameItem> storeItems;

	protected override void Load()
	{
	}

	protected override void ItemChanged(ItemSlot slot)
	{
	}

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

	/// <summary>
	/// The goods fill the slots in order; the slots after them are emptied.
	/// </summary>
	public void SetStoreItems(List<InvGameItem> items)
	{
		for (int i = 0; i < slots.Length; i++)
			slots[i].item = i < items.Count ? items[i] : null;
	}
}

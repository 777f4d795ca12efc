using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The item table, read once from Resources/Items (one item a line: id, name, icon, durability,
/// slot, category, collectable, alwaysCombine, energy), and the factory for item instances.
/// </summary>
public class InvDatabase : MonoBehaviour
{
	/// <summary>
	/// An item by name, as gift lists and servers name them.
	/// </summary>
	[Serializable]
	public class GameItem
	{
		public string name;
		public int count;
		public byte data;
	}

	static List<InvBaseItem> mItems;
	static Dictionary<string, InvBaseItem> mByName;

	public List<InvBaseItem> items
	{
		get
		{
			return Items;
		}
	}

	static List<InvBaseItem> Items
	{
		get
		{
			if (mItems == null)
				Load();
			return mItems;
		}
	}

	static void Load()
	{
		mItems = new List<InvBaseItem>();
		mByName = new Dictionary<string, InvBaseItem>();
		foreach (string[] f in Helper.ReadTable("Items"))
		{
			InvBaseItem item = new InvBaseItem();
			item.id = int.Parse(f[0]);
			item.name = f[1].Trim();
			item.iconName = f[2].Trim();
			item.durability = int.Parse(f[3]);
			item.slot = (InvBaseItem.Slot)Enum.Parse(typeof(InvBaseItem.Slot), f[4].Trim());
			item.category = (InvBaseItem.CreativeCategory)Enum.Parse(typeof(InvBaseItem.CreativeCategory), f[5].Trim());
			item.collectable = f[6].Trim() == "1";
			item.alwaysCombine = f[7].Trim() == "1";
			item.energy = int.Parse(f[8]);
			mItems.Add(item);
			mByName[item.name] = item;
		}
	}

	/// <summary>
	/// Null when no item has that name.
	/// </summary>
	public static InvBaseItem FindByName(string name)
	{
		InvBaseItem item;
		if (name == null)
			return null;
		if (mItems == null)
			Load();
		mByName.TryGetValue(name, out item);
		return item;
	}

	/// <summary>
	/// Null when the base item is unknown; count is raw units.
	/// </summary>
	public static InvGameItem CreateItem(InvBaseItem baseItem, byte data, int count)
	{
		if (baseItem == null)
			return null;
		InvGameItem item = new InvGameItem(baseItem);
		item.data = data;
		item.count = count;
		return item;
	}

	public static InvGameItem CreateItem(string name, byte data, int count)
	{
		return CreateItem(FindByName(name), data, count);
	}

	public static InvGameItem CreateItem(GameItem item)
	{
		return CreateItem(item.name, item.data, item.count);
	}

	/// <summary>
	/// A copy with the same item, data and count.
	/// </summary>
	public static InvGameItem CreateItem(InvGameItem item)
	{
		return item == null ? null : CreateItem(item.baseItem, item.data, item.count);
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;
using Blocksters.MathLib;

/// <summary>
/// The cells of the crafting station at one location in the loaded world, with its timed output
/// and the time the running batch started. Everything is kept in prefs under the world name, the
/// storage name and the location; lootList mirrors the cells as saved (the last cell is the fuel).
/// </summary>
public class FurnaceItemStorage : ItemStorage
{
	public string storageName = "Furnace";
	public List<LootItem> lootList = new List<LootItem>();

	string key;
	bool loading;
	InvGameItem mOutput;
	DateTime mStart;
	int mBurnLeft;

	public InvGameItem output
	{
		get
		{
			return mOutput;
		}
		set
		{
			mOutput = value;
			Save();
		}
	}

	public DateTime start
	{
		get
		{
			return mStart;
		}
		set
		{
			mStart = value;
			Save();
		}
	}

	/// <summary>
	/// Minutes still burning from fuel already taken out of the fuel cell.
	/// </summary>
	public int burnLeft
	{
		get
		{
			return mBurnLeft;
		}
		set
		{
			mBurnLeft = value;
			Save();
		}
	}

	protected override void Load()
	{
	}

	public void LoadData(Vector3i location)
	{
		key = WorldManager.loadedWorldName + storageName + location.X + "_" + location.Y + "_" + location.Z;
		loading = true;
		lootList.Clear();
		for (int i = 0; i < size; i++)
		{
			LootItem loot = new LootItem();
			loot.name = PlayerPrefs.GetString(key + "_name_" + i);
			loot.data = (byte)PlayerPrefs.GetInt(key + "_data_" + i, 0);
			loot.count = PlayerPrefs.GetInt(key + "_count_" + i, 0);
			lootList.Add(loot);
			this[i].item = loot.count > 0 ? InvDatabase.CreateItem(loot.name, loot.data, loot.count) : null;
		}
		int count = PlayerPrefs.GetInt(key + "_outputCount", 0);
		mOutput = count > 0 ? InvDatabase.CreateItem(PlayerPrefs.GetString(key + "_output"), (byte)PlayerPrefs.GetInt(key + "_outputData", 0), count) : null;
		mBurnLeft = PlayerPrefs.GetInt(key + "_burnLeft", 0);
		long ticks;
		mStart = long.TryParse(PlayerPrefs.GetString(key + "_start"), out ticks) ? new DateTime(ticks) : DateTime.Now;
		loading = false;
	}

	protected override void ItemChanged(ItemSlot slot)
	{
		if (loading || key == null)
			return;
		InvGameItem item = slot.item;
		LootItem loot = new LootItem();
		loot.name = item == null ? string.Empty : item.name;
		loot.data = item == null ? (byte)0 : item.data;
		loot.count = item == null ? 0 : item.count;
		lootList[slot.Key] = loot;
		Save();
	}

	public void Save()
	{
		if (loading || key == null)
			return;
		for (int i = 0; i < lootList.Count; i++)
		{
			PlayerPrefs.SetString(key + "_name_" + i, lootList[i].name);
			PlayerPrefs.SetInt(key + "_data_" + i, lootList[i].data);
			PlayerPrefs.SetInt(key + "_count_" + i, lootList[i].count);
		}
		PlayerPrefs.SetString(key + "_output", mOutput == null ? string.Empty : mOutput.name);
		PlayerPrefs.SetInt(key + "_outputData", mOutput == null ? 0 : mOutput.data);
		PlayerPrefs.SetInt(key + "_outputCount", mOutput == null ? 0 : mOutput.count);
		PlayerPrefs.SetString(key + "_start", mStart.Ticks.ToString());
		PlayerPrefs.SetInt(key + "_burnLeft", mBurnLeft);
		PlayerPrefs.Save();
	}
}

using UnityEngine;
using System;

/// <summary>
/// One row of the item table. durability is the number of uses in one stack: an item's count is
/// raw units, so count 7 with durability 3 is three stacks whose top stack has one use left.
/// </summary>
[Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		LeftHand,
		Hat,
		Neck,
		Shirt,
		Pants,
		Boots,
		Ring,
	}

	public enum CreativeCategory
	{
		Blocks,
		Items,
		Weapons,
		Tools,
		Armor,
		Animals,
		Plants,
		Vehicles,
		Hide,
	}

	public int id;
	public string name;
	public string iconName;
	public UIAtlas iconAtlas;
	public Color color = Color.white;
	public int durability = 1;
	public Slot slot = Slot.None;
	public CreativeCategory category = CreativeCategory.Items;
	public bool collectable = true;
	public bool alwaysCombine;
	// minutes one unit burns in a furnace or cauldron; 0 when the item is no fuel
	public int energy;
	// the item's own loot prefab; without one the collector's generic drop is used
	public GameObject loot;
}

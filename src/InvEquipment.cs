using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the player holds and wears. The hands hold an item that stays in its storage slot and
/// follow that slot; worn items (hat to ring) leave the storage and are saved with the character.
/// </summary>
public class InvEquipment : MonoBehaviour
{
	public ItemSlotEquip rightHand = new ItemSlotEquip();
	public ItemSlotEquip leftHand = new ItemSlotEquip();

	ItemSlot rightSource;
	ItemSlot leftSource;
	Dictionary<InvBaseItem.Slot, ItemSlot> worn;

	/// <summary>
	/// How many worn items there are, hands not counted.
	/// </summary>
	public int equipedNum
	{
		get
		{
			int count = 0;
			foreach (ItemSlot slot in Worn.Values)
			{
				if (slot.item != null)
					count++;
			}
			return count;
		}
	}

	Dictionary<InvBaseItem.Slot, ItemSlot> Worn
	{
		get
		{
			if (worn == null)
				LoadWorn();
			return worn;
		}
	}

	void LoadWorn()
	{
		worn = new Dictionary<InvBaseItem.Slot, ItemSlot>();
		for (InvBaseItem.Slot s = InvBaseItem.Slot.Hat; s <= InvBaseItem.Slot.Ring; s++)
		{
			ItemSlot slot = new ItemSlot();
			string key = "Equip_" + s;
			string itemName = CharPrefs.Current().GetString(key + "_name");
			int count = CharPrefs.Current().GetInt(key + "_count", 0);
			if (!string.IsNullOrEmpty(itemName) && count > 0)
				slot.item = InvDatabase.CreateItem(itemName, (byte)CharPrefs.Current().GetInt(key + "_data", 0), count);
			slot.OnItemChange += delegate(ItemSlot changed)
			{
				InvGameItem item = changed.item;
				CharPrefs.Current().SetString(key + "_name", item == null ? string.Empty : item.name);
				CharPrefs.Current().SetInt(key + "_count", item == null ? 0 : item.count);
				CharPrefs.Current().SetInt(key + "_data", item == null ? 0 : item.data);
				CharPrefs.Current().Save();
			};
			worn[s] = slot;
		}
	}

	/// <summary>
	/// The slot for a place on the body; Weapon and None are the right hand.
	/// </summary>
	public ItemSlot GetSlot(InvBaseItem.Slot slot)
	{
		if (slot == InvBaseItem.Slot.LeftHand)
			return leftHand;
		if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot.Weapon)
			return rightHand;
		return Worn[slot];
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		return GetSlot(slot).item;
	}

	/// <summary>
	/// A worn item moves out of the storage slot (the one worn before goes back into it); any other
	/// item is taken into its hand, which remembers the slot's key for the next load.
	/// </summary>
	public void Equip(ItemSlot slot)
	{
		InvGameItem item = slot.item;
		if (item == null)
			return;
		if (item.slot >= InvBaseItem.Slot.Hat)
		{
			ItemSlot body = Worn[item.slot];
			InvGameItem old = body.item;
			body.item = item;
			slot.item = old;
			return;
		}
		bool left = item.slot == InvBaseItem.Slot.LeftHand;
		Unequip(left ? InvBaseItem.Slot.LeftHand : InvBaseItem.Slot.Weapon);
		if (left)
			leftSource = slot;
		else
			rightSource = slot;
		slot.OnItemChange += Follow;
		(left ? leftHand : rightHand).item = item;
		CharPrefs.Current().SetInt(left ? "LeftHand" : "RightHand", slot.BaseKey);
		CharPrefs.Current().Save();
	}

	public void Unequip(InvBaseItem.Slot slot)
	{
		ItemSlot body = GetSlot(slot);
		if (body == leftHand || body == rightHand)
		{
			ItemSlot source = body == leftHand ? leftSource : rightSource;
			if (source != null)
				source.OnItemChange -= Follow;
			if (body == leftHand)
				leftSource = null;
			else
				rightSource = null;
			CharPrefs.Current().SetInt(body == leftHand ? "LeftHand" : "RightHand", -1);
			CharPrefs.Current().Save();
		}
		body.item = null;
	}

	/// <summary>
	/// A hand keeps holding what its storage slot holds; an emptied slot empties the hand.
	/// </summary>
	void Follow(ItemSlot source)
	{
		ItemSlotEquip hand = source == leftSource ? leftHand : rightHand;
		if (source.item == null)
			Unequip(hand == leftHand ? InvBaseItem.Slot.LeftHand : InvBaseItem.Slot.Weapon);
		else if (hand.item != source.item)
			hand.item = source.item;
	}
}

using UnityEngine;

/// <summary>
/// A place on the body in the player panel. Only items worn there can be dropped on it; a tap
/// takes the worn item off into the inventory when it fits.
/// </summary>
public class UIPlayerPanelSlot : UIItemSlot
{
	public InvBaseItem.Slot bodySlot;
	public InvEquipment equipment;
	public InventoryCollector collector;

	public override InvGameItem observedItem
	{
		get
		{
			return equipment == null ? null : equipment.GetItem(bodySlot);
		}
	}

	protected override InvGameItem Replace(InvGameItem item)
	{
		if (equipment == null || (item != null && item.slot != bodySlot))
			return item;
		ItemSlot body = equipment.GetSlot(bodySlot);
		InvGameItem old = body.item;
		body.item = item;
		return old;
	}

	public override void OnLeftClick()
	{
		InvGameItem item = observedItem;
		if (item != null && collector != null && collector.Collect(item))
		{
			equipment.Unequip(bodySlot);
			NGUITools.PlaySound(placeSound);
		}
	}
}

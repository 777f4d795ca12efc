using UnityEngine;

/// <summary>
/// A storage cell on screen whose tap takes its item into the hand.
/// </summary>
public class UIQuickStorageSlot : UIItemSlot
{
	public InvEquipment equipment;

	public override void OnLeftClick()
	{
		ItemSlot cell = Cell;
		if (equipment != null && cell != null && !cell.Locked && cell.item != null)
		{
			equipment.Equip(cell);
			NGUITools.PlaySound(placeSound);
		}
	}
}

using UnityEngine;

/// <summary>
/// Tells whether the item of the slot on this object is in a hand.
/// </summary>
public class UIEquip : MonoBehaviour
{
	public InvEquipment equipment;

	public bool IsEquipped()
	{
		UIItemSlot slot = GetComponent<UIItemSlot>();
		InvGameItem item = slot == null ? null : slot.observedItem;
		return item != null && equipment != null && (equipment.rightHand.item == item || equipment.leftHand.item == item);
	}
}

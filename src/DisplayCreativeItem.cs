using UnityEngine;

/// <summary>
/// An item of the creative book: adding puts one whole item into the inventory, or says there is
/// no room.
/// </summary>
public class DisplayCreativeItem : MonoBehaviour
{
	public InvDatabase.GameItem item;
	public InventoryCollector collector;

	public void AddAA()
	{
		InvGameItem gameItem = InvDatabase.CreateItem(item);
		if (gameItem == null)
			return;
		gameItem.count = Mathf.Max(1, gameItem.count) * gameItem.durability;
		if (!collector.Collect(gameItem))
			EnoughRoom();
	}

	public void EnoughRoom()
	{
		Notify.Notification(T.UI("Not enough room"), Color.white, 2f);
	}
}

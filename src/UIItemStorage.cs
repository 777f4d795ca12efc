using UnityEngine;

/// <summary>
/// Shows a storage: the slots under this object show its cells in order.
/// </summary>
public class UIItemStorage : MonoBehaviour
{
	public ItemStorage storage;

	public void Refresh()
	{
		int index = 0;
		foreach (UIItemSlot slot in GetComponentsInChildren<UIItemSlot>(true))
		{
			slot.storage = storage;
			slot.slot = index++;
			slot.UpdateItem();
		}
	}
}

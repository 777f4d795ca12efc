using UnityEngine;

/// <summary>
/// The button that buys the next locked row of a storage for diamonds; with too few diamonds the
/// diamond shop opens instead. variantName names the offer.
/// </summary>
public class StorageRowPurchase : MonoBehaviour
{
	public InventoryStorage storage;
	public string variantName;
	public int rowSize = 9;
	public int cost = 50;

	void OnClick()
	{
		if (storage == null || storage.unlocked >= storage.size)
			return;
		if (DiamondManager.value < cost)
		{
			Inventory.Instance.ShowMoreDiamond(cost);
			return;
		}
		DiamondManager.Spend(cost);
		storage.Unlock(Mathf.Min(rowSize, storage.size - storage.unlocked));
		Debug.Log("Bought row " + variantName);
	}
}

/*
 * Base class for store purchase components. On enable, it looks up the SKU, shows the localized
 * price and subscribes to completed purchases, which subclasses handle. Purchase starts the
 * purchase.
 */
using UnityEngine;
using Unibill;

public abstract class PurchaseIAP : MonoBehaviour
{
	public string sku;
	public UILabel priceLabel;
	public UILabel title;
	public bool checkPiracy;

	protected abstract void OnPurchaseCompleted(PurchaseEvent receipt);

	protected virtual void OnEnable()
	{
		var item = Unibiller.GetPurchasableItemById (sku);
		if (item == null) {
			Debug.LogWarning ("PURCHASE IAP: invalid item sku: " + sku);
			// An unknown SKU deactivates the object and returns before subscribing.
			gameObject.SetActive (false);
			return;
		}
		
		priceLabel.text = item.localizedPriceString;
		
		Unibiller.onPurchaseCompleteEvent += OnPurchaseCompleted;
	}

	protected virtual void Purchase()
	{
		Unibiller.initiatePurchase(sku, string.Empty);
	}

	protected virtual void OnDisable()
	{
		// Removing a handler that was never added leaves the event unchanged.
		Unibiller.onPurchaseCompleteEvent -= OnPurchaseCompleted;
	}
}

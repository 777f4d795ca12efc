/*
 * Routes purchases through one static instance: Purchase stores the callbacks and opens the buy
 * window. OnBack closes the window, drops success and runs failure.
 */
using UnityEngine;

public class IAP : MonoBehaviour
{
	private static IAP instance;
	public UIButtonTween tapjoyBuyWindow;
	public UIButtonTween tapjoyCloseWindow;
	public UILabel tapjoyNameLabel;
	public UISprite tapjoyIcon;
	public UILabel tapjoyPriceLabel;
	public UIButton buyButton;
	public UIButton backButton;
	private System.Action success, failure;

	void Start()
	{
		instance = this;
	}

	void InstancePurchase(string sku, System.Action success, System.Action failure)
	{
		this.success = success;
		this.failure = failure;
		tapjoyBuyWindow.OnClick();
	}

	public void OnBuy()
	{ }
	public void OnBack()
	{
		tapjoyCloseWindow.OnClick();
		success = null;
		if (failure != null)
		{
			// failure is cleared before it runs, so it fires at most once even if the callback
			// reaches OnBack again.
			var action = failure;
			failure = null;
			action();
		}
	}
	public static void Purchase(string sku, System.Action success, System.Action failure)
	{
		instance.InstancePurchase(sku, success, failure);
	}
}

using UnityEngine;
using System;

/// <summary>
/// The button that finishes a timed craft at once: it costs costPerMinute diamonds for each minute
/// (begun) left until displayTime's finalTime. With too few diamonds the diamond shop opens.
/// </summary>
public class PurchaseSpeedUp : MonoBehaviour
{
	public int costPerMinute;
	public UIDisplayTime displayTime;
	public UILabel costLabel;
	public string variant;

	public event Action OnPurchase;

	public int Cost
	{
		get
		{
			double minutes = (displayTime.finalTime - DateTime.Now).TotalMinutes;
			return minutes <= 0 ? 0 : (int)Math.Ceiling(minutes) * costPerMinute;
		}
	}

	// The time left (its label) and the cost show only while a craft can be sped up.
	void Awake()
	{
		displayTime.enabled = false;
	}

	void OnEnable()
	{
		displayTime.enabled = true;
		if (costLabel != null)
			costLabel.enabled = true;
	}

	void OnDisable()
	{
		displayTime.enabled = false;
		if (costLabel != null)
			costLabel.enabled = false;
	}

	void Update()
	{
		if (costLabel != null)
			costLabel.text = Cost.ToString();
	}

	void OnClick()
	{
		if (!enabled)
			return;
		int cost = Cost;
		if (DiamondManager.value < cost)
		{
			Inventory.Instance.ShowMoreDiamond(cost);
			return;
		}
		if (cost > 0)
			DiamondManager.Spend(cost);
		Debug.Log("Speed-up bought for " + cost + " diamonds " + variant);
		if (OnPurchase != null)
			OnPurchase();
	}
}

// Stand-in for the Unibill billing library: no store is reachable, so a purchase never completes; the local currency balances are kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using Unibill;
using UnityEngine;

public static class Unibiller
{
	static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	/// <summary>
	/// Takes the catalogue (null for none) and answers onBillerReady at once.
	/// </summary>
	public static void Initialise(List<PurchasableItem> catalogue)
	{
		items.Clear();
		if (catalogue != null)
		{
			foreach (PurchasableItem item in catalogue)
				items[item.Id] = item;
		}
		if (onBillerReady != null)
			onBillerReady(UnibillState.Ready);
	}

	public static PurchasableItem GetPurchasableItemById(string id)
	{
		PurchasableItem item;
		return id != null && items.TryGetValue(id, out item) ? item : null;
	}

	/// <summary>
	/// No store answers: the purchase stays unpaid and nothing is raised.
	/// </summary>
	public static void initiatePurchase(string id, string developerPayload)
	{
		Debug.Log("Unibill: purchase of " + id + " not completed (no store)");
	}

	static string Key(string currency)
	{
		return "Unibill.balance." + currency;
	}

	public static decimal GetCurrencyBalance(string currency)
	{
		return decimal.Parse(PlayerPrefs.GetString(Key(currency), "0"), CultureInfo.InvariantCulture);
	}

	public static void CreditBalance(string currency, decimal amount)
	{
		PlayerPrefs.SetString(Key(currency), (GetCurrencyBalance(currency) + amount).ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns false and changes nothing when the balance is short.
	/// </summary>
	public static bool DebitBalance(string currency, decimal amount)
	{
		decimal balance = GetCurrencyBalance(currency);
		if (balance < amount)
			return false;
		PlayerPrefs.SetString(Key(currency), (balance - amount).ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
		return true;
	}
}

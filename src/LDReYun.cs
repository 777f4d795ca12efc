using UnityEngine;

/// <summary>
/// Reports to the analytics service; here each report is only logged.
/// </summary>
public class LDReYun
{
	public static bool ISDebug = false;

	/// <summary>
	/// Reports the install once; the "Register" pref remembers it.
	/// </summary>
	public static void GameRegister(string account, string accountType, string gender, string age)
	{
		Debug.Log("ReYun register " + account);
		PlayerPrefs.SetInt("Register", 1);
	}

	public static void GameSetEconomy(string itemName, int itemAmount, float itemTotalPrice)
	{
		Debug.Log("ReYun economy " + itemName + " x" + itemAmount + " for " + itemTotalPrice);
	}

	public static void GameSetPayment(GameCommon.payType payType)
	{
		Debug.Log("ReYun payment " + payType);
	}

	public static void GameQuest(string questId, string questStatus, string questType)
	{
		Debug.Log("ReYun quest " + questId + " " + questStatus + " " + questType);
	}
}

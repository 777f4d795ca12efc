// Stand-in for the carrier billing SDK: every pay request shows the waiting lock, then answers unpaid (LDIAP.PayBack with 0, "支付失败") unless a test's own call chose the answer.
using System.Collections;
using UnityEngine;

public class SDKService : MonoBehaviour
{
	static SDKService instance;
	static int testAnswer;
	static bool hasTestAnswer;

	/// <summary>
	/// The SDK's object lives across scenes; it is made on first use.
	/// </summary>
	public static SDKService Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("SDKService");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SDKService>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Test-only: the next pay request answers this result (1 paid, 0 failed, -1 cancelled).
	/// </summary>
	public static void TestAnswerNextPay(int result)
	{
		testAnswer = result;
		hasTestAnswer = true;
	}

	public void NetPay(int orderId)
	{
		StartCoroutine(Pay(orderId));
	}

	// Pay buttons send these by name to the SDK object; the order is the one the game stored.
	public void netPay()
	{
		NetPay(LDGameState.CurrentOrder);
	}

	public void messagePay()
	{
		StartCoroutine(Pay(LDGameState.CurrentOrder));
	}

	public void ExitGame()
	{
		Debug.Log("SDKService: exit game");
	}

	public void MoreGames()
	{
		Debug.Log("SDKService: more games");
	}

	IEnumerator Pay(int orderId)
	{
		int result = hasTestAnswer ? testAnswer : 0;
		hasTestAnswer = false;
		if (WaitingWindow.Instance != null)
			WaitingWindow.Instance.show(10f);
		if (Application.loadedLevelName == "Menu" && MenuBuyDiamond.Instance != null)
			MenuBuyDiamond.Instance.buying();
		yield return new WaitForSeconds(1f);
		if (WaitingWindow.isShow())
			WaitingWindow.Instance.stop();
		if (LDIAP.Instance != null)
			LDIAP.Instance.PayBack(result, orderId);
	}
}

/*
 * Posts the current order id and version fields to the VIP pay endpoint. The reply's result,
 * compared as the string "1", picks either the success window plus a payment report or the failure
 * window.
 */
using UnityEngine;
using gotye;
using System.Collections.Generic;

public class AddVIP : MonoBehaviour
{
	public void AddVIPAsk()
	{
		LDUtil.instance.AddVIPAsk();
	}

	public void VIPSetPay()
	{
		WWWForm _data = new WWWForm();
		_data.AddField("orderId", LDGameState.Orderid);
		_data.AddField("versionCode", GameCommon.versionCode);
		_data.AddField("protocalVersion", GameCommon.protocalVersion);
		LDUtil.instance.NetResquest(URLs.VIPSetPayURL, VIPSetPayBack, 10f, false, _data);
	}

	public void VIPSetPayBack(Dictionary<string, object> ncb)
	{
		if (ncb["result"].ToString() == "1")
		{
			Inventory.Instance.ShowPurchaseVipSuccessWindow();
			LDReYun.GameSetPayment(GameCommon.payType.VIP);
		}
		else
		{
			Inventory.Instance.ShowPurchaseVipDeabeatedWindow();
		}
	}
}

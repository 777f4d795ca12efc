/*
 * Receives the purchase-flow callbacks. CreatOrder maps an order id to its catalogue entry and
 * tells Inventory to switch the gift type. PayBack handles the result code: it closes the buy UI,
 * shows a notification and, on success, grants diamonds or items and reports the payment. Instance
 * is set in Awake, so it is null until an LDIAP wakes and then refers to the last one awakened.
 */
using UnityEngine;
using gotye;

public class LDIAP : MonoBehaviour
{
    private static LDIAP _instance;
    public static LDIAP Instance
    {
        get
        {
            return _instance;
        }
    }

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// An id with no catalogue entry falls back to the first entry, realOrderID 0. Enum.Parse on
	/// the numeric string gives the payType of that value; for example, "7" gives ZhanShenBaoZang.
	/// </summary>
	public void CreatOrder(int orderID)
	{
		GameCommon.MyCommonData curData = GameCommon.getDataByOrder(orderID);
		Inventory.Instance.ChangeGiftType((GameCommon.payType)System.Enum.Parse(typeof(GameCommon.payType), curData.realOrderID.ToString()), false, false);
	}
	/// <summary>
	/// result is -1 for cancel, 0 for failure and 1 for success, and any other value does nothing.
	/// orderId is cast directly to payType, which works because the payType values match
	/// realOrderID.
	/// </summary>
	public void PayBack(int result, int orderId)
	{
		Debug.Log("UnityPayLog - result" + result + "   cur order" + LDGameState.CurrentOrder);
        switch (result)
        {
            case -1:
				// Outside the Menu scene the cancel and failure branches leave the purchase UI as
				// it is; only success hides the charge window there.
				if (Application.loadedLevelName == "Menu")
				{
					MenuBuyDiamond.Instance.buyFinish();
				}
				else
				{
				}
                Notify.Notification("支付取消", Color.red, 2);
                break;
            case 0:
				if (Application.loadedLevelName == "Menu")
				{
					MenuBuyDiamond.Instance.buyFinish();
				}
				else
				{
				}
                Notify.Notification("支付失败", Color.red, 2);
                break;
            case 1:
				if (Application.loadedLevelName == "Menu")
				{
					MenuBuyDiamond.Instance.buyFinish();
				}
				else
				{
					Inventory.Instance.HideChargeOptionWindow();
				}
                Notify.Notification("支付成功", Color.green, 2);
				// The saved int packs one first-purchase flag per decimal digit: the ones digit
				// for 100, the tens for 700 and the hundreds for 2550, with odd meaning already
				// used. Starting at 0, buying 100 awards 100 twice and saves 1. Buying 700 then
				// sees 1/10%2 == 0, awards 700 twice and saves 11. Another 100 sees 11%2 == 1 and
				// awards once.
				int first = playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_FirstPurchase, 0);
                switch ((GameCommon.payType)orderId)
                {
                    case GameCommon.payType.Diamond_100:
						DiamondManager.Award(100);
						if (first % 2 == 0)
						{
							DiamondManager.Award(100);
                            playerPrefManager.saveIntData(PlayerPrefEnums.PlayerPref_FirstPurchase, first + 1);
						}
						LDReYun.GameSetPayment(GameCommon.payType.Diamond_100);
                        break;
                    case GameCommon.payType.Diamond_300:
						DiamondManager.Award(300);
						LDReYun.GameSetPayment(GameCommon.payType.Diamond_300);
                        break;
                    case GameCommon.payType.Diamond_450:
						DiamondManager.Award(450);
						LDReYun.GameSetPayment(GameCommon.payType.Diamond_450);
                        break;
                    case GameCommon.payType.Diamond_700:
						DiamondManager.Award(700);
						if (first / 10 % 2 == 0)
						{
							DiamondManager.Award(700);
                            playerPrefManager.saveIntData(PlayerPrefEnums.PlayerPref_FirstPurchase, first + 10);
						}
						LDReYun.GameSetPayment(GameCommon.payType.Diamond_700);
                        break;
                    case GameCommon.payType.Diamond_1650:
						DiamondManager.Award(1650);
						LDReYun.GameSetPayment(GameCommon.payType.Diamond_1650);
                        break;
                    case GameCommon.payType.Diamond_2550:
						DiamondManager.Award(2550);
						if (first / 100 % 2 == 0)
						{
							DiamondManager.Award(2550);
                            playerPrefManager.saveIntData(PlayerPrefEnums.PlayerPref_FirstPurchase, first + 100);
						}
						LDReYun.GameSetPayment(GameCommon.payType.Diamond_2550);
                        break;

					case GameCommon.payType.VIP:
						// Requires an AddVIP component on the same GameObject. The VIP success
						// window and payment report come only after the server replies to
						// VIPSetPay, not here.
						gameObject.GetComponent<AddVIP>().VIPSetPay();
						break;
					case GameCommon.payType.ZhanShenBaoZang:
						// Each gift purchase is passed to LoadGiftItem with its payType before the
						// payment is reported.
						LoadGiftItem.Instance.Click((GameCommon.payType)orderId);
						LDReYun.GameSetPayment(GameCommon.payType.ZhanShenBaoZang);
						break;
					case GameCommon.payType.YuanGuYiWu:
						LoadGiftItem.Instance.Click((GameCommon.payType)orderId);
						LDReYun.GameSetPayment(GameCommon.payType.YuanGuYiWu);
						break;
					case GameCommon.payType.XinShouLiBao:
						LoadGiftItem.Instance.Click((GameCommon.payType)orderId);
						LDReYun.GameSetPayment(GameCommon.payType.XinShouLiBao);
						break;
					case GameCommon.payType.ShunYiLiBao:
						LoadGiftItem.Instance.Click((GameCommon.payType)orderId);
						LDReYun.GameSetPayment(GameCommon.payType.ShunYiLiBao);
						break;
					case GameCommon.payType.GongJiangLiBao:
						LoadGiftItem.Instance.Click((GameCommon.payType)orderId);
						LDReYun.GameSetPayment(GameCommon.payType.GongJiangLiBao);
						break;
					case GameCommon.payType.LangRenShuaGuaiXiang:
						LoadGiftItem.Instance.Click((GameCommon.payType)orderId);
						LDReYun.GameSetPayment(GameCommon.payType.LangRenShuaGuaiXiang);
						break;
					case GameCommon.payType.HeiLangRenShuaGuaiXiang:
						LoadGiftItem.Instance.Click((GameCommon.payType)orderId);
						LDReYun.GameSetPayment(GameCommon.payType.HeiLangRenShuaGuaiXiang);
						break;
					case GameCommon.payType.PoHuaiZhiWang:
						LoadGiftItem.Instance.Click((GameCommon.payType)orderId);
						LDReYun.GameSetPayment(GameCommon.payType.PoHuaiZhiWang);
						break;
                    default:
                        break;
                }
                break;

            default:
                break;
        }
    }
}

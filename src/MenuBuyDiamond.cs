/*
 * Drives the diamond purchase dialog. Init looks up the price and pay type for a diamond amount
 * and shows either one pay button or two. That single button's message name picks netPay or
 * messagePay. buying blocks UI input, and Close, also reached through buyFinish, restores it and
 * plays the pay panel tween.
 */
using UnityEngine;

public class MenuBuyDiamond : MonoBehaviour
{
    public UILabel tip;
    public GameObject netPayBtn;
    public GameObject messagePayBtn;
    public GameObject YiJie2QDBtn;
    public UIButtonMessage OnePayBtn;
    public UILabel OnePayLab;
    public UICamera uicamera;
    private GameCommon.MyCommonData data;
    public TweenPosition payPanel;

    private static MenuBuyDiamond _instance;
    public static MenuBuyDiamond Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Init(int diamond)
    {
        int payType;
        // payType picks the layout: 1 means online pay only, 2 means message pay only, and any
        // other value shows both.
        data = GameCommon.getViewByDiamond(diamond, out payType);
        tip.text = string.Format("花费{0}元购买{1}", data.price, data.name);
        // The QD channel always gets the single button wired to netPay, whatever payType is.
        if (LDGameState.QuDaoID == PackageType.QD)
        {
            netPayBtn.gameObject.SetActive(false);
            YiJie2QDBtn.gameObject.SetActive(false);
            messagePayBtn.gameObject.SetActive(false);
            OnePayBtn.gameObject.SetActive(true);
            // UIButtonMessage calls the method named here, so this string must match netPay or
            // messagePay exactly.
            OnePayBtn.functionName = "netPay";
        }
        else
        {
            if (payType == 1)
            {
                netPayBtn.gameObject.SetActive(false);
                YiJie2QDBtn.gameObject.SetActive(false);
                messagePayBtn.gameObject.SetActive(false);
                OnePayBtn.gameObject.SetActive(true);
                OnePayBtn.functionName = "netPay";
                netPayBtn.gameObject.transform.localPosition = new Vector3(-1.5f, 0.25f, 0);
            }
            else if (payType == 2)
            {
                messagePayBtn.gameObject.SetActive(false);
                YiJie2QDBtn.gameObject.SetActive(false);
                netPayBtn.gameObject.SetActive(false);
                OnePayBtn.gameObject.SetActive(true);
                OnePayBtn.functionName = "messagePay";
                messagePayBtn.gameObject.transform.localPosition = new Vector3(-1.5f, 0.25f, 0);
            }
            else
            {
                OnePayBtn.gameObject.SetActive(false);
                YiJie2QDBtn.gameObject.SetActive(false);
                messagePayBtn.gameObject.SetActive(true);
                netPayBtn.gameObject.SetActive(true);
                // Two-button layout: message pay at x -2 and online pay at x -1, side by side.
                messagePayBtn.gameObject.transform.localPosition = new Vector3(-2, 0.25f, 0);
                netPayBtn.gameObject.transform.localPosition = new Vector3(-1, 0.25f, 0);
            }
        }
        bool isSpecialQD = false;
        // Special channel indexes 1 and 2 relabel the single button.
        if (GameCommon.s_SpQD_Index == 1 || GameCommon.s_SpQD_Index == 2) isSpecialQD = true;
        if (isSpecialQD)
        {
            OnePayLab.text = "购买";
        }
        // The dialog content is the first child; Close hides the same child.
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void buyFinish()
    {
        Close();
    }

    public void buying()
    {
        // Turning off the UI camera blocks all NGUI input until Close turns it back on.
        uicamera.enabled = false;
    }

    public void netPay()
    {
        // The order ID is recorded before the SDK call so later payment handling can match it.
        LDGameState.CurrentOrder = data.realOrderID;
        SDKService.Instance.NetPay(data.realOrderID);
    }

    public void messagePay()
    {
        LDGameState.CurrentOrder = data.realOrderID;
        SDKService.Instance.messagePay();
    }

    public void Close()
    {
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        payPanel.gameObject.SetActive(true);
        payPanel.Play(true);
        uicamera.enabled = true;
    }
}

/*
 * Redeems a gift code typed into a label. ButtonClick checks the network, reloads the stored role
 * id and calls GetInfo, which validates the code, takes a Unix time in seconds, signs it with
 * MD5_32 and builds the URL. If validation passed and the inventory has at least three empty
 * slots, the URL goes through LDUtil with DicAward as the callback. DicAward shows a message for
 * the returned Code and splits each award string into list. getItemName then turns those entries
 * into items, sending diamonds to the balance and other items to the inventory.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class LDExchange : ExchangeBase
{
    private string GiftCode;
    private string time;
    private string Sign;
    private string data;
    private byte dat;
    public InventoryCollector inventoryCollector;
    private bool isBreak;
    private int count;
    private InvGameItem gameItem;
    public List<InvGameItem> ListgameItem = null;
    private int id;
    private string url;
    public UILabel DuiHuanLabel;
    private List<string[]> list;
    private static string roleID="0";
    /// <summary>
    /// Result codes read from the reply's Code field. Values 0, 2 and 8 fall to the default case,
    /// which leaves the message empty and red.
    /// </summary>
    private enum CallBackValue
    {
        Success = 1,
        Inexistence = 3,
        Used = 4,
        Past = 5,
        Abandoned = 6,
        Recived = 7
    }

    #region 计算签名

    private string gamekey = "YOUR_GAME_KEY";
    private string gameid = "YOUR_GAME_ID";
    private int channelId = GameCommon.ANDROID_CHANNEL_ID;
    private int ServerID = 10080;
    // Use this for initialization
    
    void Start()
    {
		// The role id persists under "LdRole", where "0" or empty means none has been made yet.
		// getRoleID creates one only when the network is up, so the id can stay "0".
		roleID=PlayerPrefs.GetString("LdRole","0");
		if(roleID.Equals("0")||roleID.Equals(string.Empty))
		{
			getRoleID();
			roleID=PlayerPrefs.GetString("LdRole","0");
		}
    }

    public string GetTime()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        string timestamp = "";
        // Convert.ToInt64 rounds the seconds. This one string is both signed and sent as Time, so
        // both must come from the same call.
        timestamp = Convert.ToInt64(ts.TotalSeconds).ToString();
        return timestamp;
    }

    public string getSign()
    {
        Debug.LogError(LDUtil.GetCurrentTime().ToString());
        // Reads the GiftCode and time fields, so GetInfo must set them before this call.
        string md = MD5_32(roleID, ServerID, channelId, GiftCode, time);
        return md;
    }

    public void getRoleID()
    {
        if (LDUtil.HasNet())
        {
            // PlayerPrefs is checked again here, so an id that is already stored is never
            // replaced.
            if (PlayerPrefs.GetString("LdRole").Equals("0") || PlayerPrefs.GetString("LdRole").Equals(string.Empty))
            {
                //roleid 进行修改

                TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                string timestamp = "";
                // The new role id is the current UTC time in milliseconds.
                timestamp = Convert.ToInt64(ts.TotalMilliseconds).ToString();
                roleID = timestamp.ToString();
                PlayerPrefs.SetString("LdRole", roleID);

                //时间毫秒值
            }
        }
    }

    #endregion 计算签名

    public void GetInfo()
    {
        GiftCode = DuiHuanLabel.text.Trim();
        Debug.LogError(DuiHuanLabel.text);
        isBreak = false;
        // Only ASCII letters and digits match. An empty string fails the regex too, but the first
        // branch excludes it, so the length-zero branch reports it instead.
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[A-Za-z0-9]+$");
        bool isNum = regex.IsMatch(GiftCode);
        if (!isNum && GiftCode.Length != 0)
        {
            Notify.Notification("输入有非法字符!", Color.red, 2);
            isBreak = true;
        }
        else if (GiftCode.Length < 8 && GiftCode.Length != 0)
        {
            Notify.Notification("兑换码长度不符!", Color.red, 2);
            isBreak = true;
        }
        else if (GiftCode.Length == 0)
        {
            Notify.Notification("请输入兑换码!", Color.red, 2);
            isBreak = true;
        }
        //兑换码后：00|绑定字符串，若非法提示输入非法字符gift_input_invalid,也可能输入长度不够，兑换码个数length==0请输入兑换码

        time = GetTime();

        // The sign and URL are built even when isBreak is set. ButtonClick is what skips sending.
        if (roleID.Equals("0") || roleID == string.Empty)
        {
            getRoleID();
        }
        Sign = getSign();
        url = SetURL(roleID, ServerID, channelId, GiftCode, Sign, time);
    }
    public void ButtonClick()
    {
        if (!LDUtil.HasNet())
        {
            Notify.Notification("请链接网络！", Color.red, 2);
            isBreak = true;
            return;
        }
        // Read without a default, so a missing key yields an empty string and GetInfo then tries
        // to create an id.
        roleID = PlayerPrefs.GetString("LdRole");
        GetInfo();

        Debug.Log("url="+url);

        // The slot check runs only when validation passed, so a failed code shows just its own
        // message.
        if (inventoryCollector.EmptyCount() < 3 && !isBreak)
        {
            Notify.Notification("背包空间不足", Color.red, 2);
            return;
        }

        if (!isBreak)
        {
            try
            {
                // DicAward receives the parsed reply as a dictionary.
                LDUtil.instance.NetResquest(url, DicAward, 10, true, null);
                Debug.Log("url=" + url);
                isBreak = false;
            }
            catch (Exception e)
            {
            }
        }
    }

    public void DicAward(Dictionary<string, object> dic)
    {
        //原始值0-8
        int i = System.Convert.ToInt16(dic["Code"]);
        string str = string.Empty;
        Color col = Color.red;
        // Only Success turns the message green. Every other code keeps red.
        switch (i)
        {
            case (int)CallBackValue.Success:
                //领取成功！
                str = "领取成功!";
                col = Color.green;
                break;

            case (int)CallBackValue.Inexistence:
                //此兑换码不存在
                str = "此兑换码不存在!";
                break;

            case (int)CallBackValue.Used:
                //此兑换码已经使用过
                str = "此兑换码已经使用过!";
                break;

            case (int)CallBackValue.Past:
                //此兑换码已经过期
                str = "此兑换码已经过期!";
                break;

            case (int)CallBackValue.Abandoned:
                str = "此兑换码已经作废!";
                break;

            case (int)CallBackValue.Recived:
                str = "您已经领取同批次的兑换码!";
                break;

            default:
                break;
        }
        Notify.Notification(str, col, 2);

        try
        {
            // Code is read outside this try, so a missing Code is not caught here. A missing
            // Awards or Award key, or an unknown name in getItemName, jumps to the catch and skips
            // the save.
            List<object> data = dic["Awards"] as List<object>;
            list = new List<string[]>();
            foreach (object o in data)
            {
                Dictionary<string, object> dicAward = o as Dictionary<string, object>;
                string award = dicAward["Award"].ToString();
                Debug.Log(award);
                //以分割符分割
                string[] award_split = award.Split('|');
                //驴123|1|1
                //0是名字 1是类型 2是个数
                if (award_split.Length < 3)
                {
                    continue;
                }

                list.Add(award_split);
            }
            getItemName();
            // Needs an object tagged Player. SaveCharacterData is broadcast before
            // CharPrefs.Current().Save() runs.
            GameObject.FindWithTag("Player").BroadcastMessage("SaveCharacterData");
            //----存入背包
            CharPrefs.Current().Save();
        }
        catch (KeyNotFoundException exception)
        {
            Debug.Log("Exception=" + exception.Message);
            Debug.Log("解析异常");
        }
        finally
        {
        }
    }

    public void getItemName()
    {
        ListgameItem.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            InvDatabase.GameItem gameItemTmp = new InvDatabase.GameItem();
            // An unknown key throws KeyNotFoundException. DicAward catches it, and the remaining
            // awards are not processed.
            gameItemTmp.name = new DictionaryManager().localEnName[list[i][1]];
            // Convert.ToInt16 limits the count to 32767 and throws on text that is not a number.
            gameItemTmp.count = Convert.ToInt16(list[i][2]);
            gameItemTmp.data = 0;
            gameItem = InvDatabase.CreateItem(gameItemTmp);
            //需要进行获取
            gameItem.count *= gameItem.durability;
            Debug.Log(gameItem);
            // Diamonds bypass the inventory. DiamondManager receives the raw award count, not the
            // durability-scaled one.
            if (gameItemTmp.name != "Diamond")
            {
                if (inventoryCollector.Collect(gameItem))
                {
                    // ListgameItem must be assigned from outside because it starts as null. It is
                    // cleared for each redemption, so the display shows this one's items.
                    ListgameItem.Add(gameItem);
                }
                else
                {
                    Notify.Notification("背包空间不足!", Color.red, 2);
                }
            }
            else
            {
                ListgameItem.Add(gameItem);
                DiamondManager.Award(gameItemTmp.count);
            }
        }
        //在UI上显示道具
        SetIcon();
        //清空道具list
        list.Clear();
    }

    public void SetIcon()
    {
        // Shows every item added in this redemption, diamonds included.
        Inventory.Instance.ShowExchangeItemView(ListgameItem);
    }
    // Update is called once per frame
    void Update()
    {
    }
}

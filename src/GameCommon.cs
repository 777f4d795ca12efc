/*
 * Holds the static payment catalogue and the lookups over it. commonData lists each purchasable
 * entry, and setPayInfoMap copies each entry's name, price and channel order id into a map keyed
 * by realOrderID. The search methods pick an entry by order id, by diamond need or by price, and
 * getViewByDiamond also uses quDaoID and MessagePayMaxPrice to cap the price and choose a payment
 * mode. Prices are strings and are parsed with Convert.ToInt16 wherever they are compared.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public enum PackageType
{
    ThreeNet = 3,
    ThreeNet_And_QD = 9,
    QD,
}

public class GameCommon
{
    public const string versionName = "10.6.2";
	public const string versionCode = "218";
	public const string protocalVersion = "2";
    /// <summary>
    /// getViewByDiamond reads this package type to decide whether to cap the price and which result
    /// mode to return.
    /// </summary>
    public static PackageType quDaoID = PackageType.ThreeNet;

    public static readonly List<string> vipItems = new List<string>()
    {
        "Dragon Heart",
        "Dragonscale",
        "Unobtainium",
        "Unobtainium Bar",
        "Replicon",
        "Electrite",
        "Alien Dog Soul",
        "My Precious",
        "Angelic Swords"
    };

    /// <summary>
    /// Values 0 to 14 match the realOrderID values in commonData, so an order id can be cast
    /// straight to this enum, as LDIAP does. VIP takes 6 and each later member counts up by one.
    /// </summary>
    public enum payType
    {
        None = -1,
        Diamond_100 = 0,
        Diamond_300 = 1,
        Diamond_450 = 2,
        Diamond_700 = 3,
        Diamond_1650 = 4,
        Diamond_2550 = 5,
        VIP, 
        ZhanShenBaoZang,
        YuanGuYiWu,
        XinShouLiBao,
        ShunYiLiBao,
        GongJiangLiBao,
        LangRenShuaGuaiXiang,
        HeiLangRenShuaGuaiXiang,
        PoHuaiZhiWang,
    };

    public enum qdType
    {
        NONE = -1,

        MEIZU = 0,
        BAIDU = 1,
        UC = 2,
        Q4399 = 3,
        OPPO = 4,
        YYH = 5,
        Q360 = 6,
    };

	public const qdType QDType = qdType.NONE;

    public static short s_SpQD_Index = 0;

    public struct MyCommonData
    {
        public string qdOrderID;
        public int realOrderID;
        public string price;
        public string name;
        public int diamondCount;

        public bool canRepeat;
        public string cmFeeId;
        public string unicomFeeId;
        public string egameFeeId;

        public MyCommonData(string _qdOrderID, int _realID, string _price, string _name, int _diamondCount, string _cmFeeId, string _unicomFeeId, string _egameFeeId, bool _canRepeat = true)
        {
            qdOrderID = _qdOrderID;
            realOrderID = _realID;
            price = _price;
            name = _name;
            diamondCount = _diamondCount;
            canRepeat = _canRepeat;
            cmFeeId = _cmFeeId;
            unicomFeeId = _unicomFeeId;
            egameFeeId = _egameFeeId;
        }
    }

    /// <summary>
    /// Lookups scan this array in order. The first five entries have rising diamondCount, which the
    /// diamond searches rely on, and the rest have 0. No entry has realOrderID 1, so
    /// getDataByOrder(1) yields the first entry and getPayInfo(1) yields null.
    /// </summary>
    public static MyCommonData[] commonData = new MyCommonData[]
    {
        new MyCommonData("14291", 0, "6", "100钻石", 100, "014", "011", "TOOL11"),
        new MyCommonData("14293", 2, "20", "450钻石", 450, "013", "014", "TOOL14"),
        new MyCommonData("14294", 3, "30", "700钻石", 700, "020", "015", "TOOL15"),
        new MyCommonData("14295", 4, "68", "1650钻石", 1650, string.Empty, string.Empty, "TOOL"),
        new MyCommonData("14296", 5, "98", "2550钻石", 2550, string.Empty, string.Empty, "TOOL"),
        new MyCommonData("14297", 6, "20", "VIP月卡", 0, "001", "009", "TOOL1"),
        new MyCommonData("14298", 7, "12", "战神宝藏", 0, "009", "008", "TOOL9"),
        new MyCommonData("14299", 8, "8", "远古遗物", 0, "008", "007", "TOOL8"),
        new MyCommonData("14300", 9, "1", "新手礼包", 0, "007", "006", "TOOL7", false),
        new MyCommonData("14301", 10, "3", "瞬移礼包", 0, "021", "016", "TOOL16"),
        new MyCommonData("14302", 11, "3", "工匠礼包", 0, "022", "017", "TOOL17"),
        new MyCommonData("14303", 12, "8", "狼人刷怪箱", 0, "023", "018", "TOOL18"),
        new MyCommonData("14304", 13, "12", "黑狼人刷怪箱", 0, "024", "019", "TOOL19"),
        new MyCommonData("14305", 14, "0.1", "破坏之王", 0, "025", "020", "TOOL20"),
    };

	public static int TIMEOUT = 10;

    private static Dictionary<int, GamePayCommon> M_PAY_INFO = new Dictionary<int, GamePayCommon>();

    /// <summary>
    /// Must run once before getPayInfo or getPayID return anything. A second call throws, because
    /// Dictionary.Add rejects a key already present.
    /// </summary>
    public static void setPayInfoMap()
    {
        for (int i = 0; i != commonData.Length;i++ )
        {
            GamePayCommon m_GetData = new GamePayCommon();
            m_GetData.name = commonData[i].name;
            m_GetData.price = commonData[i].price;
            m_GetData.ID = commonData[i].qdOrderID;
            M_PAY_INFO.Add(commonData[i].realOrderID, m_GetData);
        }
    }

    public static GamePayCommon getPayInfo(int _gameID)
    {
        if (M_PAY_INFO.ContainsKey(_gameID))
            return M_PAY_INFO[_gameID];
        return null;
    }

    /// <summary>
    /// Does a linear reverse lookup from channel order id to realOrderID. An unknown id returns 0,
    /// which is also the key of the first entry.
    /// </summary>
    public static int getPayID(string _channelID)
    {
        foreach (KeyValuePair<int, GamePayCommon> m_KV in M_PAY_INFO)
        {
            if (m_KV.Value.ID == _channelID)
                return m_KV.Key;
        }
        return 0;
    }

    /// <summary>
    /// Returns the first entry whose diamondCount reaches the need, or the order-5 entry if none
    /// does. For example, 500 skips 100 and 450 and returns the 700 entry, while 3000 matches
    /// nothing and returns the 2550 entry.
    /// </summary>
    public static MyCommonData getDataByDiamond(int needDiamond)
    {
        var m_Result = commonData[0];
        var m_Flag = true;
        for (int i = 0; i < commonData.Length; i++)
        {
            if (commonData[i].diamondCount >= needDiamond)
            {
                m_Result = commonData[i];
                m_Flag = false;
                break;
            }
        }
        if (m_Flag == true)
            m_Result = getDataByOrder(5);
        return m_Result;
    }

    /// <summary>
    /// Keeps the last entry, in array order, before the first price above RMB. For 30 it passes 6,
    /// 20 and 30, stops at 68 and returns the 700 entry. If the first price already exceeds RMB,
    /// the first entry is still returned.
    /// </summary>
    public static MyCommonData getDataByRMB(int RMB)
    {
        MyCommonData result = commonData[0];
        for (int i = 0; i < commonData.Length; i++)
        {
            if (Convert.ToInt16(commonData[i].price) > RMB)
                break;
            result = commonData[i];
        }
        return result;
    }

    public const int MessagePayMaxPrice = 30;

    /// <summary>
    /// An unmatched id falls back to the first entry instead of failing.
    /// </summary>
    public static MyCommonData getDataByOrder(int orderId)
    {
        MyCommonData store_MyCommonData = commonData[0];
        for (int i = 0; i < commonData.Length; i++)
        {
            if (commonData[i].realOrderID == orderId)
            {
                store_MyCommonData = commonData[i];
                break;
            }
        }
        return store_MyCommonData;
    }

    /*
     * result 状态
     * 0：不限制方式
     * 1：走直接短信
     * 2：走组合支付
     **/
    public static MyCommonData getViewByDiamond(int needDiamond, out int result)
    {
        // Runs the same scan as getDataByDiamond but without the fallback, so a need above every
        // diamondCount leaves the first entry.
        MyCommonData store_MyCommonData = commonData[0];
        for (int i = 0; i < commonData.Length; i++)
        {
            if (commonData[i].diamondCount >= needDiamond)
            {
                store_MyCommonData = commonData[i];
                break;
            }
        }
        result = 0;
        // For example, a need of 1000 picks the 1650 entry priced 68. ThreeNet swaps it for
        // getDataByRMB(30), the 700 entry, with result 2. ThreeNet_And_QD keeps it with result 1,
        // and QD keeps it with result 0.
        if (quDaoID == PackageType.ThreeNet)
        {
            if (Convert.ToInt16(store_MyCommonData.price) > MessagePayMaxPrice)
                store_MyCommonData = getDataByRMB(MessagePayMaxPrice);
            result = 2;
        }
        else
        {
            if (quDaoID == PackageType.ThreeNet_And_QD && Convert.ToInt16(store_MyCommonData.price) > MessagePayMaxPrice)
                result = 1;
        }

        return store_MyCommonData;
    }

    public static int ANDROID_CHANNEL_ID = -1;

    public static string s_DCIM_Path = string.Empty;
}

/// <summary>
/// setPayInfoMap fills this record, and ID holds the entry's qdOrderID.
/// </summary>
public class GamePayCommon
{
	public  string  name;
	public  string  price;
	public  string  ID;
}

/*
 * Drives a shop panel that offers eight fixed item bundles: it shows one bundle's contents in the
 * slots of list, checks that the inventory can hold them, starts a payment order and later
 * delivers the items. SaveData packs the per-bundle arrays into dictionaries keyed 1 to 8, and
 * InitGift reads those dictionaries, so SaveData must run before any Load method; Awake does that.
 * Each Load method fills the slots, reads price and order id from GameCommon, records state and
 * lays out the slots. SlotStorage then probes space through addItem, which leaves the built items
 * in ItemDic, and Click collects those same ItemDic entries once payment returns.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LoadGiftItem : MonoBehaviour {

    /// <summary>
    /// Display slots, filled in order by InitGift; BagTransform indexes entries 0 to 4, so at least
    /// five are needed.
    /// </summary>
    public List<GiftItem> list;

    /// <summary>
    /// Sprite names per bundle key 1 to 8; InitGift passes on only the text before the first
    /// underscore of each.
    /// </summary>
    private Dictionary<int, string[]> Info = new Dictionary<int, string[]>();
    /// <summary>
    /// Display names per bundle, handed to each slot by InitGift.
    /// </summary>
    private Dictionary<int, string[]> Des = new Dictionary<int, string[]>();
    /// <summary>
    /// English item names per bundle; addItem and Click use these as ItemDic keys and as inventory
    /// item names.
    /// </summary>
    private Dictionary<int, string[]> enName = new Dictionary<int, string[]>();
    /// <summary>
    /// Per-bundle item counts, parallel to the name arrays: entry k is the count of item k.
    /// </summary>
    private Dictionary<int, int[]> data = new Dictionary<int, int[]>();
    /// <summary>
    /// Per-bundle data bytes, handed to the slots by InitGift.
    /// </summary>
    private Dictionary<int, byte[]> itemData = new Dictionary<int, byte[]>();
    /// <summary>
    /// Bundle 1 arrays. Each bundle's SpName, EngItem, Item, Count and Data arrays must have equal
    /// lengths, because InitGift, addItem and Click index them by the same position.
    /// </summary>
    private string[] newPlayerSpName;
    private string[] AncientRelicsSpName;
    private string[] DustyTreasuresSpName;
    private string[] GiftBag4SpName;
    private string[] GiftBag5SpName;
    private string[] GiftBag6SpName;
    private string[] GiftBag7SpName;
    private string[] GiftBag8SpName;
    private int[] newPlayerCount;
    private int[] AncientRelicsCount;
    private int[] DustyTreasuresCount;
    private int[] GiftBag4Count;
    private int[] GiftBag5Count;
    private int[] GiftBag6Count;
    private int[] GiftBag7Count;
    private int[] GiftBag8Count;

    private string[] newPlayerItem;
    private string[] AncientRelicsItem;
    private string[] DustyTreasuresItem;
    private string[] GiftBag4Item;
    private string[] GiftBag5Item;
    private string[] GiftBag6Item;
    private string[] GiftBag7Item;
    private string[] GiftBag8Item;

    private string[] newPlayerEngItem;
    private string[] AncientRelicsEngItem;
    private string[] DustyTreasuresEngItem;
    private string[] GiftBag4EngItem;
    private string[] GiftBag5EngItem;
    private string[] GiftBag6EngItem;//狼人刷怪箱
    private string[] GiftBag7EngItem;//黑狼人刷怪箱
    private string[] GiftBag8EngItem;//炸药箱

    /// <summary>
    /// Data bytes per bundle. Bundles 1 to 5 and 8 are all zero, while bundles 6 and 7 share sprite
    /// name, English name and count and differ in this byte.
    /// </summary>
    private byte[] GiftBag1Data;
    private byte[] GiftBag2Data;
    private byte[] GiftBag3Data;
    private byte[] GiftBag4Data;
    private byte[] GiftBag5Data;
    private byte[] GiftBag6Data;//狼人刷怪箱
    private byte[] GiftBag7Data;//黑狼人刷怪箱
    private byte[] GiftBag8Data;//炸药箱

    public GameObject GiftItemIcon1;
    public GameObject GiftItemIcon2;

    /// <summary>
    /// Cached in Awake from GiftItemIcon1; BagTransform switches its atlas between Blocks and GUI
    /// along with its sprite name.
    /// </summary>
    private UISlicedSprite Icon1Sprite;
    private UISlicedSprite Icon2Sprite;

    /// <summary>
    /// Atlas for the five-slot layout's icon (sprite Saddle); Blocks supplies the bundle icons in
    /// the smaller layouts.
    /// </summary>
    public UIAtlas GUI;
    public UIAtlas Blocks;

    /// <summary>
    /// Inventory items built by addItem for the bundle being bought, keyed by English name. Click
    /// reads them back after payment, so a lookup fails on a missing key if no storage check for
    /// that bundle ran first. The dictionary is cleared after delivery or rollback.
    /// </summary>
    public Dictionary<string, InvGameItem> ItemDic = new Dictionary<string, InvGameItem>();

    /// <summary>
    /// Selected bundle: state1 to state8 match dictionary keys 1 to 8; SlotStorage and BagTransform
    /// switch on it.
    /// </summary>
    public enum selectList
    {
        state1,state2,state3,state4,state5,
        state6,//6、7、8新增礼包
        state7,
        state8,
    }
    public selectList state = selectList.state1;

    public InventoryCollector inventoryCollector;

    public sortButton sort;
    string isTrue;
    public UILabel label;
    public Notify notify;
    /// <summary>
    /// Fills the bundle arrays and dictionaries before OnEnable's init can call InitGift, since
    /// Unity runs Awake before the first OnEnable. Also publishes the instance and caches the first
    /// icon's sprite.
    /// </summary>
    void Awake()
    {
        SaveData();
        _instance = this;
        Icon1Sprite = GiftItemIcon1.GetComponent<UISlicedSprite>();
        Icon2Sprite = GiftItemIcon2.GetComponent<UISlicedSprite>();
    }

    /// <summary>
    /// Each time the panel is enabled, init resets which bundle is shown.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(init());
    }

    /// <summary>
    /// Set in Awake, so null until an instance has awoken; a later Awake replaces it.
    /// </summary>
    static LoadGiftItem _instance;
    public static LoadGiftItem Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Keeps SaveData to one run, because a second Dictionary.Add for the same key would throw.
    /// </summary>
    private bool hadInitData;
    /// <summary>
    /// Copies the array references made by InitData into the five dictionaries under keys 1 to 8.
    /// Click calls it again, which does nothing after the first call.
    /// </summary>
    public void SaveData()
    {
        if (!hadInitData)
        {
            // Must come first: before InitData the array fields are null, and the dictionaries
            // would store nulls.
            InitData();
            Info.Add(1, newPlayerSpName);
            data.Add(1, newPlayerCount);
            Des.Add(1, newPlayerItem);
            enName.Add(1, newPlayerEngItem);
            itemData.Add(1, GiftBag1Data);

            Info.Add(2, AncientRelicsSpName);
            data.Add(2, AncientRelicsCount);
            Des.Add(2, AncientRelicsItem);
            enName.Add(2, AncientRelicsEngItem);
            itemData.Add(2, GiftBag2Data);

            Info.Add(3, DustyTreasuresSpName);
            data.Add(3, DustyTreasuresCount);
            Des.Add(3, DustyTreasuresItem);
            enName.Add(3, DustyTreasuresEngItem);
            itemData.Add(3, GiftBag3Data);

            Info.Add(4, GiftBag4SpName);
            data.Add(4, GiftBag4Count);
            Des.Add(4, GiftBag4Item);
            enName.Add(4, GiftBag4EngItem);
            itemData.Add(4, GiftBag4Data);

            Info.Add(5, GiftBag5SpName);
            data.Add(5, GiftBag5Count);
            Des.Add(5, GiftBag5Item);
            enName.Add(5, GiftBag5EngItem);
            itemData.Add(5, GiftBag5Data);

            Info.Add(6, GiftBag6SpName);
            data.Add(6, GiftBag6Count);
            Des.Add(6, GiftBag6Item);
            enName.Add(6, GiftBag6EngItem);
            itemData.Add(6, GiftBag6Data);

            Info.Add(7, GiftBag7SpName);
            data.Add(7, GiftBag7Count);
            Des.Add(7, GiftBag7Item);
            enName.Add(7, GiftBag7EngItem);
            itemData.Add(7, GiftBag7Data);

            Info.Add(8, GiftBag8SpName);
            data.Add(8, GiftBag8Count);
            Des.Add(8, GiftBag8Item);
            enName.Add(8, GiftBag8EngItem);
            itemData.Add(8, GiftBag8Data);

            hadInitData = true;
        }
    }
    /// <summary>
    /// Builds the fixed catalogue. Example: bundle 1, position 4 has sprite LootCoal, English name
    /// Coal Ore, count 5 and data byte 0.
    /// </summary>
    public void InitData()
    {
        newPlayerSpName = new string[] { "IronShovel", "IronAxe", "Bread","LootCoal","Diamand" };
        newPlayerEngItem = new string[] { "Iron Shovel", "Iron Axe", "Bread", "Coal Ore", "Diamond" };
        newPlayerItem = new string[] {"铁铲","铁斧","面包","煤矿石","钻石"};

        AncientRelicsSpName = new string[] { "Hammer", "Hoe", "IronAxe", "IronShovel", "IronPickAxe" };
        AncientRelicsEngItem = new string[] { "Iron Hammer", "Hoe", "Iron Axe", "Iron Shovel", "Iron Dig"};
        AncientRelicsItem = new string[] { "铁锤", "锄头", "铁斧", "铁铲", "铁镐" };

        DustyTreasuresSpName = new string[] { "ArmorIron", "PantsWarrior", "BootsWarrior", "ShieldSaw", "HelmetIron" };
        DustyTreasuresEngItem = new string[] { "Warrior Armor", "Warrior Pants", "Warrior Boots", "Saw Shield", "Skeletone Helmet" };
        DustyTreasuresItem = new string[] { "战士盔甲", "战士裤子", "战士长靴", "维京盾牌", "骷髅头盔" };

        GiftBag4SpName = new string[] { "Bed", "Teleport" };
        GiftBag4EngItem = new string[] { "Bed", "Teleport" };
        GiftBag4Item = new string[] { "床", "传送杖" };

        GiftBag5SpName = new string[] { "Anvil", "Hammer" };
        GiftBag5EngItem = new string[] { "Anvil", "Iron Hammer" };
        GiftBag5Item = new string[] { "砧骨", "铁锤" };

        GiftBag6SpName = new string[] { "AntiqueSpawner" };
        GiftBag6EngItem = new string[] { "Antique Spawner" };
        GiftBag6Item = new string[] { "狼人刷怪箱" };

        GiftBag7SpName = new string[] { "AntiqueSpawner" };
        GiftBag7EngItem = new string[] { "Antique Spawner" };
        GiftBag7Item = new string[] { "黑狼人刷怪箱" };

        GiftBag8SpName = new string[] { "TNT" };
        GiftBag8EngItem = new string[] { "TNT" };
        GiftBag8Item = new string[] { "炸药" };


        // Entries line up with the name arrays. For bundle 1 the last entry, 10, is the diamond
        // amount that Click awards instead of putting an item into the inventory.
        newPlayerCount = new int[] { 1, 1, 1, 5, 10 };

        AncientRelicsCount = new int[] { 3,3,3,3,3 };

        DustyTreasuresCount = new int[] { 1, 1, 1, 1, 1 };

        GiftBag4Count = new int[] { 1, 2 };

        GiftBag5Count = new int[] { 1, 2 };

        GiftBag6Count = new int[] { 1 };

        GiftBag7Count = new int[] { 1 };

        GiftBag8Count = new int[] { 1 };

        // Zero-filled arrays as long as each bundle's name arrays, so every item in these bundles
        // gets data byte 0.
        GiftBag1Data = new byte[5];
        GiftBag2Data = new byte[5];
        GiftBag3Data = new byte[5];

        GiftBag4Data = new byte[2];
        GiftBag5Data = new byte[2];
        GiftBag6Data = new byte[] { 27 };
        GiftBag7Data = new byte[] { 28 };
        GiftBag8Data = new byte[1];
    }

    /// <summary>
    /// Does all its work synchronously on the first step and then yields once. If the sortTab flag
    /// says the new-player bundle was already claimed, it opens bundle 2 and checks that tab;
    /// otherwise it opens bundle 1 with the once-only label.
    /// </summary>
    public IEnumerator init()
    {
        // respwan also toggles the tab objects and checks a tab box as a side effect.
        if (sortTab.respwan())
        {
            LoadAncientRelics();
            lableOnlyBuyOnce.text = string.Empty; ;
            sortTab.gift2Box.isChecked = true;
        }
        else
        {
            LoadNewPlayerGift();
            lableOnlyBuyOnce.text = "仅限购买一次"; ;
        }
        yield return null;
    }

    UIButtonMessage button;
    public UILabel buyLabel;
    public UILabel desLabel;
    public UILabel lableOnlyBuyOnce;
    /// <summary>
    /// Tab controller whose respwan decides which bundle init opens.
    /// </summary>
    public sortButton sortTab;
    void Update()
    {
    }
    /// <summary>
    /// Real order id of the bundle last loaded, written by each Load method; SlotStorage passes it
    /// to CreatOrder.
    /// </summary>
    int orderId;
    /// <summary>
    /// Buy action for the selected bundle. It probes inventory space through checkStorage and, only
    /// when the probe passes, asks LDIAP to create a payment order; Click delivers the items later.
    /// </summary>
    public void SlotStorage()
    {
        // Refuses a new order while an earlier one is still shown as pending; the GameCommon index
        // compared here only gates this check.
        if (GameCommon.s_SpQD_Index == 11 && WaitingWindow.isShow())
        {
            Notify.Notification("上一订单正在处理中...", Color.red, 2.0f);
            return;
        }
        // Each case clears ItemDic, and addItem then refills it for the same bundle; that refill
        // is what Click later reads.
        switch (state)
        {
            case selectList.state1:
                ItemDic.Clear();
                if (checkStorage(newPlayerEngItem, newPlayerCount, GiftBag1Data))
                {
                    Debug.LogError("充足");
                    LDIAP.Instance.CreatOrder(orderId);
                }
                else
                {
                    Notify.Notification("背包空间不足", Color.red, 2.0f);
                }
                break;
            case selectList.state2:
                ItemDic.Clear();
                if (checkStorage(AncientRelicsEngItem, AncientRelicsCount, GiftBag2Data))
                {
                    Debug.LogError("充足");
                    LDIAP.Instance.CreatOrder(orderId);
                }
                else
                {
                    Notify.Notification("背包空间不足", Color.red, 2.0f);
                }
                break;
            case selectList.state3:
                ItemDic.Clear();
                if (checkStorage(DustyTreasuresEngItem, DustyTreasuresCount, GiftBag3Data))
                {
                    Debug.LogError("充足");
                    LDIAP.Instance.CreatOrder(orderId);
                }
                else
                {
                    Notify.Notification("背包空间不足", Color.red, 2.0f);
                }
                break;
            case selectList.state4:
                ItemDic.Clear();
                if (checkStorage(GiftBag4EngItem, GiftBag4Count, GiftBag4Data))
                {
                    LDIAP.Instance.CreatOrder(orderId);
                }
                else
                {
                    Notify.Notification("背包空间不足", Color.red, 2.0f);
                }
                break;
            case selectList.state5:
                ItemDic.Clear();
                if (checkStorage(GiftBag5EngItem, GiftBag5Count, GiftBag5Data))
                {
                    Debug.LogError("充足");
                    LDIAP.Instance.CreatOrder(orderId);
                }
                else
                {
                    Notify.Notification("背包空间不足", Color.red, 2.0f);
                }
                break;
            case selectList.state6:
                ItemDic.Clear();
                if (checkStorage(GiftBag6EngItem, GiftBag6Count, GiftBag6Data))
                {
                    Debug.LogError("充足");
                    LDIAP.Instance.CreatOrder(orderId);
                }
                else
                {
                    Notify.Notification("背包空间不足", Color.red, 2.0f);
                }
                break;
            case selectList.state7:
                ItemDic.Clear();
                if (checkStorage(GiftBag7EngItem, GiftBag7Count, GiftBag7Data))
                {
                    Debug.LogError("充足");
                    LDIAP.Instance.CreatOrder(orderId);
                }
                else
                {
                    Notify.Notification("背包空间不足", Color.red, 2.0f);
                }
                break;
            case selectList.state8:
                ItemDic.Clear();
                if (checkStorage(GiftBag8EngItem, GiftBag8Count, GiftBag8Data))
                {
                    Debug.LogError("充足");
                    LDIAP.Instance.CreatOrder(orderId);
                }
                else
                {
                    Notify.Notification("背包空间不足", Color.red, 2.0f);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>  
    /// 检查背包是够有足够的空间将这些东西放进去  
    /// </summary>  
    /// <param name="strItem">添加的物品</param>  
    /// <param name="data">物品元数据</param>  
    /// <param name="itemCount">物品数目</param>  
    public bool checkStorage(string[] strItem, int[] itemCount, byte[] data)
    {
        // Returns addItem's result; on success ItemDic is left filled for Click.
        return addItem(strItem, itemCount, data);
    }
    /// <summary>  
    /// 加载新手礼包  框子  
    /// </summary>  
    public void LoadNewPlayerGift()
    {
        // BagTransform(false) ignores state, so for the five-item bundles it can run before state
        // is set.
        BagTransform(false);
        InitGift(1);
        // Catalogue entry 9 supplies price, name and order id for this bundle; each Load method
        // reads its own entry number.
        GameCommon.MyCommonData data = GameCommon.getDataByOrder(9);
        // A price of 6 renders as "¥6 购买".
        buyLabel.text = string.Format("¥{0} 购买",data.price);
        label.text = data.name;
        orderId = data.realOrderID;
        desLabel.text = string.Empty;
        lableOnlyBuyOnce.text = "仅限购买一次";
        state = selectList.state1;
    }

    /// <summary>  
    /// 加载远古遗物  
    /// </summary>  
    public void LoadAncientRelics()
    {
        // Same steps as LoadNewPlayerGift, for bundle 2 with catalogue entry 8 and no once-only
        // label.
        BagTransform(false);
        InitGift(2);
        GameCommon.MyCommonData data = GameCommon.getDataByOrder(8);
        buyLabel.text = string.Format("¥{0} 购买", data.price);
        label.text = data.name;
        orderId = data.realOrderID;
        desLabel.text = string.Empty;
        lableOnlyBuyOnce.text = string.Empty;
        state = selectList.state2;
    }

    /// <summary>  
    /// 加载古战士宝藏  
    /// </summary>  
    public void LoadDustyTreasures()
    {
        // Bundle 3 with catalogue entry 7, in the same five-slot layout.
        BagTransform(false);
        InitGift(3);
        GameCommon.MyCommonData data = GameCommon.getDataByOrder(7);
        buyLabel.text = string.Format("¥{0} 购买", data.price);
        label.text = data.name;
        orderId = data.realOrderID;
        desLabel.text = string.Empty;
        lableOnlyBuyOnce.text = string.Empty;
        state = selectList.state3;
    }
    /// <summary>
    /// 顺易礼包
    /// </summary>
    public void LoadGiftBag4()
    {
        // Bundle 4 with catalogue entry 10, shown in the two-slot layout with the Bed icon.
        InitGift(4);
        GameCommon.MyCommonData data = GameCommon.getDataByOrder(10);
        buyLabel.text = string.Format("¥{0} 购买", data.price);
        label.text = data.name;
        orderId = data.realOrderID;
        desLabel.text = "将床在地上后，不管多远，使用传送杖都将再次回到这里，再也不怕找不到家了。";
        lableOnlyBuyOnce.text = string.Empty;
        state = selectList.state4;
        // Must stay after the state assignment: BagTransform(true) picks the layout from state, so
        // calling it earlier would lay out the previously selected bundle.
        BagTransform(true);
        
    }
    /// <summary>
    /// 工匠礼包
    /// </summary>
    public void LoadGiftBag5()
    {
        // Bundle 5 with catalogue entry 11, in the two-slot layout with the Anvil icon.
        InitGift(5);
        GameCommon.MyCommonData data = GameCommon.getDataByOrder(11);
        buyLabel.text = string.Format("¥{0} 购买", data.price);
        label.text = data.name;
        orderId = data.realOrderID;
        desLabel.text = "将砧骨放在地上，使用铁锤进行维修，可以瞬间恢复装备耐久，不用再担心装备损坏了！";
        lableOnlyBuyOnce.text = string.Empty;
        state = selectList.state5;
        BagTransform(true);
    }
    /// <summary>
    /// 狼人刷怪箱
    /// </summary>
    public void LoadGiftBag6()
    {
        // Bundle 6 with catalogue entry 12, in one centred slot.
        InitGift(6);
        GameCommon.MyCommonData data = GameCommon.getDataByOrder(12);
        buyLabel.text = string.Format("¥{0} 购买", data.price);
        label.text = data.name;
        orderId = data.realOrderID;
        desLabel.text = "可以不断刷新出狼人的刷怪箱（仅在夜晚使用）";
        lableOnlyBuyOnce.text = string.Empty;
        state = selectList.state6;
        BagTransform(true);
    }
    /// <summary>
    /// 黑狼人刷怪箱
    /// </summary>
    public void LoadGiftBag7()
    {
        // Bundle 7 with catalogue entry 13; BagTransform handles it in the same case as bundle 6.
        InitGift(7);
        GameCommon.MyCommonData data = GameCommon.getDataByOrder(13);
        buyLabel.text = string.Format("¥{0} 购买", data.price);
        label.text = data.name;
        orderId = data.realOrderID;
        desLabel.text = "可以不断刷新出黑狼人的刷怪箱（仅在夜晚使用）";
        lableOnlyBuyOnce.text = string.Empty;
        state = selectList.state7;
        BagTransform(true);
    }
    /// <summary>
    /// 炸药礼包
    /// </summary>
    public void LoadGiftBag8()
    {
        // Bundle 8 with catalogue entry 14, in one centred slot with the TNT icon.
        InitGift(8);
        GameCommon.MyCommonData data = GameCommon.getDataByOrder(14);
        buyLabel.text = string.Format("¥{0} 购买", data.price);
        label.text = data.name;
        orderId = data.realOrderID;
        desLabel.text = "0.1元购买破坏之王礼包，可获得炸药X1";
        lableOnlyBuyOnce.text = string.Empty;
        state = selectList.state8;
        BagTransform(true);
    }
    /// <summary>
    /// Fills the slots of list in order from bundle j, with counter i as the 1-based item position.
    /// Each filled slot gets the sprite name cut at the first underscore, the count as text, both
    /// names and the data byte. For a bundle with fewer items, i is set to 0 at the first position
    /// past its end, and no case matches 0, so every later slot is left as it was. Example j = 4:
    /// slot 1 gets Bed count 1, slot 2 gets Teleport count 2, slot 3 sets i to 0, and slots 4 and 5
    /// stay untouched.
    /// </summary>
    public void InitGift(int j)
    {
        int i = 1;
        foreach (var v in list)
        {
            // Set before the switch, so even a slot that no case fills shows 1.
            v.Count.text = "1";
            switch (i)
            {
                case 1:
                    v.overrideAtt(Info[j][i - 1].Split('_')[0], data[j][i - 1].ToString(), Des[j][i - 1], enName[j][i - 1].ToString(),
                        itemData[j][i - 1]);
                    i++;
                    break;
                case 2:
                    // Bundles 6 to 8 hold one item, so the second position stops the fill.
                    if (j == 6 || j == 7 || j == 8)
                    {
                        i = 0;
                    }
                    else
                    {
                        v.overrideAtt(Info[j][i - 1].Split('_')[0], data[j][i - 1].ToString(), Des[j][i - 1], enName[j][i - 1].ToString(),
                            itemData[j][i - 1]);
                        i++;
                        break;
                    }
                    break;
                case 3:
                    // Bundles 4 and 5 hold two items, so the third position stops the fill.
                    if (j == 4 || j == 5)
                    {
                        i = 0;
                    }
                    else
                    {
                        v.overrideAtt(Info[j][i - 1].Split('_')[0], data[j][i - 1].ToString(), Des[j][i - 1], enName[j][i - 1].ToString(),
                            itemData[j][i - 1]);
                        i++;
                        break;
                    }
                    break;
                case 4:
                    if (j == 4 || j == 5)
                    {
                        i = 0;
                    }
                    else
                    {
                        v.overrideAtt(Info[j][i - 1].Split('_')[0], data[j][i - 1].ToString(), Des[j][i - 1], enName[j][i - 1].ToString(),
                            itemData[j][i - 1]);
                        i++;
                        break;
                    }
                    break;
                case 5:
                    if (j == 4 || j == 5)
                    {
                        i = 0;
                    }
                    else
                    {
                        // i is not advanced here, so it stays at 5 after the fifth slot.
                        v.overrideAtt(Info[j][i - 1].Split('_')[0], data[j][i - 1].ToString(), Des[j][i - 1], enName[j][i - 1].ToString(),
                            itemData[j][i - 1]);
                        break;
                    }
                    break;
            }

        }
    }

    /// <summary>  
    /// 本方法中有异常处理，如果添加失败，或则添加到第几个物品失败，那么会自动的回滚删除已添加的物品   
    /// </summary>  
    /// <param name="strItem">添加的物品</param>  
    /// <param name="itemCount">物品数目</param>  
    /// <param name="data">物品元数据</param>  
    public bool addItem(string[] strItem, int[] itemCount, byte[] data)
    {
        ItemDic.Clear();
        // Starts at -1 because it is advanced before each use, so the first used name reads
        // position 0.
        int index = -1;
        foreach (var v in strItem)
        {
            // Blank names are skipped without advancing index.
            if (string.IsNullOrEmpty(v.Trim()))
            {
                continue;
            }
            InvDatabase.GameItem gm = new InvDatabase.GameItem();
            // Advances index once per used name; the count at that position seeds the item.
            if (index < itemCount.Length)
            {
                index++;
                gm.count = itemCount[index];
            }
            gm.name = v;
            // The loop leaves gm.data set to the last byte of data, so every item of a bundle gets
            // that same byte; the zero arrays give 0.
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    gm.data = data[i];
                }
            }
            else
            {
                gm.data = 0;
            }

            InvGameItem gameItem = InvDatabase.CreateItem(gm);
            //value为0的时候判断背包空间是否充足；
            if (itemCount[index] != 0)
            {
                // Scales count by durability; for example, a count of 3 with durability 2 becomes
                // 6.
                gameItem.count = gameItem.count * gameItem.durability;
            }
            // Dictionary.Add throws on a repeated key, so names within a bundle must be distinct;
            // clearing at the top also depends on this.
            ItemDic.Add(v, gameItem);
            // An item named Diamond is never put into the inventory; Click awards diamonds
            // separately.
            if (gameItem.itemName != "Diamond")
            {
                // Rollback removes the items probed before this one, using the raw counts and the
                // data byte at each position.
                if (!inventoryCollector.CanCollect(gameItem))
                {
                    for (int i = 0; i < index; i++)
                    {
                        inventoryCollector.Remove(strItem[i], (byte)data[i], itemCount[i]);
                    }
                    ItemDic.Clear();
                    return false;
                }
                else
                {
                    // Collects for real as the probe. Only when the last item succeeds are all
                    // items removed and true returned; otherwise the loop moves on.
                    if (inventoryCollector.Collect( gameItem) && index == strItem.Length - 1)
                    {
                        for (int i = 0; i < strItem.Length; i++)
                        {
                            inventoryCollector.Remove(strItem[i], (byte)data[i], itemCount[i]);
                        }
                        return true;
                    }
                }
            }
            else
            {
                // Reached for Diamond: earlier probed items are removed, and success is reported
                // without probing any later items.
                for (int i = 0; i < index; i++)
                {
                    inventoryCollector.Remove(strItem[i], (byte)data[i], itemCount[i]);
                }
                return true;
            }

        }
        // Reached when the last item's Collect did not return true, or when every name was blank;
        // the result is still true.
        Debug.LogError("TJ");
        return true;
    }


    /// <summary>
    /// Delivers the bundle after payment by collecting the items that addItem left in ItemDic, so a
    /// SlotStorage check for the same bundle must have run first. Items are collected in array
    /// order; if one fails, those already collected are removed with data 0 and the raw count, and
    /// the method returns. When the last item succeeds it shows a success notice. Bundles 2 to 7
    /// then save a bought flag through playerPrefManager, and bundle 1 saves the isTrue string
    /// instead. ItemDic is cleared on both paths.
    /// </summary>
    public void Click(GameCommon.payType _orderId)
    {
        // Builds the arrays if Awake has not; does nothing after the first call.
        SaveData();
        switch (_orderId)
        {
            //新手礼包
            case GameCommon.payType.XinShouLiBao:
                // Stops before the last entry, the diamond, so only items 0 to 3 are collected.
                // The diamond count is awarded once item 3 succeeds; for example,
                // newPlayerCount[4] = 10 gives 10 diamonds.
                for (int i = 0; i < newPlayerItem.Length - 1; i++)
                {
                    if (inventoryCollector.Collect(ItemDic[newPlayerEngItem[i]]))
                    {
                        //钻石
                        if (i == 3)
                        {
                            DiamondManager.Award(newPlayerCount[i + 1]);
                            Notify.Notification("领取成功", Color.green, 2.0f);
                            isTrue = "true";
                            // sortButton.respwan reads this string to hide the new-player bundle;
                            // the panel then switches to bundle 2.
                            PlayerPrefs.SetString("isTrue", "true");
                            sortTab.respwan();
                            LoadAncientRelics();
                            lableOnlyBuyOnce.text = string.Empty;
                            sortTab.gift2Box.isChecked = true;
                        }
                    }
                    else
                    {
                        // Undo uses data byte 0 and the unscaled count from the count array.
                        for (int j = 0; j < i; j++)
                        {
                            inventoryCollector.Remove(newPlayerEngItem[j], 0, newPlayerCount[j]);
                            Debug.Log("++++++");
                        }
                        ItemDic.Clear();
                        return;
                    }
                }
                ItemDic.Clear();
                break;
            //远古遗物
            case GameCommon.payType.YuanGuYiWu:
                // Same collect-or-roll-back pattern over all five items of bundle 2.
                for (int i = 0; i < AncientRelicsEngItem.Length; i++)
                {
                    if (inventoryCollector.Collect(ItemDic[AncientRelicsEngItem[i]]))
                    {
                        if (i == AncientRelicsEngItem.Length - 1)
                        {
                            Notify.Notification("领取成功", Color.green, 2.0f);
                            // Written only when the last item has been collected.
                            playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_YGYW, true);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < i; j++)
                        {
                            inventoryCollector.Remove(AncientRelicsEngItem[j], 0, AncientRelicsCount[j]);
                            Debug.Log("++++++");
                        }
                        ItemDic.Clear();
                        return;
                    }
                }
                ItemDic.Clear();
                break;
            //战神宝藏
            case GameCommon.payType.ZhanShenBaoZang:
                Debug.LogError("已经加入");
                for (int i = 0; i < DustyTreasuresItem.Length; i++)
                {
                    if (inventoryCollector.Collect(ItemDic[DustyTreasuresEngItem[i]]))
                    {
                        if (i == DustyTreasuresItem.Length - 1)
                        {
                            Notify.Notification("领取成功", Color.green, 2.0f);
                            playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_CFLB, true);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < i; j++)
                        {
                            inventoryCollector.Remove(DustyTreasuresEngItem[j], 0, DustyTreasuresCount[j]);
                            Debug.Log("++++++");
                        }
                        ItemDic.Clear();
                        return;
                    }
                }
                ItemDic.Clear();
                break;
            //顺易礼包
            case GameCommon.payType.ShunYiLiBao:
                // Same pattern for the two items of bundle 4.
                for (int i = 0; i < GiftBag4Item.Length; i++)
                {
                    if (inventoryCollector.Collect(ItemDic[GiftBag4EngItem[i]]))
                    {
                        if (i == GiftBag4Item.Length - 1)
                        {
                            Notify.Notification("领取成功", Color.green, 2.0f);
                            playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_SYLB, true);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < i; j++)
                        {
                            inventoryCollector.Remove(GiftBag4EngItem[j], 0, GiftBag4Count[j]);
                            Debug.Log("++++++");
                        }
                        ItemDic.Clear();
                        return;
                    }
                }
                ItemDic.Clear();
                break;
            case GameCommon.payType.GongJiangLiBao:
                for (int i = 0; i < GiftBag5Item.Length; i++)
                {
                    if (inventoryCollector.Collect(ItemDic[GiftBag5EngItem[i]]))
                    {
                        if (i == GiftBag5Item.Length - 1)
                        {
                            Notify.Notification("领取成功", Color.green, 2.0f);
                            playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_GJLB, true);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < i; j++)
                        {
                            inventoryCollector.Remove(GiftBag5EngItem[j], 0, GiftBag5Count[j]);
                        }
                        ItemDic.Clear();
                        return;
                    }
                }
                ItemDic.Clear();
                break;
            case GameCommon.payType.LangRenShuaGuaiXiang:
                // Same pattern for bundle 6; bundle 7 below uses it too, with its own flag.
                for (int i = 0; i < GiftBag6Item.Length; i++)
                {
                    if (inventoryCollector.Collect(ItemDic[GiftBag6EngItem[i]]))
                    {
                        if (i == GiftBag6Item.Length - 1)
                        {
                            Notify.Notification("领取成功", Color.green, 2.0f);
                            playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_LRLB, true);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < i; j++)
                        {
                            inventoryCollector.Remove(GiftBag6EngItem[j], 0, GiftBag6Count[j]);
                            Debug.Log("++++++");
                        }
                        ItemDic.Clear();
                        return;
                    }
                }
                ItemDic.Clear();
                break;
            case GameCommon.payType.HeiLangRenShuaGuaiXiang:
                for (int i = 0; i < GiftBag7Item.Length; i++)
                {
                    if (inventoryCollector.Collect(ItemDic[GiftBag7EngItem[i]]))
                    {
                        if (i == GiftBag7Item.Length - 1)
                        {
                            Notify.Notification("领取成功", Color.green, 2.0f);
                            playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_HLLB, true);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < i; j++)
                        {
                            inventoryCollector.Remove(GiftBag7EngItem[j], 0, GiftBag7Count[j]);
                            Debug.Log("++++++");
                        }
                        ItemDic.Clear();
                        return;
                    }
                }
                ItemDic.Clear();
                break;
            // Bundle 8 shows the notice but saves no flag.
            case GameCommon.payType.PoHuaiZhiWang:
                for (int i = 0; i < GiftBag8Item.Length; i++)
                {
                    if (inventoryCollector.Collect(ItemDic[GiftBag8EngItem[i]]))
                    {
                        if (i == GiftBag8Item.Length - 1)
                        {
                            Notify.Notification("领取成功", Color.green, 2.0f);
                        }
                    }
                    else
                    {
                        for (int j = 0; j < i; j++)
                        {
                            inventoryCollector.Remove(GiftBag8EngItem[j], 0, GiftBag8Count[j]);
                            Debug.Log("++++++");
                        }
                        ItemDic.Clear();
                        return;
                    }
                }
                ItemDic.Clear();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Lays out the slots for the current bundle size. With true it reads state, so callers set
    /// state first. Two-item bundles place slots 0 and 1 at x -95 and 95 on row y 0 and hide slots
    /// 2 to 4; one-item bundles centre slot 0 and hide slots 1 to 4. The icon then shows the first
    /// item from the Blocks atlas. With false it restores the five-slot layout, with slots 0 and 1
    /// at y 91, all five shown and the Saddle icon from GUI.
    /// </summary>
    void BagTransform(bool _IsTransf)
    {
        if (_IsTransf)
        {
            switch (state)
            {
                case selectList.state4:
                    list[0].transform.localPosition = new Vector3(-95, 0, 0);
                    list[1].transform.localPosition = new Vector3(95, 0, 0);
                    list[1].gameObject.SetActive(true);
                    list[2].gameObject.SetActive(false);
                    list[3].gameObject.SetActive(false);
                    list[4].gameObject.SetActive(false);
                    Icon1Sprite.atlas = Blocks;
                    Icon1Sprite.spriteName = "Bed";
                    break;
                case selectList.state5:
                    list[0].transform.localPosition = new Vector3(-95, 0, 0);
                    list[1].transform.localPosition = new Vector3(95, 0, 0);
                    list[1].gameObject.SetActive(true);
                    list[2].gameObject.SetActive(false);
                    list[3].gameObject.SetActive(false);
                    list[4].gameObject.SetActive(false);
                    Icon1Sprite.atlas = Blocks;
                    Icon1Sprite.spriteName = "Anvil";
                    break;
                case selectList.state6:
                // Bundles 6 and 7 share one case, since both show the AntiqueSpawner icon.
                case selectList.state7:
                    list[0].transform.localPosition = new Vector3(0, 0, 0);
                    list[1].gameObject.SetActive(false);
                    list[2].gameObject.SetActive(false);
                    list[3].gameObject.SetActive(false);
                    list[4].gameObject.SetActive(false);
                    Icon1Sprite.atlas = Blocks;
                    Icon1Sprite.spriteName = "AntiqueSpawner";
                    break;
                case selectList.state8:
                    list[0].transform.localPosition = new Vector3(0, 0, 0);
                    list[1].gameObject.SetActive(false);
                    list[2].gameObject.SetActive(false);
                    list[3].gameObject.SetActive(false);
                    list[4].gameObject.SetActive(false);
                    Icon1Sprite.atlas = Blocks;
                    Icon1Sprite.spriteName = "TNT";
                    break;
                // States 1 to 3 change nothing here; their Load methods pass false instead.
                default:
                    break;
            }
        }
        else
        {
            // Only slots 0 and 1 are moved back; the true branch never moves slots 2 to 4.
            list[0].transform.localPosition = new Vector3(-95f, 91f, 0f);
            list[1].transform.localPosition = new Vector3(95f, 91f, 0f);
            list[0].gameObject.SetActive(true);
            list[1].gameObject.SetActive(true);
            list[2].gameObject.SetActive(true);
            list[3].gameObject.SetActive(true);
            list[4].gameObject.SetActive(true);
            Icon1Sprite.atlas = GUI;
            Icon1Sprite.spriteName = "Saddle";
        }
    }
}

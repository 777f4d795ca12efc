/*
 * Fills and wires the purchase dialog for one GameCommon.payType. ChangeGiftType is the entry:
 * InitGift loads that type's pay data into Data, lets changeBtnView pick the pay buttons for the
 * channel, records the order ID, and sets title, description and gift slots. The charge window is
 * then shown and the buttons pointed either straight at SDKService or at checkCountMessage and
 * checkCountNet, which first ask LoadGiftItem whether the inventory has room for the visible
 * items. Data, the GiftItems slots and LDGameState.CurrentOrder are shared across these steps, and
 * OnDisable puts the layout back to its non-VIP form.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;

public class LDChangeBuyGift : MonoBehaviour
{
    /// <summary>
    /// Method names on SDKService's object that UIButtonMessage sends when a pay button is pressed
    /// without the storage check.
    /// </summary>
    private const string messagePay = "messagePay";
    private const string netPay = "netPay";

    public UILabel des;
    public UILabel title;
    public List<GiftItem> GiftItems;

    /// <summary>
    /// Pay data for the current type; changeBtnView may replace it with the 30-price entry before
    /// the order ID is read from it.
    /// </summary>
    private GameCommon.MyCommonData Data;
    /// <summary>
    /// Slot count passed to ChangeGiftDisplay: -1 and 2 select fixed slots, other values the first
    /// slots in order.
    /// </summary>
    private int ItemCount;


    public UISlicedSprite Shadow1;
    public UIAtlas GUI;
    public UIAtlas Blocks;
    public UIAtlas LDGUI;
    public UILabel FP_des;

    public UIButtonMessage messagePayBtn;
    public UIButtonMessage netPayBtn;
    public UIButtonMessage OnePayBtn;
    public UILabel OnePayLab;

    private void OnEnable()
    {
    }

    /// <summary>
    /// Hiding the first-purchase text and restoring the default layout here means the next type
    /// shown starts from the non-VIP positions.
    /// </summary>
    private void OnDisable()
    {
        FP_des.gameObject.SetActive(false);
        CustomVipSize(false);
    }

    /// <summary>
    /// Two fixed layouts for slot 0, the title and the description: true gives the single large VIP
    /// icon, false the default spacing the other types use.
    /// </summary>
    private void CustomVipSize(bool IsVipWindow) {
        if(IsVipWindow) {
            Shadow1.gameObject.SetActive(false);
            GiftItems[0].transform.localPosition = new Vector3(-180f, 17f, 0f);
            title.transform.localPosition = new Vector3(0f, 100f, 0f);
            des.transform.localScale = new Vector3(22f, 22f, 1f);
            des.transform.localPosition = new Vector3(15f, 5f, 1f);
            GiftItems[0].Icon.transform.localPosition = new Vector3(50f, 0f, 0f);
        } else {
            Shadow1.gameObject.SetActive(true);
            GiftItems[0].transform.localPosition = new Vector3(-160f, 0f, 0f);
            title.transform.localPosition = new Vector3(0f, 115f, 0f);
            des.transform.localScale = new Vector3(30f, 30f, 1f);
            des.transform.localPosition = new Vector3(0f, 0f, 1f);
            GiftItems[0].Icon.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    private void InitGift(GameCommon.payType _giftType,bool isShowItem,bool isLackDiamond=false)
    {
        Data = GameCommon.getDataByOrder((int)_giftType);
        // changeBtnView runs before CurrentOrder is set because under ThreeNet it can swap Data
        // for the 30-price entry, so the order ID comes from the swapped data.
        changeBtnView(isShowItem);
        LDGameState.CurrentOrder = Data.realOrderID;
        // Each case sets the texts through ChangeGiftDisplay and fills only the slots that call
        // leaves visible; a type with no case keeps the previous texts and slots.
        switch (_giftType)
        {
            case GameCommon.payType.XinShouLiBao:
                ItemCount = 5;
                // Only the title depends on isShowItem; the description always names the price and
                // package.
                if(isShowItem)
                    ChangeGiftDisplay("获取煤矿石", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                else
                    ChangeGiftDisplay("购买商品", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                GiftItems[0].Icon.atlas = GUI;
                GiftItems[0].overrideAtt("IronShovel", "1", "铁铲", "Iron Shovel",0);
                GiftItems[1].Icon.atlas = GUI;
                GiftItems[1].overrideAtt("IronAxe", "1", "铁斧", "Iron Axe",0);
                GiftItems[2].Icon.atlas = GUI;
                GiftItems[2].overrideAtt("Bread", "1", "面包", "Bread",0);
                GiftItems[3].Icon.atlas = GUI;
                GiftItems[3].overrideAtt("LootCoal", "5", "煤矿石", "Coal Ore",0);
                GiftItems[4].Icon.atlas = GUI;
                GiftItems[4].overrideAtt("Diamand", "10", "钻石", "Diamond",0);
                break;
            case GameCommon.payType.VIP:
                // One slot, with count and label cleared so only the VIP sprite shows, and the VIP
                // layout applied.
                ItemCount = 1;
                ChangeGiftDisplay("花费" + Data.price + "元获取" + Data.name, "★每日领取海量钻石\n\n★每日领取VIP专属  \n\n★特殊道具购买权限", ItemCount);
                GiftItems[0].Count.text = string.Empty;
                GiftItems[0].Label.text = string.Empty;
                GiftItems[0].Icon.atlas = LDGUI;
                GiftItems[0].Icon.spriteName = "Index_GoldVIP";
                CustomVipSize(true);
                break;
            case GameCommon.payType.ZhanShenBaoZang:
                ItemCount = 5;
                if (isShowItem)
                    ChangeGiftDisplay("战力不足", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                else
                    ChangeGiftDisplay("购买商品", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                GiftItems[0].Icon.atlas = GUI;
                GiftItems[0].overrideAtt("ArmorIron", "1", "战士盔甲" , "Warrior Armor",0);
                GiftItems[1].Icon.atlas = GUI;
                GiftItems[1].overrideAtt("PantsWarrior", "1", "战士裤子" , "Warrior Pants",0);
                GiftItems[2].Icon.atlas = GUI;
                GiftItems[2].overrideAtt("BootsWarrior", "1", "战士长靴" , "Warrior Boots",0);
                GiftItems[3].Icon.atlas = GUI;
                GiftItems[3].overrideAtt("ShieldSaw", "1", "维京盾牌" , "Saw Shield",0);
                GiftItems[4].Icon.atlas = GUI;
                GiftItems[4].overrideAtt("HelmetIron", "1", "骷髅头盔" , "Skeletone Helmet",0);
                break;
            case GameCommon.payType.YuanGuYiWu:
                ItemCount = 5;
                if (isShowItem)
                    ChangeGiftDisplay("工具损坏", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                else
                    ChangeGiftDisplay("购买商品", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                GiftItems[0].Icon.atlas = GUI;
                GiftItems[0].overrideAtt("IronHammer", "3", "铁锤" , "Iron Hammer",0);
                GiftItems[1].Icon.atlas = GUI;
                GiftItems[1].overrideAtt("Hoe", "3", "锄头" , "Hoe",0);
                GiftItems[2].Icon.atlas = GUI;
                GiftItems[2].overrideAtt("IronAxe", "3", "铁斧" , "Iron Axe",0);
                GiftItems[3].Icon.atlas = GUI;
                GiftItems[3].overrideAtt("IronShovel", "3", "铁铲" , "Iron Shovel",0);
                GiftItems[4].Icon.atlas = GUI;
                GiftItems[4].overrideAtt("IronPickAxe", "3", "铁镐" , "Iron Dig",0);
                break;
            case GameCommon.payType.GongJiangLiBao:
                // A count of 2 shows slots 1 and 3, so only those two are filled.
                ItemCount = 2;
                if (isShowItem)
                    ChangeGiftDisplay("装备即将损坏", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                else
                    ChangeGiftDisplay("购买商品", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                GiftItems[1].Icon.atlas = Blocks;
                GiftItems[1].overrideAtt("Anvil", "1", "砧骨" , "Anvil",0);
                GiftItems[3].Icon.atlas = GUI;
                GiftItems[3].overrideAtt("Hammer", "2", "铁锤" , "Iron Hammer",0);
                break;
            case GameCommon.payType.ShunYiLiBao:
                ItemCount = 2;
                if (isShowItem)
                    ChangeGiftDisplay("进入新场景", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                else
                    ChangeGiftDisplay("购买商品", "花费" + Data.price + "元获取" + Data.name, ItemCount);
                GiftItems[1].Icon.atlas = Blocks;
                GiftItems[1].overrideAtt("Bed", "1", "床" , "Bed",0);
                GiftItems[3].Icon.atlas = GUI;
                GiftItems[3].overrideAtt("Teleport", "2", "传送杖" , "Teleport",0);
                break;
            case GameCommon.payType.LangRenShuaGuaiXiang:
                ItemCount = 1;
                // -1 shows slot 2 alone, even though ItemCount is 1.
                ChangeGiftDisplay("花费" + Data.price + "元购买" + Data.name, " 可以不断刷新出狼人的刷怪箱 \n 仅在夜晚使用", -1);
                GiftItems[2].Icon.atlas = Blocks;
                GiftItems[2].overrideAtt("AntiqueSpawner", "1", "狼人刷怪箱", "Antique Spawner", 27);
                break;
            case GameCommon.payType.HeiLangRenShuaGuaiXiang:
                ItemCount = 1;
                ChangeGiftDisplay("花费" + Data.price + "元购买" + Data.name, " 可以不断刷新出黑狼人的刷怪箱 \n 仅在夜晚使用", -1);
                GiftItems[2].Icon.atlas = Blocks;
                GiftItems[2].overrideAtt("AntiqueSpawner", "1", "黑狼人刷怪箱" , "Antique Spawner",0);
                break;
            case GameCommon.payType.PoHuaiZhiWang:
                ItemCount = 1;
                ChangeGiftDisplay("购买商品", "花费" + Data.price + "元购买" + Data.name, -1);
                GiftItems[2].Icon.atlas = Blocks;
                GiftItems[2].overrideAtt("TNT", "1", "炸药" , "TNT",0);
                break;
            // Diamond types pass 0, hiding every slot. The first-purchase note is switched on when
            // the units digit of the FirstPurchase value is even, such as 0 or 10; an odd digit
            // leaves it as it was.
            case GameCommon.payType.Diamond_100:
                    if(isLackDiamond)
                    {
                        ChangeGiftDisplay("钻石不足", "花费" + Data.price + "元购买" + Data.name, 0);
                        int fpInt = playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_FirstPurchase, 0);
                        if (fpInt % 2 == 0)
                        {
                            FP_des.gameObject.SetActive(true);
                        }
                        FP_des.text = "首次购买另赠" + 100 + "钻石";
                    }
                    else
                    {
                        ChangeGiftDisplay("购买钻石", "花费" + Data.price + "元购买" + Data.name, 0);
                    }
                    break;
            case GameCommon.payType.Diamond_700:
                if (isLackDiamond)
                {
                    ChangeGiftDisplay("钻石不足", "花费" + Data.price + "元购买" + Data.name, 0);
                    int fpInt = playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_FirstPurchase, 0);
                    // The tens digit is read here: 10/10 = 1 is odd, so no note; 100/10 = 10 is
                    // even, so it shows.
                    if (fpInt/10 % 2 == 0)
                    {
                        FP_des.gameObject.SetActive(true);
                    }
                    FP_des.text = "首次购买另赠" + Data.diamondCount + "钻石";
                }
                else
                {
                    ChangeGiftDisplay("购买钻石", "花费" + Data.price + "元购买" + Data.name, 0);
                }
                break;
            case GameCommon.payType.Diamond_2550:
                if (isLackDiamond)
                {
                    ChangeGiftDisplay("钻石不足", "花费" + Data.price + "元购买" + Data.name, 0);
                    int fpInt = playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_FirstPurchase, 0);
                    // The hundreds digit is read here: 105/100 = 1 keeps the note off, 5/100 = 0
                    // turns it on.
                    if (fpInt/100 % 2 == 0)
                    {
                        FP_des.gameObject.SetActive(true);
                    }
                    FP_des.text = "首次购买另赠" + Data.diamondCount + "钻石";
                }
                else
                {
                    ChangeGiftDisplay("购买钻石", "花费" + Data.price + "元购买" + Data.name, 0);
                }
                break;
            case GameCommon.payType.Diamond_300:
            case GameCommon.payType.Diamond_450:
            case GameCommon.payType.Diamond_1650:
                if (isLackDiamond)
                {
                    ChangeGiftDisplay("钻石不足", "花费" + Data.price + "元购买" + Data.name, 0);
                }
                else
                {
                    ChangeGiftDisplay("购买钻石", "花费" + Data.price + "元购买" + Data.name, 0);
                }
                // These three types read no first-purchase digit, so the note is hidden.
                FP_des.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Hides all slots, then shows them by count: -1 shows slot 2 alone, 2 shows slots 1 and 3, any
    /// other n shows slots 0 to n-1, so 0 shows none and 5 shows five. n must not exceed the number
    /// of GiftItems or the indexing throws.
    /// </summary>
    private void ChangeGiftDisplay(string _title, string _des, int _spriteCount)
    {
        title.text = _title;
        des.text = _des;
        foreach (var atl in GiftItems)
        {
            atl.gameObject.SetActive(false);
        }
        if (_spriteCount == -1)
        {
            GiftItems[2].gameObject.SetActive(true);
        }
        else if (_spriteCount == 2)
        {
            GiftItems[1].gameObject.SetActive(true);
            GiftItems[3].gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < _spriteCount; i++)
            {
                GiftItems[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// show icon and text in gui user choose
    /// </summary>
    /// <param name="_giftType"></param>
    public void ChangeGiftType(GameCommon.payType _giftType,bool isShowItems=true,bool isLackDiamond=false)
    {
        // InitGift runs first so Data, texts and slots are ready before the window opens; the
        // layout and button targets set below override what InitGift left.
        InitGift(_giftType,isShowItems,isLackDiamond);
        Inventory.Instance.ShowChargeOptionWindow();
        // Without items the dialog shows only the price: all slots are hidden again, including
        // those InitGift filled, except slot 0 for VIP.
        if(!isShowItems) {
            foreach(var atl in GiftItems) {
                atl.gameObject.SetActive(false);
            }
            if (_giftType == GameCommon.payType.VIP)
            {
                GiftItems[0].gameObject.SetActive(true);
                CustomVipSize(true);
            }
            else {
                title.transform.localPosition = new Vector3(0f, 70f, 0f);
                int fpInt = playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_FirstPurchase, 0);
                des.transform.localPosition = new Vector3(0f, 0f, 0f);
                // Pay-type value 0 uses the units digit of the FirstPurchase value, the same digit
                // InitGift reads for Diamond_100. When the note shows, the description moves up to
                // y 20 to make room.
                if ((int)_giftType == 0)
                {
                    if (fpInt%2 == 0)
                    {
                        FP_des.gameObject.SetActive(true);
                        des.transform.localPosition = new Vector3(0f, 20f, 0f);
                        FP_des.text = "首次购买另赠"+100 + "钻石";

                    }
                    else {
                        des.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                }
                // Diamond_700 and Diamond_2550 read the tens and hundreds digits as in InitGift,
                // but put fixed amounts into the note rather than Data.diamondCount.
                if(_giftType==GameCommon.payType.Diamond_700) {
                    if (fpInt/10 % 2== 0)
                    {
                        FP_des.gameObject.SetActive(true);
                        des.transform.localPosition = new Vector3(0f, 20f, 0f);
                        FP_des.text = "首次购买另赠" + 700 + "钻石";

                    }
                    else {
                        des.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                }
                if(_giftType==GameCommon.payType.Diamond_2550) {
                    if (fpInt/100 % 2 == 0)
                    {
                        FP_des.gameObject.SetActive(true);
                        des.transform.localPosition = new Vector3(0f, 20f, 0f);
                        FP_des.text = "首次购买另赠" + 2550 + "钻石";

                    }
                    else {
                        des.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                }
            };
            // Buttons send messagePay or netPay straight to SDKService's object, with no storage
            // check.
            messagePayBtn.target = SDKService.Instance.gameObject;
            messagePayBtn.functionName = messagePay;
            netPayBtn.target = SDKService.Instance.gameObject;
            netPayBtn.functionName = netPay;
        }
        else {
            // With items shown, the buttons go through checkCountMessage or checkCountNet on this
            // object, so storage is checked before paying.
            title.transform.localPosition = new Vector3(0f, 115f, 0f);
            des.transform.localPosition = new Vector3(0f, 65f, 0f);
            messagePayBtn.target = gameObject;
            messagePayBtn.functionName = "checkCountMessage";
            netPayBtn.target = gameObject;
            netPayBtn.functionName = "checkCountNet";
        }
    }

    /// <summary>
    /// Starts the message payment only when isHasCount returns true; otherwise a red notification
    /// is shown and nothing is charged.
    /// </summary>
    public void checkCountMessage()
    {
        if (isHasCount())
        {
            SDKService.Instance.messagePay();
        }
        else {
            Notify.Notification("背包空间不足", Color.red, 2);
        }
    }

    public void checkCountNet()
    {
        // Like checkCountMessage, but uses the net path with the order ID InitGift stored in
        // LDGameState.CurrentOrder.
        if(isHasCount()) {
            SDKService.Instance.NetPay(LDGameState.CurrentOrder);
        } else {
            Notify.Notification("背包空间不足", Color.red, 2);
        }
    }

    /// <summary>
    /// Builds three parallel arrays, one entry per active slot in GiftItems order, from each slot's
    /// English name, count text and item data, and passes them to LoadGiftItem.checkStorage. Each
    /// Count text is parsed with Convert.ToInt16, so it has to be a whole number from -32768 to
    /// 32767.
    /// </summary>
    private bool isHasCount()
    {
        List<string> ItemEnNames = new List<string>();
        List<int> ItemCountCollections = new List<int>();
        List<byte> ItemDatas = new List<byte>();
        foreach (var a in GiftItems)
        {
            if (a.gameObject.activeSelf)
            {
                ItemEnNames.Add(a.getItemEnName());
                ItemCountCollections.Add((int)(Convert.ToInt16(a.Count.text)));
                ItemDatas.Add(a.getItemData());
            }
        }
        string[] ItemEnNamesChangeArr = ItemEnNames.ToArray();
        int[] IntArrs = ItemCountCollections.ToArray();
        byte[] ItemDatasChangeArr = ItemDatas.ToArray();
        return LoadGiftItem.Instance.checkStorage(
            ItemEnNamesChangeArr,
            IntArrs,
            ItemDatasChangeArr);
    }

    /// <summary>
    /// Chooses which pay buttons appear and what the single button calls, based on
    /// GameCommon.quDaoID; a channel other than the three checked here leaves visibility and
    /// function names unchanged.
    /// </summary>
    private void changeBtnView(bool isShowItems)
    {
        //one button
        if (!isShowItems)
        {
            // The single button's target follows the same rule as the pair: SDKService without
            // items, this object with them.
            OnePayBtn.target = SDKService.Instance.gameObject;
        }
        else {
            OnePayBtn.target = this.gameObject;
        }

        //three net
        if (GameCommon.quDaoID == PackageType.ThreeNet)
        {
            messagePayBtn.gameObject.SetActive(false);
            netPayBtn.gameObject.SetActive(false);
            OnePayBtn.gameObject.SetActive(true);

            // Under ThreeNet a price over 30 is replaced by the 30 entry: a price of 45 becomes
            // getDataByRMB(30), whose realOrderID InitGift then stores.
            if (System.Convert.ToDouble(Data.price) > System.Convert.ToDouble(30))
            {
                Data = GameCommon.getDataByRMB(30);
            }
            if (!isShowItems)
            {
                OnePayBtn.functionName = messagePay;
            }
            else
            {
                OnePayBtn.functionName = "checkCountMessage";
            }
        }
        //threenet and qd
        else if (GameCommon.quDaoID == PackageType.ThreeNet_And_QD)
        {
            // Here the price decides the layout: over 30, such as 45, gives the single net button;
            // 30 or less, such as 6, gives both message and net buttons, whose function names
            // ChangeGiftType sets afterwards.
            if (Convert.ToInt16(Data.price) > 30)
            {
                messagePayBtn.gameObject.SetActive(false);
                netPayBtn.gameObject.SetActive(false);
                OnePayBtn.gameObject.SetActive(true);

                if (!isShowItems)
                {
                    OnePayBtn.functionName = netPay;
                }
                else
                {
                    OnePayBtn.functionName = "checkCountNet";
                }
            }
            else
            {
                OnePayBtn.gameObject.SetActive(false);
                messagePayBtn.gameObject.SetActive(true);
                netPayBtn.gameObject.SetActive(true);
                netPayBtn.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                netPayBtn.gameObject.transform.localPosition = new Vector3(1f, 0f, 0f);
            }
        }else if(GameCommon.quDaoID==PackageType.QD) {
            // QD always uses the single button on the net path.
            messagePayBtn.gameObject.SetActive(false);
            netPayBtn.gameObject.SetActive(false);
            OnePayBtn.gameObject.SetActive(true);
            if (!isShowItems)
            {
                OnePayBtn.functionName = netPay;
            }
            else
            {
                OnePayBtn.functionName = "checkCountNet";
            }
        }
        //设置购买按钮文本的标题
        bool IsDaNengQudao = false;
        //大能渠道id只有1 or 2 
        if(GameCommon.s_SpQD_Index == 1 || GameCommon.s_SpQD_Index == 2) {
            IsDaNengQudao = true;
        }
        if(IsDaNengQudao) {
            OnePayLab.text = "购买";
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

// The part of the scene for issue 10 (diamonds, purchases, daily gifts, gift codes) in the game scene.
public static partial class Scenes
{
	static void Shop(SceneBuilder scene)
	{
		// The billing objects: orders and pay results (LDIAP with AddVIP beside it), the store, the balance.
		ShopBilling(scene);
		scene.Add("Billing", "IAP");

		// The diamond counter on the HUD.
		scene.Add<DisplayCurrency>("HUD/Diamonds").label = scene.Add<UILabel>("HUD/Diamonds");

		// The windows are Inventory's (the windows' part places them); their content is filled here.
		Inventory inv = scene.Add<Inventory>("UI Root/Settings");
		// The player's inventory collector (the items' part fills its storages).
		InventoryCollector collector = scene.Add<InventoryCollector>("Player/Inventory");

		// The diamond shop: a tap on a pack sends LDIAP.CreatOrder with the pack's order number.
		string w = ShopWindow(scene, ref inv.purchaseDiamondWindow, "UI Root/Purchase Diamonds");
		LDPurchaseDiamondsWindow packs = scene.Add<LDPurchaseDiamondsWindow>(w);
		packs.netItems = scene.Object(w + "/NetItems");
		packs.messageItems = scene.Object(w + "/MessageItems");
		List<GameObject> bonus = new List<GameObject>();
		List<GameObject> bonusText = new List<GameObject>();
		foreach (string pack in new[] { "MessageItems/Diamond_100", "MessageItems/Diamond_700", "NetItems/Diamond_100", "NetItems/Diamond_700", "NetItems/Diamond_2550" })
		{
			int order = pack.EndsWith("_100") ? 0 : pack.EndsWith("_700") ? 3 : 5;
			UIEventListener.Get(scene.Object(w + "/" + pack)).onClick = go => LDIAP.Instance.CreatOrder(order);
			bonus.Add(scene.Object(w + "/" + pack + "/FirstPurchase"));
			bonusText.Add(ShopLabel(scene, w + "/" + pack + "/FirstPurchaseDes", "首次购买双倍").gameObject);
		}
		packs.FirstPurchase_Sprite = bonus.ToArray();
		packs.FirstPurchase_Des = bonusText.ToArray();
		scene.Add<ShowCurrentDiamond>(w + "/Balance").label = scene.Add<UILabel>(w + "/Balance");
		ShopButton(scene, w + "/Close", inv.gameObject, "ShowPurchaseDiamond");

		// The pay dialog for every pay type.
		w = ShopWindow(scene, ref inv.ChargeOptionWindow, "UI Root/Charge Options");
		LDChangeBuyGift buy = scene.Add<LDChangeBuyGift>(w);
		buy.title = scene.Add<UILabel>(w + "/Title");
		buy.des = scene.Add<UILabel>(w + "/Des");
		buy.FP_des = scene.Add<UILabel>(w + "/FirstPurchase");
		buy.GiftItems = ShopGiftItems(scene, w + "/Items");
		buy.messagePayBtn = ShopButton(scene, w + "/MessagePay", null, "");
		buy.netPayBtn = ShopButton(scene, w + "/NetPay", null, "");
		buy.OnePayBtn = ShopButton(scene, w + "/Pay", null, "");
		buy.OnePayLab = ShopLabel(scene, w + "/Pay/Label", "确定");
		ShopButton(scene, w + "/Close", inv.gameObject, "HideChargeOptionWindow");
		inv.ChangeBuyGift = buy;

		// The VIP windows after paying: bought, failed, already a VIP.
		if (inv.purchaseVipWindow == null)
		{
			inv.purchaseVipWindow = scene.Add<PurchaseVipWindow>("UI Root/VIP Success");
			scene.Hide("UI Root/VIP Success");
		}
		ShopLabel(scene, Commands.PathOf(inv.purchaseVipWindow.transform) + "/Title", "VIP月卡");
		ShopLabel(scene, ShopWindow(scene, ref inv.purchaseVipDebeatedWindow, "UI Root/VIP Defeated") + "/Title", "支付失败");
		ShopLabel(scene, ShopWindow(scene, ref inv.NotRePurchaseVipWindow, "UI Root/VIP Not Again") + "/Title", "VIP月卡");

		// The bundle shop: a tab per bundle, the buy button orders the bundle shown.
		w = ShopWindow(scene, ref inv.giftBag, "UI Root/Gift Bag");
		LoadGiftItem bundles = scene.Add<LoadGiftItem>(w);
		bundles.list = ShopGiftItems(scene, w + "/Items");
		bundles.GiftItemIcon1 = scene.Add<UISlicedSprite>(w + "/Icon1").gameObject;
		bundles.GiftItemIcon2 = scene.Add<UISlicedSprite>(w + "/Icon2").gameObject;
		bundles.label = scene.Add<UILabel>(w + "/Name");
		bundles.buyLabel = scene.Add<UILabel>(w + "/Buy/Label");
		bundles.desLabel = scene.Add<UILabel>(w + "/Des");
		bundles.lableOnlyBuyOnce = scene.Add<UILabel>(w + "/OnlyOnce");
		bundles.inventoryCollector = collector;
		ShopButton(scene, w + "/Buy", bundles.gameObject, "SlotStorage");
		ShopButton(scene, w + "/Close", inv.gameObject, "GameMode");
		sortButton tabs = scene.Add<sortButton>(w + "/Tabs");
		tabs.grid = scene.Add<UIGrid>(w + "/Tabs");
		string[] loads = { "LoadNewPlayerGift", "LoadAncientRelics", "LoadDustyTreasures", "LoadGiftBag4", "LoadGiftBag5", "LoadGiftBag6", "LoadGiftBag7", "LoadGiftBag8" };
		for (int i = 0; i < loads.Length; i++)
		{
			string path = w + "/Tabs/Gift" + (i + 1);
			ShopButton(scene, path, bundles.gameObject, loads[i]);
			UICheckbox box = scene.Add<UICheckbox>(path);
			box.radioButtonRoot = tabs.transform;
			box.startsChecked = false;
		}
		tabs.xinshouGift = scene.Object(w + "/Tabs/Gift1");
		tabs.gift1Box = tabs.xinshouGift.GetComponent<UICheckbox>();
		tabs.gift2Box = scene.Add<UICheckbox>(w + "/Tabs/Gift2");
		tabs.gift8 = scene.Object(w + "/Tabs/Gift8");
		bundles.sort = tabs;
		bundles.sortTab = tabs;

		// The daily gift bag: the HUD button asks the server and opens the sign-in window (a prefab).
		GiftButton giftButton = scene.Add<GiftButton>("HUD/Gift Button");
		giftButton.buttonLight = scene.Add<Attention>("HUD/Gift Button/Light");
		giftButton.window = ShopGiftWindow(scene);
		giftButton.parent = scene.Object("UI Root");
		inv.giftButton = giftButton.gameObject;
		scene.Add<PlayingMobileSceneObject>("UI Root/Settings").collector = collector;

		// Gift codes: type the code, then the button; the awards show in the exchange window.
		LDExchange exchange = scene.Add<LDExchange>("UI Root/Exchange");
		exchange.DuiHuanLabel = scene.Add<UILabel>("UI Root/Exchange/Code");
		exchange.inventoryCollector = collector;
		ShopLabel(scene, "UI Root/Exchange/Title", "兑换码");
		ShopButton(scene, "UI Root/Exchange/Button", exchange.gameObject, "ButtonClick");
		w = ShopWindow(scene, ref inv.ExchangeItemWindow, "UI Root/Exchange Items");
		scene.Add<ExchangeItemView>(w).label = scene.Add<UILabel>(w + "/Items");
		ShopButton(scene, w + "/Close", inv.gameObject, "GameMode");

		if (inv.PurchaseBuybutton == null)
			inv.PurchaseBuybutton = scene.Object("UI Root/Settings/PurchaseBuybutton/Button").transform.parent.gameObject;
	}

	/// <summary>The path of an Inventory window, made (closed) when the windows' part has not placed it.</summary>
	static string ShopWindow(SceneBuilder scene, ref GameObject window, string path)
	{
		if (window == null)
			window = scene.Hide(path);
		return Commands.PathOf(window.transform);
	}

	/// <summary>LDIAP and AddVIP on one object, the store's start and the diamond balance; the menu has them too.</summary>
	static void ShopBilling(SceneBuilder scene)
	{
		scene.Add("Billing", "InitUnibiller", "IAPInventory", "DiamondManager", "LDIAP", "AddVIP");
		// The lock over the screen while a payment is on; it hides itself when it wakes.
		scene.Add<WaitingWindow>("UI Root/WaitingWindow").Panel = scene.Object("UI Root/WaitingWindow/Panel");
		ShopLabel(scene, "UI Root/WaitingWindow/Label", "支付中...");
	}

	/// <summary>The sign-in window: fourteen normal awards (two a day), three VIP awards, the claim and VIP buttons.</summary>
	static GameObject ShopGiftWindow(SceneBuilder scene)
	{
		GameObject window = scene.Prefab("GiftWindow");
		GiftInventory gifts = scene.Add<GiftInventory>("GiftWindow");
		gifts.NormalTable = scene.Object("GiftWindow/NormalTable").transform;
		for (int i = 0; i < 14; i++)
			ShopAwardItem(scene, "GiftWindow/NormalTable/Day" + (i / 2 + 1) + "_" + (i % 2 + 1));
		gifts.VIPTable = scene.Object("GiftWindow/VIPTable").transform;
		for (int i = 0; i < 3; i++)
			ShopAwardItem(scene, "GiftWindow/VIPTable/VIP" + (i + 1));
		gifts.ReciveButton = scene.Object("GiftWindow/ReciveButton");
		scene.Add<Collider>("GiftWindow/ReciveButton");
		gifts.ReciveButtonLabel = scene.Add<UILabel>("GiftWindow/ReciveButton/Label");
		gifts.BuyVIPButton = ShopButton(scene, "GiftWindow/BuyVIPButton", scene.Object("Billing"), "AddVIPAsk").gameObject;
		gifts.vipDaysLabel = scene.Add<UILabel>("GiftWindow/VipDays");
		gifts.closeBtn = scene.Object("GiftWindow/Close");
		return window;
	}

	static void ShopAwardItem(SceneBuilder scene, string path)
	{
		AwardItem award = scene.Add<AwardItem>(path);
		award.icon = scene.Add<UISlicedSprite>(path + "/Icon");
		award.itemName = scene.Add<UILabel>(path + "/Name");
		award.count = scene.Add<UILabel>(path + "/Count");
		award.tip = scene.Add<UILabel>(path + "/Tip");
		award.reciveIcon = scene.Add<UISprite>(path + "/Recived");
		award.itemClick = scene.Add<RecipeItemClick>(path);
	}

	/// <summary>Five item slots (icon, count, name) of a pay dialog or the bundle shop.</summary>
	static List<GiftItem> ShopGiftItems(SceneBuilder scene, string path)
	{
		List<GiftItem> items = new List<GiftItem>();
		for (int i = 1; i <= 5; i++)
		{
			string slot = path + "/Item" + i;
			GiftItem item = scene.Add<GiftItem>(slot);
			item.Icon = scene.Add<UISlicedSprite>(slot + "/Icon");
			item.Count = scene.Add<UILabel>(slot + "/Count");
			item.Label = scene.Add<UILabel>(slot + "/Label");
			scene.Add<RecipeItemClick>(slot);
			items.Add(item);
		}
		return items;
	}

	static UIButtonMessage ShopButton(SceneBuilder scene, string path, GameObject target, string function)
	{
		UIButtonMessage button = scene.Add<UIButtonMessage>(path);
		button.target = target;
		button.functionName = function;
		return button;
	}

	static UILabel ShopLabel(SceneBuilder scene, string path, string text)
	{
		UILabel label = scene.Add<UILabel>(path);
		label.text = text;
		return label;
	}
}

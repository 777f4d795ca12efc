using UnityEngine;

// The part of the scene for issue 10 (the menu's diamond shop and pay dialogs).
public static partial class Scenes
{
	static void MenuShop(SceneBuilder scene)
	{
		ShopBilling(scene);
		scene.Add<ShowCurrentDiamond>("UI Root/Diamonds").label = scene.Add<UILabel>("UI Root/Diamonds");

		// The pay dialog for a diamond pack (MenuBuyDiamond.Init(cost) opens it): its first child is the panel shown.
		MenuBuyDiamond buy = scene.Add<MenuBuyDiamond>("UI Root/BuyDiamond");
		scene.Hide("UI Root/BuyDiamond/Panel");
		buy.tip = scene.Add<UILabel>("UI Root/BuyDiamond/Panel/Tip");
		buy.netPayBtn = ShopButton(scene, "UI Root/BuyDiamond/Panel/NetPay", buy.gameObject, "netPay").gameObject;
		buy.messagePayBtn = ShopButton(scene, "UI Root/BuyDiamond/Panel/MessagePay", buy.gameObject, "messagePay").gameObject;
		buy.YiJie2QDBtn = ShopButton(scene, "UI Root/BuyDiamond/Panel/YiJie2QD", buy.gameObject, "netPay").gameObject;
		buy.OnePayBtn = ShopButton(scene, "UI Root/BuyDiamond/Panel/Pay", buy.gameObject, "netPay");
		buy.OnePayLab = ShopLabel(scene, "UI Root/BuyDiamond/Panel/Pay/Label", "确定");
		ShopButton(scene, "UI Root/BuyDiamond/Panel/Close", buy.gameObject, "Close");
		buy.uicamera = scene.Add<UICamera>("UI Root/Camera");
		buy.payPanel = scene.Add<TweenPosition>("UI Root/BuyDiamond/PayPanel");
		buy.payPanel.enabled = false;
	}
}

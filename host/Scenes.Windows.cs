/*
 * Builds the game scene's window layer around the Inventory component on "UI Root/Settings". Each
 * HUD element, panel and window is stored in one of Inventory's fields, and each button gets a
 * UIButtonMessage that names the Inventory method a tap calls. WinWindow closes a window at the
 * start and sets its title; WinButton aims a button and can add a caption. PlayingMobile runs this
 * part before Shop, so the Shop part's ShopWindow finds the purchase, charge, VIP, gift bag and
 * exchange windows already set here and only fills their content. It also places the StationBlock
 * blocks, whose taps send their message to the object that PlayingCore tags "Settings".
 */
using Blocksters.MathLib;
using UnityEngine;

// The part of the scene for issue 5 (windows, modes, HUD readouts, prefs, game pads, translation, debug tools).
// The windows of Inventory ("UI Root/Settings") are children of "UI Root", closed when the scene starts.
public static partial class Scenes
{
	static void Windows(SceneBuilder scene)
	{
		Inventory inv = scene.Add<Inventory>("UI Root/Settings");
		scene.Add("Player", "PlayerHealth", "CharacterMotor");

		// The cameras and the HUD.
		inv.guiCamera = scene.Add<Camera>("UI Root/Camera");
		inv.guiCameraScript = scene.Add<UICamera>("UI Root/Camera");
		inv.hud = scene.Object("HUD");
		inv.guiCameraPanel = scene.Add<UIPanel>("HUD");
		inv.leftJoystick = scene.Object("HUD/Left Joystick");
		inv.rightJoystick = scene.Object("HUD/Right Joystick");
		inv.FlyButton = scene.Object("HUD/Fly Button");
		inv.JumpButton = scene.Object("HUD/Jump Button");
		inv.UseButton = scene.Object("HUD/Use Button");
		inv.sprite = scene.Add<UISlicedSprite>("HUD/Fold Button");
		inv.sprite.spriteName = "btn_fold";
		WinButton(scene, "HUD/Fold Button", inv.gameObject, "HideTables");
		// Both tables start closed. The array holds the function table first and the player table
		// second.
		inv.playerHudTables = new[] { scene.Hide("HUD/Function Table"), scene.Hide("HUD/Player Table") };
		WinButton(scene, "HUD/Function Table/Settings", inv.gameObject, "MainSettings", "Settings");
		WinButton(scene, "HUD/Function Table/Shop", inv.gameObject, "ShowShop_Exchange_Charge", "Shop");
		WinButton(scene, "HUD/Player Table/Inventory", inv.gameObject, "ShowInventory", "Inventory");
		WinButton(scene, "HUD/Player Table/Stats", inv.gameObject, "ShowPlayerStatisticPanel", "Statistics");
		inv.task = scene.Object("HUD/Task");
		inv.TaskLabel = scene.Add<UILabel>("HUD/Task Label");
		inv.TaskLabel.text = "Tasks";
		WinButton(scene, "HUD/Task Button", inv.gameObject, "showTask");

		// The quick-slot bar (its slots are the items' part); shown in game mode and in the inventory.
		inv.quickSlotBar = scene.Object("UI Root/Quick Slots");

		// The inventory window and the panels it switches among.
		string w = "UI Root/Inventory Window";
		inv.inventoryGameObject = WinWindow(scene, w, "Inventory");
		inv.invPlayerTabs = scene.Object(w + "/Tabs");
		// The tab order is fixed: index 0 is the bag tab, which sends CloseCraft, and index 1 is
		// the craft tab, which sends ShowCrafting. Each tab's Check child is stored separately in
		// the next two lines.
		inv.invTabs = new[] { WinButton(scene, w + "/Tabs/Bag", inv.gameObject, "CloseCraft"), WinButton(scene, w + "/Tabs/Craft", inv.gameObject, "ShowCrafting") };
		inv.playerSlotsCheck = scene.Object(w + "/Tabs/Bag/Check");
		inv.craftCheck = scene.Object(w + "/Tabs/Craft/Check");
		inv.invPlayerSlots = scene.Object(w + "/Player Slots");
		inv.Crafting = scene.Object(w + "/Crafting");
		inv.invCrafting = scene.Object(w + "/Crafting Storage");
		// The station panels pass hidden as false, so they are not closed themselves. They sit
		// inside the inventory window, which is closed, and each keeps its own title label.
		inv.invCraftPlayer = WinWindow(scene, w + "/Craft Player", "Crafting", false);
		inv.invCraftTable = WinWindow(scene, w + "/Craft Table", "Crafting Table", false);
		inv.invFurnace = WinWindow(scene, w + "/Furnace", "Furnace", false);
		inv.invCauldron = WinWindow(scene, w + "/Cauldron", "Cauldron", false);
		inv.invAnvil = WinWindow(scene, w + "/Anvil", "Anvil", false);
		inv.invColoringBlock = WinWindow(scene, w + "/Coloring Block", "Coloring Block", false);
		inv.invChest = WinWindow(scene, w + "/Chest", "Chest", false);
		inv.invPetInventory = WinWindow(scene, w + "/Pet Inventory", "Pet", false);
		inv.invPetStorage = scene.Object(w + "/Pet Inventory/Storage");
		inv.invPlayerTool = scene.Object(w + "/Player Tool");
		inv.InfoSlot = scene.Object(w + "/Info Slot");
		inv.invInventory = scene.Object(w + "/Inventory");
		inv.invStorage = scene.Object(w + "/Inventory/Storage");
		inv.invItemStore = scene.Object(w + "/Item Store");
		inv.inventorySlotOpen = scene.Object(w + "/Slot Open");
		inv.inventorySlotClosed = scene.Object(w + "/Slot Closed");
		inv.coloringIndexIcon = scene.Object(w + "/Coloring Index Icon");
		inv.recipeBookIcon = WinButton(scene, w + "/Recipe Book Icon", inv.gameObject, "InitRecipeBook");
		inv.creativeBookIcon = WinButton(scene, w + "/Creative Book Icon", inv.gameObject, "ShowCreativeBook");
		// The shop's panels are closed as game mode leaves them; X opens them.
		inv.ItemsStore = scene.Hide(w + "/Items Store");
		WinButton(scene, w + "/Items Store/Redeem Coupon", inv.gameObject, "ShowRedeemCoupon", "Redeem coupon");
		// The tools panel is a titled window closed at the start, unlike the items store and the
		// tables just around it, which are closed without a title.
		inv.ShopTools = WinWindow(scene, w + "/Shop Tools", "Shop");
		inv.ShopToolsTables = scene.Hide(w + "/Shop Tools Tables");
		scene.Add<UICheckbox>(w + "/Shop Tools Tables/Table/ControlSettingsButton");
		scene.Add<UIButtonMessage>(w + "/Shop Tools Tables/Table/ControlSettingsButton");
		WinButton(scene, w + "/Close", inv.gameObject, "GameMode");

		// The other windows, each closed at the start.
		inv.recipeBookGo = WinWindow(scene, "UI Root/Recipe Book", "Recipe Book");
		inv.creativeBookGo = WinWindow(scene, "UI Root/Creative Book", "Creative Book");
		inv.storeItemsGo = scene.Object("UI Root/Creative Book/Store Items");
		inv.questGameObject = scene.Hide("UI Root/Quests");
		inv.questNPCGameObject = scene.Hide("UI Root/Quest");
		inv.achieveGameObject = scene.Hide("UI Root/Achievements");
		inv.statsGameObject = WinWindow(scene, "UI Root/Skill Points", "Skill Points");
		scene.Add<DebugGameObject>("UI Root/Skill Points");
		inv.playerStatisticGameObject = WinWindow(scene, "UI Root/Stats", "Statistics");
		inv.fortunaWheelPanel = WinWindow(scene, "UI Root/Fortuna Wheel", "Fortuna Wheel");
		inv.fortunaWheelObject = scene.Object("UI Root/Fortuna Wheel/Wheel");
		// Setting giftBag here is what makes the Shop part's ShopWindow skip its own Hide for "UI
		// Root/Gift Bag". The same holds for every window field that Shop passes by ref, such as
		// purchaseDiamondWindow and ChargeOptionWindow.
		inv.giftBag = WinWindow(scene, "UI Root/Gift Bag", "Gift Bag");
		inv.fubenGameobject = WinWindow(scene, "UI Root/Event Worlds", "Event Worlds");
		inv.dailyDiamondsWindow = WinWindow(scene, "UI Root/Daily Diamonds", "Daily Diamonds");
		inv.storeNPC = WinWindow(scene, "UI Root/Store NPC", "Store");
		inv.chatBG = WinWindow(scene, "UI Root/Chat", "Chat");
		inv.chatNick = WinWindow(scene, "UI Root/Chat Nick", "Nickname");
		inv.netProgressPanel = WinWindow(scene, "UI Root/Net Progress", "Connecting");
		inv.noBuyPanel = WinWindow(scene, "UI Root/No Buy", "Not bought");
		inv.creativeNotifyPanel = WinWindow(scene, "UI Root/Creative Notify", "Creative");
		inv.mogaWindow = WinWindow(scene, "UI Root/Moga", "MOGA");
		inv.pictureWindow = WinWindow(scene, "UI Root/Picture", "Picture");
		inv.purchaseDiamondWindow = WinWindow(scene, "UI Root/Purchase Diamonds", "Diamonds");
		inv.moreDiamondWindow = WinWindow(scene, "UI Root/More Diamonds", "More Diamonds");
		inv.purchaseRecipeItemWindow = WinWindow(scene, "UI Root/Purchase Recipe Item", "Buy Recipe");
		inv.purchaseItemWindow = WinWindow(scene, "UI Root/Purchase Item", "Buy Item");
		inv.ExchangeItemWindow = WinWindow(scene, "UI Root/Exchange Items", "Exchanged Items");
		inv.ChargeOptionWindow = WinWindow(scene, "UI Root/Charge Options", "Charge");
		inv.YiJie2QDChargeWindow = WinWindow(scene, "UI Root/Charge YiJie2QD", "Charge");
		inv.purchaseVipDebeatedWindow = WinWindow(scene, "UI Root/VIP Defeated", "VIP purchase failed");
		inv.NotRePurchaseVipWindow = WinWindow(scene, "UI Root/VIP Not Again", "Already VIP");
		// The PurchaseVipWindow component is added here, so the Shop part's null check on
		// purchaseVipWindow finds it set. Shop then only writes the title.
		inv.purchaseVipWindow = WinWindow(scene, "UI Root/VIP Success", "VIP").AddComponent<PurchaseVipWindow>();
		inv.verifyPurchaseWindow = WinWindow(scene, "UI Root/Verify Purchase", "Confirm").AddComponent<VerifyPurchase>();
		inv.verifyPurchaseWindow.description = scene.Add<UILabel>("UI Root/Verify Purchase/Description");
		inv.teleportList = WinWindow(scene, "UI Root/Teleport", "Teleport");
		// The worlds and beds lists are windows nested in the teleport window, and each is closed
		// and titled on its own.
		inv.worldList = WinWindow(scene, "UI Root/Teleport/Worlds", "Worlds");
		inv.bedList = WinWindow(scene, "UI Root/Teleport/Beds", "Beds");
		WinButton(scene, "UI Root/Teleport/Beds/Name", inv.gameObject, "ShowBedNamePanel", "Name");
		inv.progressBar = scene.Hide("UI Root/Progress Bar");

		// Settings: a window of its own camera, with save and exit.
		string s = "UI Root/Settings Window";
		// The settings window gets a Camera and a UICamera of its own, both stored on Inventory.
		// This lets it draw and take input apart from the main UI camera.
		inv.settingsCamera = WinWindow(scene, s, "Settings").AddComponent<Camera>();
		inv.settingsCameraScript = scene.Add<UICamera>(s);
		inv.mainSettingsButton = scene.Object(s + "/Main");
		inv.controlPage = scene.Object(s + "/Main/Controls");
		inv.tiltDot = scene.Object(s + "/Main/Controls/Tilt Dot");
		WinButton(scene, s + "/Main/Save", inv.gameObject, "Save", "Save");
		WinButton(scene, s + "/Main/Exit To Menu", inv.gameObject, "ExitToMenu", "Save and exit");
		WinButton(scene, s + "/Main/Exit Without Saving", inv.gameObject, "ExitToMenuWithoutSaving", "Exit without saving");
		WinButton(scene, s + "/Main/Close", inv.gameObject, "GameMode", "Back");
		WinButton(scene, s + "/Main/Worlds", inv.gameObject, "ShowWorldList", "Worlds");
		WinButton(scene, s + "/Main/Beds", inv.gameObject, "ShowBedList", "Beds");
		// Its text is translated when the window first opens.
		WinButton(scene, s + "/Main/Get More", inv.gameObject, "ShowPurchaseDiamond");
		// This caption is a uGUI Text rather than an NGUI UILabel, set beside the
		// UGUITextTranslate component added to the same object.
		scene.Add<UnityEngine.UI.Text>(s + "/Main/Get More").text = "get more";
		scene.Add<UGUITextTranslate>(s + "/Main/Get More");

		// The die panel.
		inv.dieGameObject = WinWindow(scene, "UI Root/Die", "Dead");
		// The die window holds two panels, both closed at the start: one for a rewarded death and
		// one with a message label.
		inv.rewardedDiePanel = scene.Hide("UI Root/Die/Rewarded");
		inv.nonRewardedDiePanel = scene.Hide("UI Root/Die/Message");
		inv.nonRewardedDieLabel = scene.Add<UILabel>("UI Root/Die/Message/Label");

		// The naming panels: the coupon code (one), the pet and spawn-point names (two).
		inv.petNameWindow = scene.Hide("UI Root/Name");
		inv.petNameTitle = scene.Add<UILabel>("UI Root/Name/Title");
		inv.petNameWindowLabel = scene.Add<UILabel>("UI Root/Name/Input/Label");
		// The input's label is the same UILabel that becomes couponCode on the next line. Whatever
		// is typed in the first naming panel is what RedeemCoupon reads.
		scene.Add<UIInput>("UI Root/Name/Input").label = inv.petNameWindowLabel;
		inv.couponCode = inv.petNameWindowLabel;
		WinButton(scene, "UI Root/Name/OK", inv.gameObject, "RedeemCoupon");
		inv.petNameWindow2 = scene.Hide("UI Root/Name2");
		inv.petNameTitle2 = scene.Add<UILabel>("UI Root/Name2/Title");
		inv.petNameWindowLabel2 = scene.Add<UILabel>("UI Root/Name2/Input/Label");
		scene.Add<UIInput>("UI Root/Name2/Input").label = inv.petNameWindowLabel2;
		GameObject ok = scene.Object("UI Root/Name2/OK");
		// Three UIButtonMessage components share the Name2 OK button, one each for pet, bed and
		// coupon. Only the coupon one is given a target and a function here.
		inv.petNameMessage = ok.AddComponent<UIButtonMessage>();
		inv.bedNameMessage = ok.AddComponent<UIButtonMessage>();
		inv.couponMessage = ok.AddComponent<UIButtonMessage>();
		inv.couponMessage.target = inv.gameObject;
		inv.couponMessage.functionName = "RedeemCoupon";
		// w still holds "UI Root/Inventory Window", so this label is the name shown in the
		// inventory's pet panel, not in a naming panel.
		inv.petNameInvLabel = scene.Add<UILabel>(w + "/Pet Inventory/Name");

		// The message window with its three buttons.
		inv.messageWindow = scene.Hide("UI Root/Message").AddComponent<MessageWindowModifier>();
		inv.messageWindow.label = scene.Add<UILabel>("UI Root/Message/Text");
		// Each of the three buttons gets its caption label through WinMessageButton. Accept,
		// cancel and ok are assigned in that order.
		inv.messageWindow.accept = WinMessageButton(scene, "UI Root/Message/Accept");
		inv.messageWindow.cancel = WinMessageButton(scene, "UI Root/Message/Cancel");
		inv.messageWindow.ok = WinMessageButton(scene, "UI Root/Message/OK");

		// The blocks that open a window when the player taps them.
		string[,] stations = { { "Crafting Table", "ShowCraft" }, { "Furnace", "ShowFurnace" }, { "Cauldron", "ShowCauldron" }, { "Anvil", "ShowAnvil" }, { "Coloring Block", "ShowColoringBlock" }, { "Chest", "ShowChest" } };
		// GetLength(0) is the row count, six here. The second column is read by index 1.
		for (int i = 0; i < stations.GetLength(0); i++)
		{
			StationBlock block = scene.Add<StationBlock>("Blocks/" + stations[i, 0]);
			block.message = stations[i, 1];
			// Blocks stand in a row along x at z 3. The Crafting Table (i 0) is at (2, 0, 3) and
			// the Chest (i 5) is at (7, 0, 3).
			block.location = new Vector3i(2 + i, 0, 3);
		}

		// HUD readouts.
		HUDFPS fps = scene.Add<HUDFPS>("HUD/FPS");
		scene.Add<UILabel>("HUD/FPS");
		// The FPS readout starts switched on and draws into the UILabel added on the same object.
		fps.isOpen = true;
		LvlValueDisplay level = scene.Add<LvlValueDisplay>("HUD/Level");
		scene.Add<UILabel>("HUD/Level");
		// The level readout reads the player's Experience component, which is added to "Player"
		// here if the scene has not added it already.
		level.stat = scene.Add<Experience>("Player");
		Compass compass = scene.Add<Compass>("HUD/Compass");
		compass.compasArrowTransform = scene.Object("HUD/Compass/Arrow").transform;
		compass.player = scene.Object("Player").transform;
		// The coordinate readout and the compass both follow the player's transform.
		scene.Add<Coord>("HUD/Coord").target = scene.Object("Player").transform;

		// Shown without a game pad, and with one.
		scene.Add<ControllerCheck>("HUD");
		scene.Add<ifMOGA>("HUD/Touch Controls");
		scene.Add<UILabel>("HUD/Touch Controls/Label").text = "Touch controls";
		// The touch Dig button sends Dig to the player's Digger child, not to Inventory.
		WinButton(scene, "HUD/Touch Controls/Dig", scene.Object("Player/Digger"), "Dig");
		scene.Add<ifNoMOGA>("HUD/Pad Hints");
		scene.Add<UILabel>("HUD/Pad Hints/Label").text = "Pad buttons";
	}

	/// <summary>A window (closed at the start unless hidden is false) with its title.</summary>
	static GameObject WinWindow(SceneBuilder scene, string path, string title, bool hidden = true)
	{
		// With hidden true (the default) the window is closed at the start; with false it keeps
		// its state. In both cases the title child gets its text. For example, WinWindow(scene,
		// "UI Root/Chat", "Chat") closes the chat window and writes "Chat" into "UI
		// Root/Chat/Title".
		GameObject window = hidden ? scene.Hide(path) : scene.Object(path);
		scene.Add<UILabel>(path + "/Title").text = title;
		return window;
	}

	/// <summary>
	/// Unlike ShopButton, this returns the button's GameObject, which is what Inventory's fields
	/// such as invTabs and recipeBookIcon hold.
	/// </summary>
	static GameObject WinButton(SceneBuilder scene, string path, GameObject target, string function, string label = null)
	{
		UIButtonMessage button = scene.Add<UIButtonMessage>(path);
		button.target = target;
		button.functionName = function;
		// A null label adds no Label child, so a button without a caption keeps whatever its
		// object already shows.
		if (label != null)
			scene.Add<UILabel>(path + "/Label").text = label;
		return button.gameObject;
	}

	static MessageWindowModifier.Button WinMessageButton(SceneBuilder scene, string path)
	{
		MessageWindowModifier.Button button = scene.Add<MessageWindowModifier.Button>(path);
		button.label = scene.Add<UILabel>(path + "/Label");
		return button;
	}
}

/// <summary>A crafting station or chest block; tapping it is the terrain kit's block use, which opens its window.</summary>
public class StationBlock : MonoBehaviour
{
	/// <summary>
	/// The name of the method sent to the object tagged "Settings" when the block is tapped.
	/// </summary>
	public string message;
	/// <summary>
	/// The block's cell in the world. It is sent as a BlockHit, and with LoadData when cells is
	/// set.
	/// </summary>
	public Vector3i location;
	/// <summary>A chest's cells, loaded for its location as it opens.</summary>
	public ItemStorage cells;

	/// <summary>
	/// When cells is set, LoadData is sent first so the chest's contents are loaded for this
	/// location before its window opens. ShowChest receives the block's own GameObject, while every
	/// other station receives a BlockHit at location.
	/// </summary>
	void OnClick()
	{
		GameObject settings = GameObject.FindWithTag("Settings");
		if (cells != null)
			cells.SendMessage("LoadData", location);
		if (message == "ShowChest")
			settings.SendMessage(message, gameObject);
		else
			settings.SendMessage(message, new BlockHit(location));
	}

	// The chest's lid closes when its window does (an animation only).
	void CloseChest()
	{
	}
}

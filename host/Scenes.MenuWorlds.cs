using AnimationOrTween;
using UnityEngine;

// The part of the scene for issue 11 (worlds, paid creation, cloud sync, user stamp, menu tweens, version label).
// The main menu's buttons (UI Root/MainMenu/...) open the panels: Worlds (the world list), NewWorld, NewCharacter;
// Question, Confirm, Cost and Error are the dialogs. The diamond shop (MenuBuyDiamond) is in Scenes.MenuShop.cs.
public static partial class Scenes
{
	static void MenuWorlds(SceneBuilder scene)
	{
		scene.Add("WorldManager", "WorldManager", "LDLocalUsrID");
		scene.Add<InstallVersion>("WorldManager").version = Resources.Load<TextAsset>("Version");

		// The dialogs.
		MenuActions actions = scene.Add<MenuActions>("UI Root/Actions");
		actions.question = scene.Hide("UI Root/Question");
		actions.questionLabel = scene.Add<UILabel>("UI Root/Question/Label");
		Button(scene, "UI Root/Question/Yes", "UI Root/Worlds", "DeleteWorld");
		Button(scene, "UI Root/Question/No", "UI Root/Actions", "HideQuestion");
		actions.confirm = scene.Hide("UI Root/Confirm");
		actions.confirmLabel = scene.Add<UILabel>("UI Root/Confirm/Label");
		Button(scene, "UI Root/Confirm/Ok", "UI Root/Actions", "ConfirmOk");
		WorldRemuver remover = scene.Add<WorldRemuver>("UI Root/Worlds");
		remover.menuAction = actions.gameObject;
		remover.exeption = scene.Hide("UI Root/Error");
		remover.exeptionMessage = scene.Add<UILabel>("UI Root/Error/Message");
		Close(scene, "UI Root/Error/Ok", "UI Root/Error");

		// The main menu: its items slide away when a panel opens and back when it closes.
		LDMainMenuTween menu = scene.Add<LDMainMenuTween>("UI Root/MainMenu");
		menu.d = 800f;
		menu.WorldManager = scene.Object("WorldManager");
		string[] items = { "Play", "NewWorld", "NewCharacter", "Sync" };
		menu.items = new GameObject[items.Length];
		for (int i = 0; i < items.Length; i++)
			menu.items[i] = scene.Object("UI Root/MainMenu/" + items[i]);
		Open(scene, "UI Root/MainMenu/Play", "UI Root/Worlds");
		Open(scene, "UI Root/MainMenu/NewWorld", "UI Root/NewWorld");
		Open(scene, "UI Root/MainMenu/NewCharacter", "UI Root/NewCharacter");
		Button(scene, "UI Root/MainMenu/Sync", "UI Root/Sync", "Sync");
		LDegameDef def = scene.Add<LDegameDef>("UI Root/Version");
		def.Des = scene.Add<UILabel>("UI Root/Version/Label");
		def.moreGame = scene.Add("UI Root/Version/MoreGame", "UIButtonMessage");

		// The world list: a row per world, copied from the template; a row's Delete asks first.
		scene.Hide("UI Root/Worlds");
		UIWorldStorage list = scene.Add<UIWorldStorage>("UI Root/Worlds/List");
		list.template = scene.Add("UI Root/Worlds/List/Template", "WorldDisplay");
		Button(scene, "UI Root/Worlds/List/Template", "UI Root/Worlds/List/Template", "OnWorldClick");
		Button(scene, "UI Root/Worlds/List/Template/Delete", "UI Root/Worlds/List/Template", "OnWorldDeleteClick");
		remover.worldList = list;
		Back(scene, "UI Root/Worlds/Back", "UI Root/Worlds");

		// The new-world panel: name, seed, mode; Create asks LDUnlock whether it is free.
		scene.Hide("UI Root/NewWorld");
		actions.worldName = scene.Add<UILabel>("UI Root/NewWorld/Name");
		actions.worldSeed = scene.Add<UILabel>("UI Root/NewWorld/Seed");
		actions.errorLabel = scene.Add<UILabel>("UI Root/NewWorld/Error");
		Transform modes = scene.Object("UI Root/NewWorld/Modes").transform;
		foreach (string mode in new[] { "Standard", "Freedom", "Hardcore" })
		{
			UICheckbox box = scene.Add<UICheckbox>("UI Root/NewWorld/Modes/" + mode);
			box.radioButtonRoot = modes;
			box.startsChecked = mode == "Standard";
		}
		actions.freedomMode = scene.Add<UICheckbox>("UI Root/NewWorld/Modes/Freedom");
		actions.hardcoreMode = scene.Add<UICheckbox>("UI Root/NewWorld/Modes/Hardcore");
		Button(scene, "UI Root/NewWorld/Create", "UI Root/Unlock", "BuyWorld");
		Back(scene, "UI Root/NewWorld/Back", "UI Root/NewWorld");

		// The new-character panel.
		scene.Hide("UI Root/NewCharacter");
		Button(scene, "UI Root/NewCharacter/Create", "UI Root/Unlock", "BuyCharacter");
		Back(scene, "UI Root/NewCharacter/Back", "UI Root/NewCharacter");

		// Paid creation: the cost dialog; Yes spends the diamonds or opens the diamond shop.
		LDUnlock unlock = scene.Add<LDUnlock>("UI Root/Unlock");
		unlock.menuActions = actions;
		unlock.uidLable = scene.Add<UILabel>("UI Root/MainMenu/Uid");
		unlock.charNameLable = scene.Add<UILabel>("UI Root/NewCharacter/Name");
		unlock.errorLabel = scene.Add<UILabel>("UI Root/NewCharacter/Error");
		unlock.newCharacterPanel = unlock.gameObject;
		unlock.costPanel = scene.Hide("UI Root/Cost");
		unlock.des = scene.Add<UILabel>("UI Root/Cost/Des");
		unlock.ubt = scene.Add<UIButtonTween>("UI Root/Unlock/OpenCost");
		unlock.ubt.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
		unlock.ubtNewGame = scene.Add<UIButtonTween>("UI Root/Unlock/OpenNewCharacter");
		unlock.ubtNewGame.tweenTarget = scene.Object("UI Root/NewCharacter");
		unlock.ubtNewGame.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
		unlock.ubtCharactor = scene.Add<UIButtonTween>("UI Root/Unlock/CloseNewCharacter");
		unlock.ubtCharactor.tweenTarget = scene.Object("UI Root/NewCharacter");
		unlock.ubtCharactor.disableWhenFinished = DisableCondition.DisableAfterForward;
		// Too few diamonds: the diamond shop's pay dialog (Scenes.MenuShop.cs) opens, with the first-purchase note over its tip.
		unlock.Des = scene.Add<UILabel>("UI Root/BuyDiamond/Panel/Tip");
		unlock.FP_des = scene.Add<UILabel>("UI Root/BuyDiamond/Panel/FirstPurchase");
		Button(scene, "UI Root/Cost/Yes", "UI Root/Unlock", "SpendDiamond");
		Close(scene, "UI Root/Cost/Yes", "UI Root/Cost");
		Close(scene, "UI Root/Cost/No", "UI Root/Cost");

		// Cloud sync: the Sync button shows the full-version prompt.
		SynchronizeZip sync = scene.Add<SynchronizeZip>("UI Root/Sync");
		sync.fillLevel = scene.Add<UIFilledSprite>("UI Root/Sync/Progress");
		sync.indicator = scene.Object("UI Root/Sync/Indicator");
		sync.actions = actions;
		sync.target = new GameObject[0];
	}

	/// <summary>A button whose UIButtonMessage sends method to the object at target.</summary>
	static void Button(SceneBuilder scene, string path, string target, string method)
	{
		UIButtonMessage message = scene.Add<UIButtonMessage>(path);
		message.target = scene.Object(target);
		message.functionName = method;
	}

	/// <summary>A menu button that opens the panel and slides the menu items away.</summary>
	static void Open(SceneBuilder scene, string path, string panel)
	{
		UIButtonTween tween = scene.Add<UIButtonTween>(path);
		tween.tweenTarget = scene.Object(panel);
		tween.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
		Button(scene, path, "UI Root/MainMenu", "Hide");
	}

	/// <summary>A button that closes the panel.</summary>
	static void Close(SceneBuilder scene, string path, string panel)
	{
		UIButtonTween tween = scene.Add<UIButtonTween>(path);
		tween.tweenTarget = scene.Object(panel);
		tween.disableWhenFinished = DisableCondition.DisableAfterForward;
	}

	/// <summary>A panel's back button: closes it and brings the menu items back.</summary>
	static void Back(SceneBuilder scene, string path, string panel)
	{
		Button(scene, path, "UI Root/MainMenu", "Show");
		Close(scene, path, panel);
	}
}

using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using UnityEngine;

// The part of the scene for issue 9 (items, storage, crafting, loot).
public static partial class Scenes
{
	static void Items(SceneBuilder scene)
	{
		Inventory inv = scene.Add<Inventory>("UI Root/Settings");

		// The player's inventory (a child of the player): quick slots and backpack, what is held and
		// worn, the collector over both storages, and the reach within which loot is picked up.
		const string bag = "Player/Inventory";
		InventoryStorage backpack = scene.Add<InventoryStorage>(bag);
		backpack.storageName = "Backpack";
		backpack.baseKey = 10;
		backpack.size = 36;
		backpack.unlocked = 9;
		QuickSlotStorage quick = scene.Add<QuickSlotStorage>(bag);
		quick.storageName = "QuickSlot";
		quick.size = 10;
		quick.unlocked = 10;
		InvEquipment equipment = scene.Add<InvEquipment>(bag);
		InventoryCollector collector = scene.Add<InventoryCollector>(bag);
		collector.storage = new List<ItemStorage> { quick, backpack };
		collector.equipment = equipment;
		collector.drops = ItemsLootPrefab(scene, "ItemDrop", null);
		scene.Add<SphereCollider>(bag).radius = 1.5f;
		scene.Add<BSTools>(bag).inv = scene.Add<InvDatabase>(bag);

		// The quick slot bar: ten slots, all open on this screen's width (the modifier spans them).
		GameObject bar = ItemsPart(scene, ref inv.quickSlotBar, "quickSlotBar");
		string barPath = Commands.PathOf(bar.transform);
		if (inv.quickSlots == null || inv.quickSlots.Count == 0)
		{
			inv.quickSlots = new List<GameObject>();
			for (int i = 0; i < 10; i++)
			{
				UIQuickStorageSlot slot = ItemsSlot<UIQuickStorageSlot>(scene, barPath + "/Slot" + (i + 1), quick, i);
				slot.equipment = equipment;
				scene.Add<UIEquip>(barPath + "/Slot" + (i + 1)).equipment = equipment;
				slot.transform.localPosition = new Vector3(i, 0, 0);
				inv.quickSlots.Add(slot.gameObject);
			}
			inv.quickslotTable = scene.Add<UITable>(barPath);
			inv.quickSlotModifier = scene.Object(barPath + "/Modifier");
			scene.Add<Collider>(barPath + "/Modifier");
			inv.quickSlotModifier.transform.localScale = new Vector3(200, 1, 1);
		}
		inv.quickSlotStorage = quick;
		// The pad's quick-access hints show with the pad hints (a pad connected, in game mode).
		HUDQuickAccess access = scene.Add<HUDQuickAccess>("HUD/Pad Hints");
		access.imageA = ItemsHint(scene, "A");
		access.imageB = ItemsHint(scene, "B");
		access.imageX = ItemsHint(scene, "X");
		access.imageY = ItemsHint(scene, "Y");
		access.imageSelect = ItemsHint(scene, "Select");

		// The backpack on the inventory page: the first row open, three rows to buy.
		GameObject page = ItemsPart(scene, ref inv.invInventory, "invInventory");
		ItemsStorage(scene, Commands.PathOf(page.transform), backpack, ref inv.playerLockedRows);
		GameObject pet = ItemsPart(scene, ref inv.invPetStorage, "invPetStorage", true);
		ItemsStorage(scene, Commands.PathOf(pet.transform), null, ref inv.petLockedRows);

		// What the player wears, on the player page; a tap takes it off.
		GameObject worn = ItemsPart(scene, ref inv.invPlayerSlots, "invPlayerSlots");
		List<UIPlayerPanelSlot> panel = new List<UIPlayerPanelSlot>();
		for (InvBaseItem.Slot s = InvBaseItem.Slot.Hat; s <= InvBaseItem.Slot.Ring; s++)
		{
			UIPlayerPanelSlot slot = ItemsSlot<UIPlayerPanelSlot>(scene, Commands.PathOf(worn.transform) + "/" + s, null, 0);
			slot.bodySlot = s;
			slot.equipment = equipment;
			slot.collector = collector;
			panel.Add(slot);
		}
		collector.playerPanelSlots = panel.ToArray();

		// What is dropped on death is named on the die panel.
		GameObject die = ItemsPart(scene, ref inv.dieGameObject, "dieGameObject", true);
		string diePath = Commands.PathOf(die.transform);
		collector.dropItemLabels = new[] { scene.Add<UILabel>(diePath + "/Dropped1"), scene.Add<UILabel>(diePath + "/Dropped2"), scene.Add<UILabel>(diePath + "/Dropped3") };
		collector.deathButton = scene.Add<UILabel>(diePath + "/Revive/Label");

		// The crafting stations: their cells are kept per block (LoadData), their pages show them.
		ItemsGrid<CraftingOutputSlot>(scene, ItemsPart(scene, ref inv.invCraftTable, "invCraftTable", true), ItemsStation(scene, ref inv.craftTableStorage, "CraftTable", 9), RecipeManager.Category.Table, collector);
		ItemsGrid<CraftingOutputSlot>(scene, ItemsPart(scene, ref inv.invColoringBlock, "invColoringBlock", true), ItemsStation(scene, ref inv.coloringStorage, "Coloring", 9), RecipeManager.Category.Coloring, collector);
		GameObject anvil = null, chest = null;
		ItemsGrid<RepairSlot>(scene, ItemsPart(scene, ref inv.invAnvil, "invAnvil", true), ItemsStation(scene, ref anvil, "Anvil", 9), RecipeManager.Category.Anvil, collector);
		// The chest's three rows, kept per chest block: the block loads them as it opens.
		FurnaceItemStorage chestCells = ItemsStation(scene, ref chest, "Chest", 27);
		string chestPath = Commands.PathOf(ItemsPart(scene, ref inv.invChest, "invChest", true).transform);
		for (int i = 0; i < 27; i++)
			ItemsSlot<UIItemSlot>(scene, chestPath + "/Slot" + (i + 1), chestCells, i);
		scene.Add<StationBlock>("Blocks/Chest").cells = chestCells;

		MasterDatabase master = scene.Add<MasterDatabase>("Terrain");
		master.furnaceOutput = ItemsTimedStation(scene, ItemsPart(scene, ref inv.invFurnace, "invFurnace", true), "Furnace", RecipeManager.Category.Furnace, collector);
		master.cauldronOutput = ItemsTimedStation(scene, ItemsPart(scene, ref inv.invCauldron, "invCauldron", true), "Cauldron", RecipeManager.Category.Cauldron, collector);

		// The recipe book: a tab per station; the list shows the station's recipes, locked ones as locked.
		GameObject bookWindow = inv.recipeBookGo != null ? inv.recipeBookGo : (inv.recipeBookGo = scene.Hide("UI Root/RecipeBook"));
		string bookPath = Commands.PathOf(bookWindow.transform);
		inv.recipeBookStandard = ItemsTab(scene, bookPath + "/Tabs/Table", inv, "ShowRecipeBookStandard");
		inv.recipeBookFurnace = ItemsTab(scene, bookPath + "/Tabs/Furnace", inv, "ShowRecipeBookFurnace");
		inv.recipeBookCauldron = ItemsTab(scene, bookPath + "/Tabs/Cauldron", inv, "ShowRecipeBookCauldron");
		inv.recipeBookAnvil = ItemsTab(scene, bookPath + "/Tabs/Anvil", inv, "ShowRecipeBookAnvil");
		inv.recipeBookColoring = ItemsTab(scene, bookPath + "/Tabs/Coloring", inv, "ShowRecipeBookColoring");
		// The list is filled just before the book opens, so it stays active beside the book.
		if (inv.recipeBookManager == null)
			inv.recipeBookManager = scene.Add<RecipeBookManager>("UI Root/RecipeList");
		RecipeBook book = scene.Add<RecipeBook>(Commands.PathOf(inv.recipeBookManager.transform) + "/Recipes");
		scene.Add<UITable>(Commands.PathOf(book.transform));
		inv.recipeBookManager.book = book;
		book.inventory = collector;
		book.template = scene.Prefab("RecipeTemplate");
		DisplayRecipe display = scene.Add<DisplayRecipe>("RecipeTemplate");
		scene.Add<UIPanel>("RecipeTemplate");
		display.nameLabel = scene.Add<UILabel>("RecipeTemplate/Name");
		display.ingredientsLabel = scene.Add<UILabel>("RecipeTemplate/Ingredients");
		display.itemButton = scene.Add<UIAutoButtonKey>("RecipeTemplate/Item");
		display.purchaseButton = scene.Add<UIAutoButtonKey>("RecipeTemplate/Purchase");
		book.lockedTemplate = scene.Prefab("LockedRecipeTemplate");
		scene.Add("LockedRecipeTemplate", "DisplayLockedRecipe", "UIAutoButtonKey");
		scene.Object("LockedRecipeTemplate").GetComponent<DisplayLockedRecipe>().nameLabel = scene.Add<UILabel>("LockedRecipeTemplate/Name");

		// Mining may drop a diamond, iron ore or coal where the block was.
		ItemDropLoot mine = scene.Add<ItemDropLoot>("DiamondMineDrop");
		scene.Tag("DiamondMineDrop", "DiamondMineDrop");
		mine.drops = new[] { ItemsLootDrop(scene, "Diamond", 0.05f), ItemsLootDrop(scene, "Iron Ore", 0.3f), ItemsLootDrop(scene, "Coal Ore", 0.3f) };
	}

	static GameObject ItemsHint(SceneBuilder scene, string button)
	{
		scene.Add<UILabel>("HUD/Quick Access/" + button).text = button;
		return scene.Hide("HUD/Quick Access/" + button);
	}

	static LootDrop ItemsLootDrop(SceneBuilder scene, string item, float chance)
	{
		LootDrop drop = new LootDrop();
		drop.prefab = ItemsLootPrefab(scene, item + " Loot", item);
		drop.chance = chance;
		return drop;
	}

	/// <summary>The inventory's object for that field: the one set already, else the child the scene gives it.</summary>
	static GameObject ItemsPart(SceneBuilder scene, ref GameObject field, string name, bool hidden = false)
	{
		if (field == null)
			field = hidden ? scene.Hide("UI Root/Settings/" + name) : scene.Object("UI Root/Settings/" + name);
		return field;
	}

	/// <summary>A slot on screen showing cell index of storage, with its icon and count.</summary>
	static T ItemsSlot<T>(SceneBuilder scene, string path, ItemStorage storage, int index) where T : UIItemSlot
	{
		T slot = scene.Add<T>(path);
		slot.storage = storage;
		slot.slot = index;
		slot.icon = scene.Add<UISprite>(path + "/Icon");
		slot.label = scene.Add<UILabel>(path + "/Count");
		scene.Add<Collider>(path);
		return slot;
	}

	/// <summary>A storage page: 36 slots, covers over the three rows to buy and their buy buttons.</summary>
	static void ItemsStorage(SceneBuilder scene, string path, InventoryStorage storage, ref StorageLockedRows lockedRows)
	{
		scene.Add<UIItemStorage>(path).storage = storage;
		for (int i = 0; i < 36; i++)
			ItemsSlot<UIItemSlot>(scene, path + "/Slot" + (i + 1), storage, i);
		lockedRows = scene.Add<StorageLockedRows>(path);
		lockedRows.storage = storage;
		ABTestingStorageExperiment rows = scene.Add<ABTestingStorageExperiment>(path);
		rows.variant = new StorageRowPurchase[3];
		lockedRows.rows = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			string row = path + "/LockedRow" + (i + 2);
			lockedRows.rows[i] = scene.Object(row);
			rows.variant[i] = scene.Add<StorageRowPurchase>(row + "/Buy");
			rows.variant[i].storage = storage;
			rows.variant[i].variantName = "Inventory Row " + (i + 2);
			scene.Add<Collider>(row + "/Buy");
			scene.Add<UILabel>(row + "/Buy/Cost").text = rows.variant[i].cost.ToString();
		}
	}

	/// <summary>The cells of a station, kept per block; the inventory's field gets them when unset.</summary>
	static FurnaceItemStorage ItemsStation(SceneBuilder scene, ref GameObject field, string name, int size)
	{
		if (field == null)
			field = scene.Object("Stations/" + name);
		FurnaceItemStorage storage = scene.Add<FurnaceItemStorage>(Commands.PathOf(field.transform));
		storage.storageName = name;
		storage.size = size;
		return storage;
	}

	/// <summary>A crafting page: cells Grid1..9 of storage, and an Output making the category's recipes.</summary>
	static void ItemsGrid<T>(SceneBuilder scene, GameObject page, ItemStorage storage, RecipeManager.Category category, InventoryCollector collector) where T : CraftingOutputSlot
	{
		string path = Commands.PathOf(page.transform);
		for (int i = 0; i < 9; i++)
			ItemsSlot<UIItemSlot>(scene, path + "/Grid" + (i + 1), storage, i);
		T output = ItemsSlot<T>(scene, path + "/Output", null, 0);
		output.recipeManager = scene.Add<RecipeManager>(path + "/Output");
		output.recipeManager.category = category;
		output.input = storage;
		output.inventoryCollector = collector;
	}

	/// <summary>
	/// A furnace or cauldron page: the ingredient cell, the fuel cell, the timed output with its
	/// progress, and the speed-up button with its own time and cost.
	/// </summary>
	static CraftingOutputSlotSpeedUp ItemsTimedStation(SceneBuilder scene, GameObject page, string name, RecipeManager.Category category, InventoryCollector collector)
	{
		string path = Commands.PathOf(page.transform);
		GameObject cells = null;
		FurnaceItemStorage storage = ItemsStation(scene, ref cells, name, 2);
		ItemsSlot<UIItemSlot>(scene, path + "/Input", storage, 0);
		UICraftingSlotTimed fuel = ItemsSlot<UICraftingSlotTimed>(scene, path + "/Fuel", storage, 1);
		CraftingOutputSlotSpeedUp output = ItemsSlot<CraftingOutputSlotSpeedUp>(scene, path + "/Output", storage, 0);
		RecipeExperimentManager recipes = scene.Add<RecipeExperimentManager>(path + "/Output");
		recipes.category = category;
		output.recipeManager = recipes;
		output.inventoryCollector = collector;
		output.input = storage;
		output.width = 1;
		output.storage = storage;
		output.timedSlot = fuel;
		output.timedFill = scene.Add<UITimedFill>(path + "/Output/Progress");
		output.timedFill.fill = scene.Add<UISprite>(path + "/Output/Progress/Fill");
		output.timedFill.label = scene.Add<UILabel>(path + "/Output/Progress/Time");
		output.timedFill.enabled = false;
		PurchaseSpeedUp speedUp = scene.Add<PurchaseSpeedUp>(path + "/SpeedUp");
		scene.Add<Collider>(path + "/SpeedUp");
		speedUp.costLabel = scene.Add<UILabel>(path + "/SpeedUp/Cost");
		speedUp.displayTime = scene.Add<UIDisplayTime>(path + "/SpeedUp/Time");
		speedUp.displayTime.label = scene.Add<UILabel>(path + "/SpeedUp/Time/Label");
		speedUp.enabled = false;
		output.speedUp = speedUp;
		return output;
	}

	/// <summary>A recipe book tab: checked in the tabs' radio group, its button tells the inventory which station to show.</summary>
	static UICheckbox ItemsTab(SceneBuilder scene, string path, Inventory inv, string function)
	{
		UICheckbox tab = scene.Add<UICheckbox>(path);
		tab.radioButtonRoot = scene.Object(path).transform.parent;
		tab.startsChecked = false;
		tab.functionName = string.Empty;
		UIButtonMessage button = scene.Add<UIButtonMessage>(path);
		button.target = inv.gameObject;
		button.functionName = function;
		scene.Add<Collider>(path);
		return tab;
	}

	/// <summary>A loot prefab: it falls with its motor and is picked up by the player near it.</summary>
	static GameObject ItemsLootPrefab(SceneBuilder scene, string name, string item)
	{
		GameObject loot = scene.Prefab(name);
		scene.Add<AABBCharacterController>(name);
		ItemMotor motor = scene.Add<ItemMotor>(name);
		motor.velocity = new Vector3(1, 2, 0);
		Loot pickup = scene.Add<Loot>(name);
		pickup.itemName = item;
		pickup.countLabel = scene.Add<UILabel>(name + "/Count");
		return loot;
	}
}

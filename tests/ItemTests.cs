/*
 * Covers storage, crafting stations, furnace smelting, the recipe book, loot and pickup in
 * PlayingMobile. Collector looks up the player's InventoryCollector on each use, so it still works
 * after Engine.LoadScene reloads the scene in mid-test. Tests mix direct calls on it (Collect,
 * Consume, Remove, DropLoot) with UI scripts, where "send Player Drag" picks up a slot and the
 * next "click" drops it. LoadFurnace is shared setup for the two furnace tests. Reloads check that
 * held items, bought rows and chest contents are kept.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 10 to 12: items and storage, crafting, loot and pickup.
public class ItemTests
{
	const string Furnace = "UI Root/Inventory Window/Furnace";
	const string Backpack = "UI Root/Inventory Window/Inventory";

	static InventoryCollector Collector => GameObject.Find("Player/Inventory").GetComponent<InventoryCollector>();

	[Fact]
	public void DugBlockGoesToAQuickSlotThatHoldsAndUsesItAndTheCharacterKeepsIt()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// The 1.2 s wait lets the dug stone land in Slot1; clicking that slot makes the stone
			// the held weapon.
			play.Do("wait 1", "send Player/Digger Dig", "wait 1.2", "click UI Root/Quick Slots/Slot1", "wait 0.1", "show UI Root/Quick Slots");
			Assert.Equal("Stone", Collector.weapon.name);
			Engine.LoadScene("PlayingMobile");
			play.Do("wait 1");
			Assert.Equal(1, Collector.Count("Stone", 0));
			Assert.Equal("Stone", Collector.weapon.name);
			// Using the held item (a block placed) takes a unit from its slot; the last one empties the hand.
			play.Do("send Player Place", "wait 0.1");
			Assert.Equal(0, Collector.Count("Stone", 0));
			Assert.Null(Collector.weapon);
		}
	}

	[Fact]
	public void CollectMergesSameItemAndDataElseTakesAFreeOpenSlotElseIsRefused()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 1");
			// 10 quick slots and the backpack's open row of 9; its three locked rows take nothing.
			for (byte data = 0; data < 19; data++)
				Assert.True(Collector.Collect("Dirt", data, 1));
			// Data 19 would need a twentieth slot and is refused. Two more of data 0 merge into
			// its stack, giving 3.
			Assert.False(Collector.Collect("Dirt", 19, 1));
			Assert.True(Collector.Collect("Dirt", 0, 2));
			Assert.Equal(3, Collector.Count("Dirt", 0));
			// All open slots are now taken; the locked rows are not counted as empty.
			Assert.Equal(0, Collector.EmptyCount());
		}
	}

	[Fact]
	public void ConsumeTakesUnitsAndRemoveTakesStacksAcrossSlots()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 1");
			Collector.Collect("Dirt", 0, 3);
			Collector.Collect("Dirt", 1, 4);
			// Data -1 matches any data. Five units take the 3 of data 0, then 2 of the 4 of data
			// 1, leaving 2, so 3 more cannot be consumed.
			Assert.True(Collector.Consume("Dirt", -1, 5));
			Assert.Equal(0, Collector.Count("Dirt", 0));
			Assert.Equal(2, Collector.Count("Dirt", 1));
			Assert.False(Collector.CanConsume("Dirt", -1, 3));

			// A tool's count is uses (60 a stack): a full top stack takes more, a partial one only whole stacks.
			Collector.Collect("Dig", 0, 60);
			Collector.Collect("Dig", 0, 30);
			// 60 then 30 make two stacks. The 10 does not top up the partial 30 and starts a third
			// stack.
			Assert.Equal(2, Collector.Count("Dig", 0));
			Collector.Collect("Dig", 0, 10);
			Assert.Equal(3, Collector.Count("Dig", 0));
			// Removing 2 takes the stacks of 60 and 30. The stack of 10 is left, which is why its
			// durability reads 10.
			Collector.Remove("Dig", 0, 2);
			Assert.Equal(1, Collector.Count("Dig", 0));
			Assert.Equal(10, Collector.CurrentDurability("Dig", 0));
			Assert.False(Collector.CanRemove("Dig", 0, 2));
		}
	}

	[Fact]
	public void LockedRowOpensWhenBoughtAndStaysOpenAfterARestart()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// With no diamonds, buying the locked row opens Charge Options instead.
			play.Do("wait 1", "press Inventory", "wait 0.1", "click " + Backpack + "/LockedRow2/Buy", "wait 0.1");
			Assert.NotNull(GameObject.Find("UI Root/Charge Options"));
			DiamondManager.Award(50);
			play.Do("press Exit", "wait 0.1", "press Inventory", "wait 0.1", "click " + Backpack + "/LockedRow2/Buy", "wait 0.1");
			// The 50 awarded diamonds are all spent on the row.
			Assert.Equal(0, DiamondManager.value);
			Assert.Null(GameObject.Find(Backpack + "/LockedRow2"));
			Engine.LoadScene("PlayingMobile");
			play.Do("wait 1", "press Inventory", "wait 0.1");
			Assert.Null(GameObject.Find(Backpack + "/LockedRow2"));
			Assert.NotNull(GameObject.Find(Backpack + "/LockedRow3"));
			// After the reload, 10 quick slots plus two open rows of 9 are empty: 10 + 18.
			Assert.Equal(10 + 18, Collector.EmptyCount());
		}
	}

	[Fact]
	public void DragOnTheCraftTablesOutputCraftsOnceIntoTheHand()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			const string Table = "UI Root/Inventory Window/Craft Table";
			play.Do("wait 1");
			Collector.Collect("Planks", 0, 2);
			// Two drags from Slot1 lay one plank each in Grid1 and Grid4. Dragging Output into
			// Slot5 crafts once, using both planks for 4 sticks.
			play.Do("click Blocks/Crafting Table", "wait 0.1", "send Player Drag UI Root/Quick Slots/Slot1", "click " + Table + "/Grid1",
				"send Player Drag UI Root/Quick Slots/Slot1", "click " + Table + "/Grid4", "send Player Drag " + Table + "/Output", "click UI Root/Quick Slots/Slot5");
			Assert.Equal(4, Collector.Count("Stick", 0));
			Assert.Equal(0, Collector.Count("Planks", 0));
			// With no planks left there is no Output, and dragging it leaves nothing in
			// UIItemSlot.draggedItem.
			Assert.DoesNotContain("Output", play.Do("send Player Drag " + Table + "/Output", "wait 0.1", "show " + Table));
			Assert.Null(UIItemSlot.draggedItem);
		}
	}

	/// <summary>Two iron ore and a coal (five minutes of fire) laid into the furnace from the quick slots.</summary>
	static void LoadFurnace(Play play)
	{
		play.Do("wait 1");
		Collector.Collect("Iron Ore", 0, 2);
		Collector.Collect("Coal Ore", 0, 1);
		play.Do("click Blocks/Furnace", "wait 0.1", "send Player Drag UI Root/Quick Slots/Slot1", "click " + Furnace + "/Input",
			"send Player Drag UI Root/Quick Slots/Slot1", "click " + Furnace + "/Input", "send Player Drag UI Root/Quick Slots/Slot2", "click " + Furnace + "/Fuel", "wait 0.5");
	}

	[Fact]
	public void SpeedUpFinishesTheSmeltingForDiamondsOrOpensTheDiamondShop()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			LoadFurnace(play);
			string loaded = play.Do("show " + Furnace);
			// The time pattern allows 02:00 or any 01:5x, since seconds may tick before the show.
			Assert.Contains(Furnace + "/SpeedUp/Cost: 4", loaded);
			Assert.Matches(@"/SpeedUp/Time/Label: (02:00|01:5\d)\n", loaded);
			play.Do("click " + Furnace + "/SpeedUp", "wait 0.1");
			Assert.NotNull(GameObject.Find("UI Root/Charge Options"));
			// Ten diamonds cover the cost of 4, leaving 6, and the smelt finishes at once with 2
			// iron bars.
			DiamondManager.Award(10);
			string shown = play.Do("press Exit", "wait 0.1", "click Blocks/Furnace", "wait 0.1", "click " + Furnace + "/SpeedUp", "wait 0.1", "click " + Furnace + "/Output", "wait 0.1", "show " + Furnace);
			Assert.Equal(2, Collector.Count("Iron Bar", 0));
			Assert.Equal(6, DiamondManager.value);
			// Nothing is left to speed up: no cost and no time left show.
			Assert.DoesNotContain("SpeedUp/", shown);
			Assert.DoesNotContain("Progress/", shown);
		}
	}

	[Fact]
	public void SmeltingGoesOnWhileTheFurnaceIsClosed()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			LoadFurnace(play);
			play.Do("click " + Furnace + "/Output", "press Exit", "wait 0.1");
			Assert.Equal(0, Collector.Count("Iron Bar", 0));
			// Three minutes pass with the window closed: both one-minute batches are done.
			FurnaceItemStorage cells = GameObject.Find("Stations/Furnace").GetComponent<FurnaceItemStorage>();
			// Moving start back three minutes makes three minutes count as elapsed when the
			// furnace is opened again.
			cells.start = cells.start.AddMinutes(-3);
			play.Do("click Blocks/Furnace", "wait 0.1", "click " + Furnace + "/Output", "wait 0.1");
			Assert.Equal(2, Collector.Count("Iron Bar", 0));
			// Fuel burns only while ore smelts. Two one-minute batches use 2 of the coal's 5
			// minutes, leaving 3.
			Assert.Equal(3, cells.burnLeft);
		}
	}

	[Fact]
	public void RecipeBookListsEachStationsRecipesLockedOnesUntilUnlocked()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			string table = play.Do("wait 1", "press Recipe Book", "wait 0.1", "show UI Root/RecipeList");
			Assert.Contains("a_recipe/Name: Planks x4", table);
			Assert.Contains("z_recipe/Name: Locked", table);
			// The Furnace tab lists only furnace recipes: no planks, with its own locked entry.
			string furnace = play.Do("click UI Root/Recipe Book/Tabs/Furnace", "wait 0.1", "show UI Root/RecipeList");
			Assert.Contains("Name: Iron Bar", furnace);
			Assert.DoesNotContain("Planks", furnace);
			Assert.Contains("z_recipe/Name: Locked", furnace);
			RecipeManager.Recipes(RecipeManager.Category.Furnace).Find(r => r.name == "Unobtainium Bar").Unlock();
			// Switching tabs away and back rebuilds the list, so the newly unlocked recipe appears
			// and nothing shows as locked.
			furnace = play.Do("click UI Root/Recipe Book/Tabs/Table", "wait 0.1", "click UI Root/Recipe Book/Tabs/Furnace", "wait 0.1", "show UI Root/RecipeList");
			Assert.Contains("Name: Unobtainium Bar", furnace);
			Assert.DoesNotContain("Locked", furnace);
		}
	}

	[Fact]
	public void AnvilAndColoringBlockCraftInTheirCellsAndTheChestKeepsItsItemsOverAReload()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			const string anvil = "UI Root/Inventory Window/Anvil/", coloring = "UI Root/Inventory Window/Coloring Block/", slot = "send Player Drag UI Root/Quick Slots/Slot";
			play.Do("wait 1");
			Collector.Collect("Iron Bar", 0, 3);
			Collector.Collect("Stick", 0, 1);
			Collector.Collect("Coal Ore", 0, 2);
			// Iron bars from Slot1 fill Grid1 to Grid3 and the stick from Slot2 goes in Grid5,
			// giving an Iron Hammer. It then appears in the recipe book.
			play.Do("click Blocks/Anvil", "wait 0.1", slot + 1, "click " + anvil + "Grid1", slot + 1, "click " + anvil + "Grid2", slot + 1, "click " + anvil + "Grid3",
				slot + 2, "click " + anvil + "Grid5", "click " + anvil + "Output");
			Assert.Equal(1, Collector.Count("Iron Hammer", 0));
			Assert.Contains("Name: Iron Hammer", play.Do("press Recipe Book", "wait 0.1", "show UI Root/RecipeList"));
			// Coal from Slot3 alone in Grid1 of the Coloring Block gives Dye.
			play.Do("press Exit", "wait 0.1", "click Blocks/Coloring Block", "wait 0.1", slot + 3, "click " + coloring + "Grid1", "click " + coloring + "Output", "press Exit", "wait 0.1");
			Assert.Equal(1, Collector.Count("Dye", 0));
			// The remaining coal goes into the chest's first cell, which still holds it after the
			// reload.
			play.Do("click Blocks/Chest", "wait 0.1", slot + 3, "click UI Root/Inventory Window/Chest/Slot1", "press Exit", "wait 0.1");
			Engine.LoadScene("PlayingMobile");
			play.Do("wait 1", "click Blocks/Chest", "wait 0.1");
			Assert.Equal("Coal Ore", GameObject.Find("Stations/Chest").GetComponent<ItemStorage>()[0].item.name);
		}
	}

	[Fact]
	public void MiningDropsLootAroundTheBlockThatThePlayerPicksUp()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			ItemDropLoot mine = GameObject.FindWithTag("DiamondMineDrop").GetComponent<ItemDropLoot>();
			foreach (LootDrop drop in mine.drops)
				drop.chance = drop.prefab.GetComponent<Loot>().itemName == "Diamond" ? 1 : 0;
			string printed = play.Do("wait 1", "send Player/Digger Dig", "wait 1.2");
			Assert.Contains("Diamond Loot dropped!", printed);
			Assert.Contains("Picked up Diamond x1", printed);
			Assert.Equal(1, Collector.Count("Diamond", 0));
		}
	}

	[Fact]
	public void DroppedItemFallsSlidesToRestAndIsPickedUpNearThePlayer()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 1");
			// The bar falls from height 2 to rest between y 0 and 0.5, having slid past x 4.5.
			Collector.DropLoot(new Vector3(4, 2, 0), "Iron Bar", 0, 2, true);
			play.Do("wait 3");
			Loot bar = (Loot)UnityEngine.Object.FindObjectOfType(typeof(Loot));
			Vector3 rest = bar.transform.position;
			Assert.InRange(rest.y, 0f, 0.5f);
			Assert.True(rest.x > 4.5f);
			// A further second with no movement shows it is at rest, and it is not picked up while
			// the player is far away.
			play.Do("wait 1");
			Assert.True(Vector3.Distance(rest, bar.transform.position) < 0.001f);
			Assert.Equal(0, Collector.Count("Iron Bar", 0));
			// With the player one unit above it, pickup happens within 0.1 s and the Loot object
			// is destroyed.
			GameObject.Find("Player").transform.position = rest + Vector3.up;
			play.Do("wait 0.1");
			Assert.Equal(2, Collector.Count("Iron Bar", 0));
			Assert.True(bar == null);
		}
	}

	[Fact]
	public void LootDroppedIntoASolidBlockLandsAtThePlayerAndWaitsBeforePickup()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 1");
			// y -1 is inside a solid block, so the loot is set at the player's position less 0.5
			// on x and z. It is not taken after 1 s but is after 2.5 s.
			Collector.DropLoot(new Vector3(4, -1, 0), "Dirt", 0, 3, false);
			Loot dirt = (Loot)UnityEngine.Object.FindObjectOfType(typeof(Loot));
			Assert.Equal(GameObject.Find("Player").transform.position - new Vector3(0.5f, 0, 0.5f), dirt.transform.position);
			play.Do("wait 1");
			Assert.Equal(0, Collector.Count("Dirt", 0));
			play.Do("wait 1.5");
			Assert.Equal(3, Collector.Count("Dirt", 0));
		}
	}
}

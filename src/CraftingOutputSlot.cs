using UnityEngine;

/// <summary>
/// Shows what the ingredients laid out in input (width cells a row) make. Taking it crafts: a tap
/// crafts once into the inventory, a drag or hold crafts once into the hand. In a furnace or
/// cauldron the last input cell holds the fuel, which recipes name as Energy.
/// </summary>
public class CraftingOutputSlot : UIItemSlot
{
	public RecipeManager recipeManager;
	public InventoryCollector inventoryCollector;
	public ItemStorage input;
	public int width = 3;

	public override InvGameItem observedItem
	{
		get
		{
			IRecipe recipe = getRecipe();
			return recipe == null ? null : recipe.result;
		}
	}

	protected InvGameItem[,] GetItemArray()
	{
		int size = input == null ? 0 : input.size;
		InvGameItem[,] items = new InvGameItem[(size + width - 1) / width, width];
		for (int i = 0; i < size; i++)
			items[i / width, i % width] = input[i].item;
		return items;
	}

	/// <summary>
	/// Stands an Energy item in place of the fuel cell, as many as the fuel units, one more while
	/// fuel taken is still burning.
	/// </summary>
	protected void ConvertToEnergy(InvGameItem[,] items)
	{
		if (recipeManager.category != RecipeManager.Category.Furnace && recipeManager.category != RecipeManager.Category.Cauldron)
			return;
		int size = input == null ? 0 : input.size;
		if (size == 0)
			return;
		int row = (size - 1) / width, col = (size - 1) % width;
		InvGameItem fuel = items[row, col];
		FurnaceItemStorage furnace = input as FurnaceItemStorage;
		int energy = (fuel == null || fuel.baseItem.energy <= 0 ? 0 : fuel.count) + (furnace != null && furnace.burnLeft > 0 ? 1 : 0);
		items[row, col] = energy > 0 ? InvDatabase.CreateItem("Energy", 0, energy) : null;
	}

	public virtual IRecipe getRecipe()
	{
		if (recipeManager == null)
			return null;
		InvGameItem[,] items = GetItemArray();
		ConvertToEnergy(items);
		return recipeManager.search(new Recipe(items));
	}

	/// <summary>
	/// Takes the ingredients of count crafts and returns what they make, or null.
	/// </summary>
	protected virtual InvGameItem Craft(int count)
	{
		InvGameItem[,] items = GetItemArray();
		ConvertToEnergy(items);
		Recipe laidOut = new Recipe(items);
		IRecipe recipe = recipeManager.search(laidOut);
		if (recipe == null || recipe.MaxCraft(laidOut) < count)
			return null;
		recipe.Consume(laidOut, count);
		return InvDatabase.CreateItem(recipe.result.baseItem, recipe.result.data, recipe.result.count * count);
	}

	protected override InvGameItem Replace(InvGameItem item)
	{
		InvGameItem result = observedItem;
		if (result == null)
			return item;
		if (item == null)
			return Craft(1);
		if (item.baseItem == result.baseItem && item.data == result.data)
		{
			InvGameItem made = Craft(1);
			if (made != null)
				item.count += made.count;
		}
		return item;
	}

	public override void DragHalf()
	{
		GrabAll();
	}

	public override void DragOne()
	{
		GrabAll();
	}

	public override void OnDrag(Vector2 delta)
	{
		totalDrag += delta.sqrMagnitude;
		if (totalDrag >= 200f)
			GrabAll();
	}

	public override void OnLeftClick()
	{
		InvGameItem result = observedItem;
		if (result != null && inventoryCollector != null && inventoryCollector.CanCollect(result))
		{
			inventoryCollector.Collect(Craft(1));
			NGUITools.PlaySound(placeSound);
		}
	}
}

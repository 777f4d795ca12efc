using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The recipes of one crafting station, read once from Resources/Recipes, one a line:
/// category, result, whole items made, minutes, diamonds per minute of speed-up, locked (1/0),
/// then the grid, rows split by '/', cells by ';', a cell "Name", "Name*count" or "-" for empty.
/// </summary>
public class RecipeManager : MonoBehaviour
{
	public enum Category
	{
		Table,
		Furnace,
		Cauldron,
		Anvil,
		Coloring,
	}

	public Category category;

	static Dictionary<Category, List<Recipe>> all;

	public List<Recipe> recipes
	{
		get
		{
			return Recipes(category);
		}
	}

	public static List<Recipe> Recipes(Category category)
	{
		if (all == null)
			Load();
		List<Recipe> list;
		if (!all.TryGetValue(category, out list))
			all[category] = list = new List<Recipe>();
		return list;
	}

	static void Load()
	{
		all = new Dictionary<Category, List<Recipe>>();
		foreach (string[] f in Helper.ReadTable("Recipes"))
		{
			string[] rows = f[6].Split('/');
			int width = 0;
			foreach (string r in rows)
				width = Mathf.Max(width, r.Split(';').Length);
			InvGameItem[,] grid = new InvGameItem[rows.Length, width];
			for (int r = 0; r < rows.Length; r++)
			{
				string[] cells = rows[r].Split(';');
				for (int c = 0; c < cells.Length; c++)
				{
					string[] cell = cells[c].Trim().Split('*');
					if (cell[0] != "-")
						grid[r, c] = InvDatabase.CreateItem(cell[0], 0, cell.Length > 1 ? int.Parse(cell[1]) : 1);
				}
			}
			InvGameItem result = InvDatabase.CreateItem(f[1].Trim(), 0, 1);
			result.count = int.Parse(f[2]) * result.durability;
			Recipe recipe = new Recipe(grid, result);
			recipe.category = (Category)Enum.Parse(typeof(Category), f[0].Trim());
			recipe.minutes = int.Parse(f[3]);
			recipe.cost = int.Parse(f[4]);
			recipe.lockedAtStart = f[5].Trim() == "1";
			Recipes(recipe.category).Add(recipe);
		}
	}

	/// <summary>
	/// The first unlocked recipe that the laid out items make, or null.
	/// </summary>
	public IRecipe search(Recipe items)
	{
		foreach (Recipe recipe in recipes)
		{
			if (!recipe.locked && recipe.Matches(items))
				return recipe;
		}
		return null;
	}

	/// <summary>
	/// The recipe of that name, locked ones too unless onlyUnlocked.
	/// </summary>
	public Recipe search(string name, bool onlyUnlocked)
	{
		foreach (Recipe recipe in recipes)
		{
			if (recipe.name == name && (!onlyUnlocked || !recipe.locked))
				return recipe;
		}
		return null;
	}
}

using UnityEngine;

/// <summary>
/// A grid of ingredients and what it makes. Grids match wherever they sit in the crafting grid:
/// both are cut to the cells in use, then each cell must hold the same item with at least the
/// recipe's count. A recipe locked in the table stays locked until Unlock, per character.
/// </summary>
public class Recipe : IRecipe
{
	public string name;
	public RecipeManager.Category category;
	public InvGameItem[,] ingredients;
	public int minutes;
	public int cost;
	public bool lockedAtStart;
	InvGameItem mResult;

	public Recipe(InvGameItem[,] ingredients)
	{
		this.ingredients = ingredients;
	}

	public Recipe(InvGameItem[,] ingredients, InvGameItem result) : this(ingredients)
	{
		mResult = result;
		name = result.name;
	}

	/// <summary>
	/// A new item each time, so a slot may keep and change what it gets.
	/// </summary>
	public InvGameItem result
	{
		get
		{
			return InvDatabase.CreateItem(mResult);
		}
	}

	string Key
	{
		get
		{
			return "Recipe_" + category + "_" + name;
		}
	}

	public bool locked
	{
		get
		{
			return lockedAtStart && CharPrefs.Current().GetInt(Key, 0) == 0;
		}
	}

	public void Unlock()
	{
		CharPrefs.Current().SetInt(Key, 1);
		CharPrefs.Current().Save();
	}

	/// <summary>
	/// Row and column of the first used cell, and the size of the used block.
	/// </summary>
	void Bounds(out int row, out int col, out int rows, out int cols)
	{
		int r0 = int.MaxValue, c0 = int.MaxValue, r1 = -1, c1 = -1;
		for (int r = 0; r < ingredients.GetLength(0); r++)
		{
			for (int c = 0; c < ingredients.GetLength(1); c++)
			{
				if (ingredients[r, c] != null && ingredients[r, c].count > 0)
				{
					r0 = Mathf.Min(r0, r);
					c0 = Mathf.Min(c0, c);
					r1 = Mathf.Max(r1, r);
					c1 = Mathf.Max(c1, c);
				}
			}
		}
		row = r0;
		col = c0;
		rows = r1 - r0 + 1;
		cols = c1 - c0 + 1;
	}

	InvGameItem At(int row, int col)
	{
		InvGameItem item = ingredients[row, col];
		return item != null && item.count > 0 ? item : null;
	}

	public bool Matches(Recipe items)
	{
		int row, col, rows, cols, iRow, iCol, iRows, iCols;
		Bounds(out row, out col, out rows, out cols);
		items.Bounds(out iRow, out iCol, out iRows, out iCols);
		if (rows <= 0 || rows != iRows || cols != iCols)
			return false;
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < cols; c++)
			{
				InvGameItem want = At(row + r, col + c);
				InvGameItem have = items.At(iRow + r, iCol + c);
				if (want == null || have == null)
				{
					if (want != have)
						return false;
				}
				else if (want.baseItem != have.baseItem || want.data != have.data || have.count < want.count)
					return false;
			}
		}
		return true;
	}

	public int MaxCraft(Recipe items)
	{
		int row, col, rows, cols, iRow, iCol, iRows, iCols;
		Bounds(out row, out col, out rows, out cols);
		items.Bounds(out iRow, out iCol, out iRows, out iCols);
		int max = int.MaxValue;
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < cols; c++)
			{
				InvGameItem want = At(row + r, col + c);
				if (want != null)
					max = Mathf.Min(max, items.At(iRow + r, iCol + c).count / want.count);
			}
		}
		return max == int.MaxValue ? 0 : max;
	}

	public void Consume(Recipe items, int count)
	{
		int row, col, rows, cols, iRow, iCol, iRows, iCols;
		Bounds(out row, out col, out rows, out cols);
		items.Bounds(out iRow, out iCol, out iRows, out iCols);
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < cols; c++)
			{
				InvGameItem want = At(row + r, col + c);
				if (want != null)
					items.At(iRow + r, iCol + c).count -= want.count * count;
			}
		}
	}
}

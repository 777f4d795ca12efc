using UnityEngine;

/// <summary>
/// The recipe book's tabs: Set shows the recipes of one station (the index of RecipeManager's
/// categories) in the book.
/// </summary>
public class RecipeBookManager : MonoBehaviour
{
	public RecipeBook book;

	public void Set(int index)
	{
		book.LoadRecipes(RecipeManager.Recipes((RecipeManager.Category)index));
	}
}

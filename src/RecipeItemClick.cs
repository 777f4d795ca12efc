using UnityEngine;

/// <summary>
/// An item picture that shows the item's description when tapped.
/// </summary>
public class RecipeItemClick : MonoBehaviour
{
	public RecipeItemDescription description;

	InvGameItem item;
	Color color;
	Recipe recipe;
	bool showCount;

	public void PassItem(InvGameItem item, Color color, Recipe recipe, bool showCount)
	{
		this.item = item;
		this.color = color;
		this.recipe = recipe;
		this.showCount = showCount;
	}

	void OnClick()
	{
		if (item != null && description != null)
			description.Initialize(item, color, recipe, showCount);
	}
}

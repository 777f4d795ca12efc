using UnityEngine;

/// <summary>
/// A recipe not yet unlocked: shown as locked, with its name only when showName.
/// </summary>
public class DisplayLockedRecipe : MonoBehaviour
{
	public UILabel nameLabel;

	public void ShowRecipe(Recipe recipe, bool showName)
	{
		nameLabel.text = showName ? T.UI("Locked") + ": " + recipe.result.itemName : T.UI("Locked");
	}
}

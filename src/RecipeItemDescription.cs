using UnityEngine;

/// <summary>
/// The tooltip of an item: its name in the given colour and its count when asked. recipe is the
/// recipe the item was picked from, when there is one.
/// </summary>
public class RecipeItemDescription : MonoBehaviour
{
	public UISprite icon;
	public UILabel nameLabel;
	public UILabel infoLabel;

	public void Initialize(InvGameItem item, Color color, Recipe recipe, bool showCount)
	{
		gameObject.SetActive(true);
		if (icon != null)
			icon.spriteName = item.iconName;
		nameLabel.text = item.itemName;
		nameLabel.color = color;
		if (infoLabel != null)
			infoLabel.text = showCount && item.count > 0 ? "x " + item.count : string.Empty;
	}
}

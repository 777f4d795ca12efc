using UnityEngine;
using System.Text;

/// <summary>
/// One recipe in the book or as a reward: what it makes and its ingredients, each with how many
/// the inventory holds when one is given. A VIP-locked recipe shows its purchase button.
/// </summary>
public class DisplayRecipe : MonoBehaviour
{
	public UISprite icon;
	public UILabel nameLabel;
	public UILabel ingredientsLabel;
	public UIAutoButtonKey[] topButtons;
	public UIAutoButtonKey[] bottomButtons;
	public UIAutoButtonKey itemButton;
	public UIAutoButtonKey purchaseButton;

	public void ShowRecipe(Recipe recipe, InventoryCollector inventory, bool vipLock)
	{
		InvGameItem result = recipe.result;
		if (icon != null)
			icon.spriteName = result.iconName;
		nameLabel.text = result.itemName + (result.stackCount > 1 ? " x" + result.stackCount : string.Empty);
		StringBuilder text = new StringBuilder();
		foreach (InvGameItem item in recipe.ingredients)
		{
			if (item == null)
				continue;
			text.Append(item.count).Append(' ').Append(item.itemName);
			if (inventory != null && item.name != "Energy")
				text.Append(" (").Append(inventory.Count(item.name, item.data)).Append(')');
			text.Append('\n');
		}
		ingredientsLabel.text = text.ToString().TrimEnd('\n');
		if (purchaseButton != null)
			purchaseButton.gameObject.SetActive(vipLock);
	}
}

using UnityEngine;

// This is used for displaying the individual items the player will need to
// gather to complete a certain action. The required items are listed inside 
// the quest action.
public class QuestItemDisplay : MonoBehaviour
{
	public RecipeItemDescription info;
	public InvGameItem item;
	public Color color;
	
	public UISprite icon;
	public UILabel count;

	public void Activate()
	{
		icon.atlas = item.iconAtlas;
		icon.spriteName = item.iconName;
		icon.color = color;
		// Counts of zero or less show no text, so only items with a positive count get an "x N"
		// label.
		count.text = item.count > 0 ? "x " + item.count.ToString() : string.Empty;
	}
	
	void OnItemClick()
	{
		// NGUI sends OnItemClick by message, so this is called by name and must keep it.
		info.Initialize(item, color, null, true);
	}
}

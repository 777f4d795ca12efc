using UnityEngine;

/// <summary>
/// A recipe of a crafting station, with its ingredients.
/// </summary>
public class QuestRecipe : QuestDrawable
{
	private QuestXml.Recipe recipeXml;

	public QuestRecipe(QuestXml.Recipe recipeXml) : base(recipeXml)
	{
		this.recipeXml = recipeXml;
	}

	protected override GameObject Make(Transform parent)
	{
		return AddRecipe(parent, recipeXml.name, recipeXml.type);
	}
}

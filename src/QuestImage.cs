/*
 * Make copies the shared image prefab under the parent and sets its sprite's name, its XML colour
 * and its pivot, parsed from a name.
 */
using UnityEngine;

/// <summary>
/// A sprite with its colour and pivot.
/// </summary>
public class QuestImage : QuestDrawable
{
	private QuestXml.Image imageXml;

	public QuestImage(QuestXml.Image imageXml) : base(imageXml)
	{
		this.imageXml = imageXml;
	}

	protected override GameObject Make(Transform parent)
	{
		UISprite sprite = Widget<UISprite>(Add(QuestManager.instance.imagePrefab, parent));
		sprite.spriteName = imageXml.sprite;
		sprite.color = imageXml.color.ToColor();
		sprite.pivot = Helper.ParseEnum<UIWidget.Pivot>(imageXml.pivot);
		return sprite.gameObject;
	}
}

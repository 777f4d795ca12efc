using UnityEngine;
using System.Collections;

/// <summary>
/// A coloured cover that, after delay seconds, fades in over start seconds and, when reverse is
/// set, fades out again over reverse seconds and goes.
/// </summary>
public class QuestFade : QuestDrawable
{
	private QuestXml.Fade fadeXml;

	public QuestFade(QuestXml.Fade fadeXml) : base(fadeXml)
	{
		this.fadeXml = fadeXml;
	}

	protected override GameObject Make(Transform parent)
	{
		UISprite sprite = Widget<UISprite>(Add(QuestManager.instance.imagePrefab, parent));
		sprite.color = fadeXml.color.ToColor();
		sprite.alpha = 0;
		QuestManager.instance.StartCoroutine(Fade(sprite));
		return sprite.gameObject;
	}

	IEnumerator Fade(UISprite sprite)
	{
		float alpha = fadeXml.color.ToColor().a;
		yield return new WaitForSeconds(fadeXml.delay);
		for (float t = 0; t < fadeXml.start && sprite != null; t += Time.deltaTime)
		{
			sprite.alpha = alpha * t / fadeXml.start;
			yield return null;
		}
		if (sprite == null)
			yield break;
		sprite.alpha = alpha;
		if (fadeXml.reverse <= 0)
			yield break;
		for (float t = 0; t < fadeXml.reverse && sprite != null; t += Time.deltaTime)
		{
			sprite.alpha = alpha * (1 - t / fadeXml.reverse);
			yield return null;
		}
		if (sprite != null)
			Object.Destroy(sprite.gameObject);
	}
}

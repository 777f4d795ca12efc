using UnityEngine;
using System.Collections;

/// <summary>
/// Something a quest step shows: made from its XML node, drawn under a parent (the quest window's
/// contents, an info list, or the frame its location names), placed by its position, rotation and
/// scale, and moved by its lerp.
/// </summary>
public abstract class QuestDrawable
{
	protected QuestXml.Transform transformXml;
	protected string location = "Quest";
	public GameObject gameObject;

	protected QuestDrawable(QuestXml.NodeDrawable drawableXml)
	{
		transformXml = drawableXml as QuestXml.Transform;
		if (transformXml != null)
			location = transformXml.location;
	}

	/// <summary>
	/// A persistent drawable stays shown while its step is current, with or without the window.
	/// </summary>
	public bool persist
	{
		get { return transformXml != null && transformXml.persist != null; }
	}

	/// <summary>
	/// Draws under parent, or in the frame of its location when parent is null.
	/// </summary>
	public GameObject Draw(Transform parent)
	{
		if (parent == null)
			parent = QuestManager.FindLocation(location);
		gameObject = Make(parent);
		if (transformXml != null)
			Place();
		return gameObject;
	}

	protected abstract GameObject Make(Transform parent);

	public void Destroy()
	{
		if (gameObject != null)
			Object.Destroy(gameObject);
	}

	/// <summary>
	/// A copy of the prefab (an empty object without one) under parent.
	/// </summary>
	protected static GameObject Add(GameObject prefab, Transform parent)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject("Quest Drawable");
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.transform.localRotation = Quaternion.identity;
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// The component of the object, added when the prefab lacks it.
	/// </summary>
	protected static T Widget<T>(GameObject go) where T : Component
	{
		T widget = go.GetComponent<T>();
		return widget != null ? widget : go.AddComponent<T>();
	}

	protected static UILabel AddLabel(Transform parent, string text, string pivot)
	{
		UILabel label = Widget<UILabel>(Add(QuestManager.instance.labelPrefab, parent));
		label.text = text;
		label.pivot = Helper.ParseEnum<UIWidget.Pivot>(pivot);
		return label;
	}

	protected static GameObject AddItem(Transform parent, InvGameItem item, Color color)
	{
		GameObject go = Add(QuestManager.instance.itemPrefab, parent);
		QuestItemDisplay display = Widget<QuestItemDisplay>(go);
		if (display.icon == null)
			display.icon = Widget<UISprite>(go);
		if (display.count == null)
			display.count = Widget<UILabel>(go);
		display.info = QuestManager.instance.itemDesc;
		display.item = item;
		display.color = color;
		display.Activate();
		return go;
	}

	protected static GameObject AddRecipe(Transform parent, string name, string type)
	{
		CraftingOutputSlot slot = QuestManager.FindCraft(type);
		Recipe recipe = slot != null ? slot.recipeManager.search(name, false) : null;
		GameObject prefab = QuestManager.instance.recipePrefab;
		if (recipe == null || prefab == null || prefab.GetComponent<DisplayRecipe>() == null)
			return AddLabel(parent, T.ItemNames(name), "Left").gameObject;
		GameObject go = Add(prefab, parent);
		go.GetComponent<DisplayRecipe>().ShowRecipe(recipe, null, false);
		return go;
	}

	/// <summary>
	/// A table under parent that lays its children out in columns (0 = one column).
	/// </summary>
	protected static GameObject AddTable(Transform parent, int columns)
	{
		GameObject go = Add(null, parent);
		go.name = "Quest Table";
		go.AddComponent<UITable>().columns = columns;
		return go;
	}

	void Place()
	{
		Transform t = gameObject.transform;
		if (transformXml.position != null)
			t.localPosition = new Vector3(transformXml.position.x, transformXml.position.y, transformXml.position.z);
		if (transformXml.rotation != null)
			t.localRotation = Quaternion.Euler(0, 0, transformXml.rotation.angle);
		if (transformXml.scale != null)
			t.localScale = new Vector3(transformXml.scale.x, transformXml.scale.y, 1);
		if (transformXml.lerp != null && transformXml.lerp.from != null && transformXml.lerp.to != null)
			QuestManager.instance.StartCoroutine(Lerp(transformXml.lerp));
	}

	/// <summary>
	/// Moves between from and to at speed per second after start seconds; reverse comes back,
	/// loop repeats, and wait pauses at each end.
	/// </summary>
	IEnumerator Lerp(QuestXml.Lerp lerp)
	{
		GameObject go = gameObject;
		yield return new WaitForSeconds(lerp.start);
		float p = 0;
		float dir = 1;
		while (go != null)
		{
			p += Time.deltaTime * lerp.speed * dir;
			bool end = p >= 1 || p <= 0;
			p = Mathf.Clamp01(p);
			Apply(go.transform, lerp, p);
			if (end)
			{
				if (lerp.reverse && dir > 0)
					dir = -1;
				else if (lerp.loop)
				{
					dir = 1;
					if (!lerp.reverse)
						p = 0;
				}
				else
					yield break;
				yield return new WaitForSeconds(lerp.wait);
			}
			else
				yield return null;
		}
	}

	static void Apply(Transform t, QuestXml.Lerp lerp, float p)
	{
		if (lerp.from.position != null && lerp.to.position != null)
			t.localPosition = Vector3.Lerp(new Vector3(lerp.from.position.x, lerp.from.position.y, lerp.from.position.z), new Vector3(lerp.to.position.x, lerp.to.position.y, lerp.to.position.z), p);
		if (lerp.from.rotation != null && lerp.to.rotation != null)
			t.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(lerp.from.rotation.angle, lerp.to.rotation.angle, p));
		if (lerp.from.scale != null && lerp.to.scale != null)
			t.localScale = new Vector3(Mathf.Lerp(lerp.from.scale.x, lerp.to.scale.x, p), Mathf.Lerp(lerp.from.scale.y, lerp.to.scale.y, p), 1);
	}
}

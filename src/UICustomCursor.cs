using UnityEngine;

/// <summary>
/// The cursor over the UI: it shows the dragged item and, with a game pad, marks the selected
/// widget. current is the one in the scene.
/// </summary>
public class UICustomCursor : MonoBehaviour
{
	public static UICustomCursor current;
	public static GameObject selection;

	public UISprite icon;
	public bool Visible = true;
	public bool Locked;
	public Vector3 Position;

	void Awake()
	{
		current = this;
	}

	void OnDestroy()
	{
		if (current == this)
			current = null;
	}

	/// <summary>
	/// Moves the cursor onto a widget and selects it.
	/// </summary>
	public static void SetPosition(GameObject go)
	{
		selection = go;
		if (current != null && go != null && !current.Locked)
			current.Position = go.transform.position;
	}

	/// <summary>
	/// The cursor counts as over a panel that is shown while it is visible and free.
	/// </summary>
	public static bool IsOver(UIPanel panel)
	{
		return panel != null && panel.gameObject.activeInHierarchy && current != null && current.Visible && !current.Locked;
	}

	public void SetItem(InvGameItem item)
	{
		if (icon == null)
			return;
		icon.enabled = item != null;
		if (item != null)
			icon.spriteName = item.iconName;
	}
}

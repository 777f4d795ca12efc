using UnityEngine;

/// <summary>
/// The menu's world list: a copy of template (with WorldDisplay) for each saved world. Clicking a
/// world loads it; its delete button asks the question whose yes button deletes it (WorldRemuver).
/// </summary>
public class UIWorldStorage : MonoBehaviour
{
	public WorldManager worldManager;
	public GameObject template;
	public MenuActions actions;
	public WorldRemuver remover;

	void Awake()
	{
		template.SetActive(false);
	}

	void OnEnable()
	{
		Refresh();
	}

	public void ClearList()
	{
		Transform t = transform;
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			GameObject child = t.GetChild(i).gameObject;
			if (child != template)
			{
				DestroyImmediate(child);
			}
		}
	}

	public void Refresh()
	{
		ClearList();
		foreach (WorldManager.WorldDescription desc in worldManager.List())
		{
			GameObject row = (GameObject)Instantiate(template);
			row.name = desc.name;
			row.transform.parent = transform;
			row.SetActive(true);
			WorldDisplay display = row.GetComponent<WorldDisplay>();
			display.ShowWorld(desc);
			display.OnClick += LoadWorld;
			display.OnDelete += AskDelete;
		}
	}

	void LoadWorld(WorldManager.WorldDescription desc)
	{
		worldManager.Load(desc.name);
		actions.LoadPlayScene();
	}

	void AskDelete(WorldManager.WorldDescription desc)
	{
		remover.SendMessage("WorldName", desc.name);
		actions.questionLabel.text = T.UI("Delete world [00FF00]{0}[-]?", desc.name);
		actions.question.SetActive(true);
	}
}

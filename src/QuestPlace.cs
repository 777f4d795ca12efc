using UnityEngine;
using System.Collections;

/// <summary>
/// Counts blocks of the item placed after its step starts: units taken from the stack in the
/// player's hand while no window is open.
/// </summary>
public class QuestPlace : QuestOptionCheck
{
	private string item;
	private int count;
	private int placed;

	public QuestPlace(QuestXml.Place placeXml, Quest quest) : base(placeXml, quest)
	{
		item = placeXml.item;
		count = placeXml.count;
	}

	public override void Start()
	{
		if (reset)
			placed = 0;
		if (!isChecking && placed < count)
		{
			isChecking = true;
			QuestManager.instance.StartCoroutine(CheckPlacing());
		}
	}

	public override void Restart()
	{
		base.Restart();
		placed = 0;
	}

	public override bool Verify()
	{
		return ignore || placed >= count;
	}

	private IEnumerator CheckPlacing()
	{
		QuestManager manager = QuestManager.instance;
		InvGameItem held = null;
		int heldCount = 0;
		while (placed < count)
		{
			if (held != null && held.name == item && held.count < heldCount && !manager.settings.isWindowOpen())
			{
				placed += heldCount - held.count;
				Debug.Log("QUEST PLACE: " + placed + "/" + count + " " + item);
			}
			held = manager.collector.weapon;
			heldCount = held != null ? held.count : 0;
			yield return new WaitForEndOfFrame();
		}
		isComplete = true;
		isChecking = false;
	}
}

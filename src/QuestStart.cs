/*
 * Switches the quest window to another quest, named by title. The lookup is deferred one frame, so
 * quest stays null if the title is unknown.
 */
using UnityEngine;
using System.Collections;

public sealed class QuestStart : QuestOptionNode
{
	private Quest quest;

	public QuestStart(QuestXml.Start startsXml)
	{
		QuestManager.instance.StartCoroutine(Init(startsXml.quest));
	}

	private IEnumerator Init(string title)
	{
		yield return new WaitForEndOfFrame();
		if(!QuestManager.instance.questsTitle.TryGetValue(title, out quest))
		{
			Debug.LogWarning("QUEST START: Failed to find quest "+title);
		}
	}

	public override void Activate()
	{
		QuestManager manager = QuestManager.instance;

		// A finished or unknown target quest is not started; the window is closed instead.
		if(quest != null && !quest.IsComplete())
		{
			manager.currentQuest = quest;
			manager.StartCoroutine(StartQuest());
		}
		else
		{
			manager.closeWindow = true;
			manager.ClosePanel();
		}
	}

	IEnumerator StartQuest()
	{
		// After a short wait the new quest is shown, and the panel is turned off and back on one
		// frame later.
		yield return new WaitForSeconds(.1f);
		QuestManager.instance.ShowQuest(quest, null);
		QuestManager.instance.SetPanel(false);
		yield return new WaitForEndOfFrame();
		QuestManager.instance.SetPanel(true);
	}
}

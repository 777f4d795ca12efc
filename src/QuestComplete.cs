/*
 * Start hooks quest completion always, and level-ups and collection only when a level or item is
 * set; each hooked event just makes the quest CheckAvailable again.
 */
using UnityEngine;

/// <summary>
/// A condition on other progress: another quest at a step ("#end" by default), a player level,
/// items held. As a quest's dependency it re-checks the quest's start whenever that progress moves,
/// until Activate.
/// </summary>
public class QuestComplete : QuestOptionAction
{
	private string questTitle;
	private string step;
	private int level;
	private string item;
	private int data;
	private int count;

	protected QuestComplete(QuestXml.Complete completeXml, Quest quest) : base(completeXml, quest)
	{
		questTitle = completeXml.quest;
		step = completeXml.step;
		level = completeXml.level;
		item = completeXml.item;
		data = completeXml.data;
		count = completeXml.count;
	}

	public static QuestComplete Create(QuestXml.Complete completeXml, Quest quest)
	{
		return new QuestComplete(completeXml, quest);
	}

	public override void Start()
	{
		QuestManager manager = QuestManager.instance;
		// Unhooking first keeps a repeated Start from subscribing the handlers twice.
		OnDestroy();
		manager.OnQuestComplete += OnQuestComplete;
		if (level > 0)
			manager.playerExp.OnLevelUp += OnLevelUp;
		if (!string.IsNullOrEmpty(item))
			manager.collector.OnCollect += OnCollect;
	}

	public override void OnDestroy()
	{
		QuestManager manager = QuestManager.instance;
		// Removes all three whatever was hooked; removing an absent handler changes nothing.
		manager.OnQuestComplete -= OnQuestComplete;
		manager.playerExp.OnLevelUp -= OnLevelUp;
		manager.collector.OnCollect -= OnCollect;
	}

	public override void Activate()
	{
		OnDestroy();
	}

	public override bool Verify()
	{
		if (ignore)
			return true;
		QuestManager manager = QuestManager.instance;
		// Each set condition must hold; an empty title or item, or a level of zero, skips its
		// test.
		if (!string.IsNullOrEmpty(questTitle))
		{
			Quest other;
			// An unknown title fails, as does a quest whose step is not yet complete.
			if (!manager.questsTitle.TryGetValue(questTitle, out other) || !other.StepComplete(step))
				return false;
		}
		// Compares curLvl + 1 with level: level 5 passes once curLvl reaches 4.
		if (level > 0 && manager.playerExp.curLvl + 1 < level)
			return false;
		if (!string.IsNullOrEmpty(item) && manager.collector.Count(item, data) < count)
			return false;
		return true;
	}

	void OnQuestComplete(Quest completed)
	{
		quest.CheckAvailable();
	}

	void OnLevelUp(int lvl)
	{
		quest.CheckAvailable();
	}

	void OnCollect(InvGameItem collected)
	{
		quest.CheckAvailable();
	}
}

/// <summary>
/// Puts the quest into the player's quest list; from then on its progress is saved.
/// </summary>
public class QuestJournal : QuestOptionNode
{
	private Quest quest;

	public QuestJournal(Quest quest)
	{
		this.quest = quest;
	}

	public override void Activate()
	{
		quest.saveProgress = true;
		QuestManager.instance.AddActiveQuest(quest);
	}
}

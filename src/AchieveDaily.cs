/*
 * Counts completed daily quests toward one achievement. Start rebuilds the total from
 * QuestManager's quest data and subscribes to quest completion, so nothing is saved here. Each
 * later daily completion adds one and calls Activate. Verify unsubscribes once the target is
 * reached.
 */
using UnityEngine;

public class AchieveDaily : AchieveOption
{
	int count = 1;
	
	int complete = 0;
	
	public AchieveDaily(AchieveXml.Daily xml, Achievement achieve) : base(achieve)
	{
		this.count = xml.count;
	}
	
	public override string GetDesc()
	{
		return T.Achievements("Complete {0} daily quests.", count.ToString());
	}
	
	public override void SetBar(UIFilledSprite bar, UILabel count)
	{
		AchievementManager manager = AchievementManager.instance;
		bar.fillAmount = (float)complete / (float)this.count;
		count.text = complete + "/" + this.count;
	}
	
	public override void Start()
	{
		var questManager = QuestManager.instance;
		questManager.OnQuestComplete -= OnQuestComplete;
		
		// count the daily quests they already completed
		questManager.OnQuestComplete += OnQuestComplete;
		// Resetting first keeps repeated Start calls from adding the totals twice. For example,
		// two daily quests done 3 and 2 times give 5.
		complete = 0;
		foreach (var quest in questManager.questsTitle.Values)
		{
			if (quest.isDaily)
			{
				complete += quest.timesCompleted;
			}
		}
	}
	
	void OnQuestComplete(Quest quest)
	{
		if (quest.isDaily)
		{
			complete++;
			// Activate runs on every daily completion, not only when the target is reached.
			Activate();
		}
	}
	
	public override bool Verify()
	{
		QuestManager questManager = QuestManager.instance;
		bool res = (complete >= count);
		// Unsubscribing only once the goal is met keeps counting active until then.
		if (res)
			questManager.OnQuestComplete -= OnQuestComplete;
		return res;
	}
}

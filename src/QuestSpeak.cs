/*
 * Completes when the player opens the quests of the named NPC. Start unsubscribes before
 * subscribing, so repeated starts leave one handler; activation or destruction removes it. Verify
 * also passes when the ignore flag is set.
 */
using UnityEngine;

public class QuestSpeak : QuestOptionAction
{
	private string npc;
	private bool isComplete;

	public QuestSpeak(QuestXml.Speak speaksXml, Quest quest) : base(speaksXml, quest)
	{
		npc = speaksXml.npc;
	}

	public override void Start()
	{
		NPCButton.OnShowQuests -= OnShowQuests;
		NPCButton.OnShowQuests += OnShowQuests;
	}

	public override void OnDestroy()
	{
		NPCButton.OnShowQuests -= OnShowQuests;
	}
	
	public override bool Verify()
	{
		return isComplete || ignore;
	}
	
    public override void Activate()
    {
        OnDestroy();
    }

	public void OnShowQuests(string npc)
	{
		if(this.npc == npc)
		{
			isComplete = true;
			Debug.Log("QUEST SPEAK: Spoke to "+npc);
		}
	}
}

/*
 * Applies a chosen quest option, advancing the quest to the stored step only when the option's
 * actions report success.
 */
using UnityEngine;

public class QuestOptionMessage : MonoBehaviour
{
    public UILabel label;
    public Quest quest;
    public QuestOption option;
    public QuestManager questManager;
	[HideInInspector]
    public string to;

    public void AdvanceQuest()
    {
        if (option.ActivateActions())
            quest.Advance(to);

        // This flag is set whether or not the actions succeeded.
        if (!questManager.newPlayerQuest)
            questManager.newPlayerQuest = true;
    }
}

/*
 * Activating this shows the assigned quest through the shared quest manager.
 */
using UnityEngine;

public class QuestMenuSelect : MonoBehaviour
{
	public Quest quest;
	public UILabel title;
	
    public void Activate()
    {
        QuestManager.instance.ShowQuest(quest, null);
    }
}

/*
 * Plays the teleport effect on the active quest object and destroys it half a second later. The
 * object is captured first, so the one that played the effect is removed, and the null check skips
 * one that is already destroyed.
 */
using System.Collections;
using UnityEngine;

public class QuestTeleport : QuestOptionNode
{
	public QuestTeleport() : base()
	{
	}

    public override void Activate()
    {
		QuestManager manager = QuestManager.instance;
		manager.StartCoroutine(SpawnTeleport(manager));
    }

	private IEnumerator SpawnTeleport(QuestManager manager)
	{
		if(manager.activeQuestObject != null)
		{
			BehaviourController controller = manager.activeQuestObject.GetComponent<BehaviourController>();
			if(controller != null)
			{
				controller.SpawnTeleportEffect();
				GameObject obj = manager.activeQuestObject;
				yield return new WaitForSeconds(0.5f);
				if(obj != null)
				{
					GameObject.Destroy(obj);
				}
			}
		}
	}
}

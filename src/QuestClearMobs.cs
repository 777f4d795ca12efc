using UnityEngine;

/// <summary>
/// Removes every mob from the world.
/// </summary>
public class QuestClearMobs : QuestOptionNode
{
	public override void Activate()
	{
		foreach (BehaviourController mob in QuestManager.Mobs())
			Object.Destroy(mob.gameObject);
		Debug.Log("QUEST CLEAR MOBS");
	}
}

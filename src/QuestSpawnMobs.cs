/*
 * Switches the mob manager's general spawning on or off with the XML value on activation.
 */
using UnityEngine;

public class QuestSpawnMobs : QuestOptionNode
{
	private bool spawn;

	public QuestSpawnMobs(QuestXml.SpawnMobs clearXml) : base(clearXml)
	{
		spawn = clearXml.value;
	}

	public override void Activate()
	{
		MOBManagement mobManager = QuestManager.instance.mobManager;
		mobManager.spawnMobs = spawn;
		Debug.Log("QUEST SPAWN MOBS: "+spawn);
	}
}

/*
 * Spawns the configured mob at distance units in front of the player when activated, rotated by
 * the player's negated yaw only, so pitch and roll are ignored.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class QuestSpawn : QuestOptionNode
{
	private MOBTypes mobId;
	private float distance;

	public QuestSpawn(QuestXml.Spawn spawnXml)
	{
		mobId = Helper.ParseEnum<MOBTypes>(spawnXml.mob);
		distance = spawnXml.distance;
	}

	public override void Activate()
	{
		QuestManager manager = QuestManager.instance;
		MOBManagement mobManager = manager.mobManager;
		Transform player = manager.player;
		Vector3 position = player.position + player.forward * distance;
		Vector3 angles = player.rotation.eulerAngles;
		mobManager.ForceSpawn(Helper.Convert(position), mobId, 64, null, Quaternion.Euler(new Vector3(0, -angles.y , 0)));
		Debug.Log("QUEST SPAWN: "+mobId);
	}
}

/*
 * Completes once the player moves horizontally faster than one unit per second; vertical speed is
 * ignored. For example, x 0.6 and z 0.9 give 0.36 + 0.81 = 1.17, which is over 1. isChecking keeps
 * a second check coroutine from starting.
 */
using UnityEngine;
using System.Collections;

public class QuestWalk : QuestMovement
{
	public QuestWalk(QuestXml.Walk walksXml, Quest quest) : base(walksXml, quest)
	{
	}

	public override void Start()
	{
		if(!isChecking)
		{
			isChecking = true;
			QuestManager.instance.StartCoroutine(CheckWalking());
		}
	}

	private IEnumerator CheckWalking()
	{
		CharacterMotor.CharacterMotorMovement movement = QuestManager.instance.motor.movement;
		while(true)
		{
			Vector3 velocity = movement.velocity;
			double square = velocity.x * velocity.x + velocity.z * velocity.z;
			if(square > 1) break;
			yield return new WaitForEndOfFrame();
		}
		isComplete = true;
		Debug.Log("QUEST WALK: Complete");
	}
}

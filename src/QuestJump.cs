using UnityEngine;
using System.Collections;

/// <summary>
/// Passes once the player jumps (rises faster than one unit a second).
/// </summary>
public class QuestJump : QuestOptionCheck
{
	public QuestJump(QuestXml.Jump jumpXml, Quest quest) : base(jumpXml, quest)
	{
	}

	public override void Start()
	{
		if (!isChecking)
		{
			isChecking = true;
			QuestManager.instance.StartCoroutine(CheckJumping());
		}
	}

	private IEnumerator CheckJumping()
	{
		CharacterMotor.CharacterMotorMovement movement = QuestManager.instance.motor.movement;
		while (movement.velocity.y <= 1)
		{
			yield return new WaitForEndOfFrame();
		}
		isComplete = true;
		Debug.Log("QUEST JUMP: Complete");
	}
}

/*
 * Start clears the result and starts one coroutine on QuestManager that polls health at each
 * frame's end until death, then completes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Passes once the player has died after its step starts.
/// </summary>
public class QuestDeath : QuestOptionNode
{
	private bool isChecking;
	private bool isComplete;

	public override void Start()
	{
		isComplete = false;
		if (!isChecking)
		{
			isChecking = true;
			QuestManager.instance.StartCoroutine(CheckDeath());
		}
	}

	public override void Restart()
	{
		// Only a finished check is reset, so a still-running coroutine is not doubled.
		if (isComplete)
		{
			isComplete = false;
			isChecking = false;
		}
	}

	public override bool Verify()
	{
		return isComplete;
	}

	private IEnumerator CheckDeath()
	{
		while (!QuestManager.instance.health.IsDead())
		{
			yield return new WaitForEndOfFrame();
		}
		isComplete = true;
		isChecking = false;
		Debug.Log("QUEST DEATH");
	}
}

/*
 * Start runs one timer coroutine on QuestManager; calls while it runs are ignored, and a new Start
 * after it ends clears the result and waits again.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Passes secs seconds after its step starts.
/// </summary>
public class QuestDelay : QuestOptionCheck
{
	private float secs;

	public QuestDelay(QuestXml.Delay delayXml, Quest quest) : base(delayXml, quest)
	{
		secs = delayXml.secs;
	}

	public override void Start()
	{
		if (!isChecking)
		{
			isChecking = true;
			isComplete = false;
			QuestManager.instance.StartCoroutine(Wait());
		}
	}

	private IEnumerator Wait()
	{
		yield return new WaitForSeconds(secs);
		isComplete = true;
		isChecking = false;
	}
}

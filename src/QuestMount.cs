/*
 * Watches each frame until PlayerMounted reports the player mounted, then marks the check
 * complete; type is only logged, not matched.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Passes once the player is mounted on a vehicle.
/// </summary>
public class QuestMount : QuestOptionCheck
{
	private string type;

	public QuestMount(QuestXml.Mount mountXml, Quest quest) : base(mountXml, quest)
	{
		type = mountXml.type;
	}

	public override void Start()
	{
		// isChecking keeps repeated Start calls from launching a second coroutine.
		if (!isChecking)
		{
			isChecking = true;
			QuestManager.instance.StartCoroutine(CheckMounted());
		}
	}

	private IEnumerator CheckMounted()
	{
		while (!PlayerMounted.isMounted)
		{
			yield return new WaitForEndOfFrame();
		}
		isComplete = true;
		Debug.Log("QUEST MOUNT: " + type);
	}
}

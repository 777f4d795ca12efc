/*
 * Completes once the window with the XML id is active in the hierarchy, which also needs its
 * parents active. Polling happens once per frame, and isChecking keeps a second poll from
 * starting.
 */
using UnityEngine;
using System.Collections;

public sealed class QuestWindow : QuestOptionCheck
{
	private GameObject window;

	public QuestWindow(QuestXml.Window windowsXml, Quest quest) : base(windowsXml, quest)
	{
		window = QuestManager.FindWindow(windowsXml.id);
	}
	
	public override void Start()
	{
		if(!isChecking)
		{
			isChecking = true;
			QuestManager.instance.StartCoroutine(CheckWindow());
		}
	}

	private IEnumerator CheckWindow()
	{
		while(!window.activeInHierarchy)
		{
			yield return new WaitForEndOfFrame();
		}
		isComplete = true;
		Debug.Log("QUEST WINDOW: Opened "+window.name);
	}
}

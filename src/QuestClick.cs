/*
 * Start hooks the target's click listener, which is found once at construction; the first tap
 * completes the check and unhooks it.
 */
using UnityEngine;

/// <summary>
/// Passes once the object named id (see QuestManager.FindWindow) is tapped.
/// </summary>
public class QuestClick : QuestOptionCheck
{
	private GameObject target;

	public QuestClick(QuestXml.Click clickXml, Quest quest) : base(clickXml, quest)
	{
		target = QuestManager.FindWindow(clickXml.id);
	}

	public override void Start()
	{
		// isChecking keeps a repeated Start from adding the handler twice.
		if (!isChecking && target != null)
		{
			isChecking = true;
			UIEventListener.Get(target).onClick += OnClick;
		}
	}

	public override void OnDestroy()
	{
		if (target != null)
			UIEventListener.Get(target).onClick -= OnClick;
	}

	void OnClick(GameObject go)
	{
		isComplete = true;
		OnDestroy();
		Debug.Log("QUEST CLICK: " + go.name);
	}
}

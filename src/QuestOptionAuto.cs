/*
 * Turns an option into one that fires by itself, with no button. Start launches AutoActivate when
 * armed; it waits startDelay, then polls every checkDelay until all actions verify, no window is
 * open and the player is alive, giving up if the step changes. After endDelay and another wait for
 * a closed window and a live player, it runs the actions and advances the quest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestOptionAuto : QuestOption
{
	private bool autoActivate;
	private float startDelay;
	private float checkDelay;
	private float endDelay;

	public QuestOptionAuto(QuestXml.Option optionsXml, Quest quest) : base(optionsXml, quest)
	{
		to = optionsXml.auto;
		if(string.IsNullOrEmpty(to))
		{
			Debug.LogWarning("QUEST AUTO: invalid step to (null)");
		}
		startDelay = optionsXml.start;
		checkDelay = optionsXml.check;
		endDelay = optionsXml.end;
		autoActivate = true;
	}

	public override void Start()
	{
		base.Start();
		if(autoActivate)
		{
			QuestManager.instance.StartCoroutine(AutoActivate());
		}
	}

	public override bool ActivateActions()
	{
		// While armed, the normal Activate path never runs the actions or advances.
		if(autoActivate) return false;
		return base.ActivateActions();
	}

	private IEnumerator AutoActivate()
	{
		string step = quest.StepID;
		// Disarmed while the coroutine runs, so a second Start cannot launch another one; every
		// exit path re-arms it.
		autoActivate = false;
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(startDelay);
		
		while(!Verify() || QuestManager.instance.WindowOpen() || QuestManager.instance.health.IsDead())
		{
			yield return new WaitForSeconds(checkDelay);
			if(quest.StepID != step)
			{
				autoActivate = true;
				yield break;
			}
		}

		yield return new WaitForSeconds(endDelay);

		while(QuestManager.instance.WindowOpen() || QuestManager.instance.health.IsDead())
		{
			yield return new WaitForEndOfFrame();
		}

		// Checked again because the step could change during the end delay; either way the option
		// is re-armed.
		if(quest.StepID == step)
		{
			foreach(QuestOptionNode action in actions)
			{
				action.Activate();
			}
			
			autoActivate = true;
			quest.Advance(to);
		}
		else
		{
			autoActivate = true;
		}
	}
}

/*
 * Represents one choice in a quest step: optional button text, a target step id and the action
 * nodes built from XML. Activate either fills a button from the manager's option pool or, for an
 * option without text while the window is shown, verifies and runs all actions and then advances
 * the quest. Advancing goes through a coroutine that blocks further advances until the end of the
 * frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestOption
{
	protected string text;
	protected string to;
	protected Quest quest;

	protected List<QuestOptionNode> actions = new List<QuestOptionNode>();

	public QuestOption(string to, Quest quest)
	{
		this.to = to;
		this.quest = quest;
	}

	public QuestOption(QuestXml.Option optionsXml, Quest quest)
	{
		text = optionsXml.text;
		this.quest = quest;
		// When the XML marks the option as auto, the target stays null here and the subclass sets
		// it.
		if(string.IsNullOrEmpty(optionsXml.auto)) to = optionsXml.to;

		if(optionsXml.nodes != null)
		{
			foreach(QuestXml.NodeOption nodeXml in optionsXml.nodes)
			{
				AddAction(nodeXml.Create(quest));
			}
		}
	}

	protected void AddAction(QuestOptionNode action)
	{
		if(action != null) actions.Add(action);
	}

	public virtual void Start()
	{
		foreach(var info in actions)
		{
			info.Start();
		}
	}

	public virtual void Restart()
	{
		foreach(var info in actions)
		{
			info.Restart();
		}
	}

	public virtual void OnDestroy()
	{
		foreach(var info in actions)
		{
			info.OnDestroy();
		}
	}

	/// <summary>
	/// Returns false only for an option without text while the window is shown, which is the one
	/// case where Activate runs the actions itself.
	/// </summary>
	public bool ActivateButton()
	{
		QuestManager manager = QuestManager.instance;
		if(!string.IsNullOrEmpty(text))
		{
			if(manager.showWindow)
			{
				// Each call takes the next pooled button; the button sends AdvanceQuest to the
				// same object, whose message component carries the quest, option and target.
				GameObject gui = manager.options[manager.optionIndex];
				manager.optionIndex++;
				gui.SetActive(true);
				QuestOptionMessage message = gui.GetComponent<QuestOptionMessage>();
				message.label.text = T.UI(text);
				message.quest = quest;
				message.option = this;
				message.to = to;
				UIButtonMessage button = gui.GetComponent<UIButtonMessage>();
				button.target = gui;
				button.functionName = "AdvanceQuest";
			}
			return true;
		}
		else return !manager.showWindow;
	}

	public virtual bool ActivateActions()
	{
		bool verify = Verify();
		if(verify)
		{
			foreach(QuestOptionNode info in actions)
			{
				info.Activate();
			}
		}
		return verify;
	}

	public virtual bool Activate()
	{
		if(!ActivateButton() && ActivateActions())
		{
			AdvanceQuest(to);
			return true;
		}
		return false;
	}

	public bool Verify()
	{
		bool verify = true;
		// Every node is verified even after one fails, so side effects of Verify, such as a
		// failed-collect notice, still happen.
		foreach(QuestOptionNode info in actions)
		{
			if(!info.Verify()) verify = false;
		}
		return verify;
	}

	protected void AdvanceQuest(string to)
	{
		QuestManager manager = QuestManager.instance;
		// While the flag is false a second advance request is dropped, so two advances cannot land
		// in the same frame.
		if(manager.activateOptions)
		{
			manager.StartCoroutine(_AdvanceQuest(to));
		}
	}

	private IEnumerator _AdvanceQuest(string to)
	{
		QuestManager manager = QuestManager.instance;
		manager.activateOptions = false;
		yield return new WaitForEndOfFrame();
		manager.activateOptions = true;
		quest.Advance(to);
	}
}

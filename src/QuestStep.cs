using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One step of a quest: the dialog shown in the quest window (the intro the first time, then the
/// description, or the finish once the step's objectives are met), the option buttons, the
/// drawables (persistent ones stay while the step is current), and the info rows of the quest list.
/// A dialog's append adds to the step's options and drawables; its replace stands instead of them.
/// </summary>
public class QuestStep
{
	class Contents
	{
		public List<QuestOption> options = new List<QuestOption>();
		public List<QuestXml.NodeDrawable> drawables = new List<QuestXml.NodeDrawable>();
	}

	public string id;
	public bool showIntro = true;

	protected Quest quest;
	protected SheetTitle sheet;
	QuestXml.Info info;
	QuestXml.Dialog intro;
	QuestXml.Dialog desc;
	QuestXml.Dialog finish;
	Contents contents;
	Dictionary<QuestXml.Dialog, Contents> dialogContents = new Dictionary<QuestXml.Dialog, Contents>();
	List<QuestOption> allOptions = new List<QuestOption>();
	List<QuestOptionNode> goals = new List<QuestOptionNode>();
	List<QuestDrawable> persists = new List<QuestDrawable>();

	public QuestStep(QuestXml.Step stepXml, Quest quest)
	{
		id = stepXml.id;
		this.quest = quest;
		sheet = Sheet(quest.npc);
		info = stepXml.info;
		contents = MakeContents(stepXml, null);
		if (stepXml.dialogs != null)
		{
			foreach (QuestXml.Dialog dialog in stepXml.dialogs)
			{
				if (dialog is QuestXml.Intro)
					intro = dialog;
				else if (dialog is QuestXml.Finish)
					finish = dialog;
				else
					desc = dialog;
				QuestXml.DialogOptions options = (QuestXml.DialogOptions)dialog;
				if (options.replace != null)
					dialogContents[dialog] = MakeContents(options.replace, null);
				else if (options.append != null)
					dialogContents[dialog] = MakeContents(options.append, contents);
			}
		}
		QuestXml.NodeOption[] goalsXml = Goals(stepXml);
		if (goalsXml != null)
		{
			foreach (QuestXml.NodeOption goal in goalsXml)
				goals.Add(goal.Create(quest));
		}
	}

	public static QuestStep CreateEnd(Quest quest)
	{
		QuestXml.Step stepXml = new QuestXml.Step();
		stepXml.id = "#end";
		return new QuestStep(stepXml, quest);
	}

	/// <summary>
	/// The quest's npc names its translation sheet; an npc without one uses the UI sheet.
	/// </summary>
	static SheetTitle Sheet(string npc)
	{
		SheetTitle sheet;
		return System.Enum.TryParse(npc, true, out sheet) ? sheet : SheetTitle.UI;
	}

	Contents MakeContents(QuestXml.StepOptions optionsXml, Contents baseContents)
	{
		Contents c = new Contents();
		if (baseContents != null)
		{
			c.options.AddRange(baseContents.options);
			c.drawables.AddRange(baseContents.drawables);
		}
		if (optionsXml.drawables != null)
			c.drawables.AddRange(optionsXml.drawables);
		if (optionsXml.options != null)
		{
			foreach (QuestXml.Option optionXml in optionsXml.options)
			{
				QuestOption option;
				if (!string.IsNullOrEmpty(optionXml.fail))
					option = new QuestOptionFail(optionXml, quest);
				else if (!string.IsNullOrEmpty(optionXml.auto))
					option = new QuestOptionAuto(optionXml, quest);
				else
					option = new QuestOption(optionXml, quest);
				c.options.Add(option);
				allOptions.Add(option);
			}
		}
		if (optionsXml.info != null && info == null)
			info = optionsXml.info;
		return c;
	}

	/// <summary>
	/// The objectives of a step that finishes on a list (collect, remove, kill, consume, craft).
	/// </summary>
	static QuestXml.NodeOption[] Goals(QuestXml.Step stepXml)
	{
		if (stepXml is QuestXml.CollectStep)
			return ((QuestXml.CollectStep)stepXml).collects;
		if (stepXml is QuestXml.RemoveStep)
			return ((QuestXml.RemoveStep)stepXml).removes;
		if (stepXml is QuestXml.KillStep)
			return ((QuestXml.KillStep)stepXml).kills;
		if (stepXml is QuestXml.ConsumeStep)
			return ((QuestXml.ConsumeStep)stepXml).consumes;
		if (stepXml is QuestXml.CraftStep)
			return ((QuestXml.CraftStep)stepXml).crafts;
		return null;
	}

	/// <summary>
	/// Builds a step that finishes on its objectives: their info rows come first in the step's info,
	/// and they are required by every option that leads to another step (not "#close") and has text
	/// or no nodes of its own; an automatic option with nodes keeps its own conditions.
	/// </summary>
	public static void CreateFinish(QuestXml.FinishStep stepXml, QuestXml.NodeOption[] goalsXml, QuestXml.NodeDrawable[] infos, Quest quest)
	{
		if (goalsXml != null && goalsXml.Length > 0)
		{
			if (stepXml.info == null)
				stepXml.info = new QuestXml.Info();
			List<QuestXml.NodeDrawable> rows = new List<QuestXml.NodeDrawable>(infos);
			if (stepXml.info.nodes != null)
				rows.AddRange(stepXml.info.nodes);
			stepXml.info.nodes = rows.ToArray();
			if (stepXml.options != null)
			{
				foreach (QuestXml.Option option in stepXml.options)
				{
					string to = string.IsNullOrEmpty(option.auto) ? option.to : option.auto;
					if (string.IsNullOrEmpty(to) || to == "#close")
						continue;
					if (string.IsNullOrEmpty(option.text) && option.nodes != null && option.nodes.Length > 0)
						continue;
					List<QuestXml.NodeOption> nodes = new List<QuestXml.NodeOption>(goalsXml);
					if (option.nodes != null)
						nodes.AddRange(option.nodes);
					option.nodes = nodes.ToArray();
				}
			}
		}
		quest.CreateStep(stepXml);
	}

	/// <summary>
	/// Whether the step's objectives are met; a step without any has nothing left to do.
	/// </summary>
	public bool Verify()
	{
		foreach (QuestOptionNode goal in goals)
		{
			if (!goal.Verify())
				return false;
		}
		return true;
	}

	public void Start()
	{
		foreach (QuestOptionNode goal in goals)
			goal.Start();
		foreach (QuestOption option in allOptions)
			option.Start();
		if (quest.saveProgress)
			quest.Save();
	}

	public void Restart()
	{
		showIntro = true;
		ClearPersist();
		foreach (QuestOptionNode goal in goals)
			goal.Restart();
		foreach (QuestOption option in allOptions)
			option.Restart();
	}

	public void OnDestroy()
	{
		ClearPersist();
		foreach (QuestOptionNode goal in goals)
			goal.OnDestroy();
		foreach (QuestOption option in allOptions)
			option.OnDestroy();
	}

	QuestXml.Dialog ChooseDialog()
	{
		if (showIntro && intro != null)
			return intro;
		if (finish != null && goals.Count > 0 && Verify())
			return finish;
		if (desc != null)
			return desc;
		return intro;
	}

	/// <summary>
	/// Fills the open quest window: the dialog, the drawables and one button per option with text;
	/// an option without text acts at once when met. A step with nothing to show closes the window.
	/// </summary>
	public void Activate()
	{
		QuestManager manager = QuestManager.instance;
		QuestXml.Dialog dialog = ChooseDialog();
		if (dialog == intro)
			showIntro = false;
		Contents c = contents;
		if (dialog != null && dialogContents.ContainsKey(dialog))
			c = dialogContents[dialog];

		string text = dialog != null && !string.IsNullOrEmpty(dialog.text) ? T.translate(sheet, dialog.text.Trim()) : string.Empty;
		manager.dialog.text = text;
		foreach (QuestXml.NodeDrawable drawableXml in c.drawables)
		{
			QuestDrawable drawable = drawableXml.Create(quest, sheet);
			if (!drawable.persist)
				manager.AddPrefab(drawable.Draw(null));
		}
		ShowPersists();

		foreach (QuestOption option in c.options)
		{
			if (option.Activate())
				return;
		}
		if (string.IsNullOrEmpty(text) && manager.optionIndex == 0)
			manager.ClosePanel();
	}

	public void ShowPersists()
	{
		if (persists.Count > 0)
			return;
		foreach (QuestXml.NodeDrawable drawableXml in contents.drawables)
		{
			QuestDrawable drawable = drawableXml.Create(quest, sheet);
			if (drawable.persist)
			{
				drawable.Draw(null);
				persists.Add(drawable);
			}
		}
	}

	public void ClearPersist()
	{
		foreach (QuestDrawable drawable in persists)
			drawable.Destroy();
		persists.Clear();
	}

	/// <summary>
	/// Draws the step's info rows under parent (the quest list entry), or in the quest window.
	/// </summary>
	public void CreateInfo(GameObject parent)
	{
		if (info == null || info.nodes == null)
			return;
		Transform p = parent != null ? parent.transform : null;
		foreach (QuestXml.NodeDrawable node in info.nodes)
		{
			GameObject go = node.Create(quest, sheet).Draw(p);
			if (parent == null)
				QuestManager.instance.AddPrefab(go);
		}
	}
}

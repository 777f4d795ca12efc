/*
 * Builds a quest from its XML description and resumes it from the step id saved in the character
 * preferences under "Quest: " plus the title, where an empty id means never started and "#end"
 * means finished. Steps are kept in a dictionary by id, and a "#end" step is added when the XML
 * lacks one. Advance moves between steps, saves progress and tells QuestManager about the change
 * or the completion. Dependency loading, availability checks and resuming run as manager
 * coroutines that wait one or two end-of-frame yields before acting. Daily quests keep a coroutine
 * that restarts them on a new calendar day once they reach "#end".
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class Quest
{
	public string npc;
	public string title;
	public List<QuestComplete> dependency;
	public bool isDaily;
	public bool isActive;
	public bool custom;

	protected Dictionary<string, QuestStep> steps = new Dictionary<string, QuestStep>();
	protected QuestStep currentStep;
	public bool saveProgress;
	public int timesCompleted;

	public Quest(QuestXml questXml)
	{
		npc = questXml.npc;
		title = questXml.title;
		QuestManager manager = QuestManager.instance;
		string id = null;
		// The saved step id decides both which steps are parsed and which step becomes current.
		id = CharPrefs.Current().GetString("Quest: "+title, String.Empty);

		isDaily = questXml.daily != null;
		if(isDaily)
		{
			timesCompleted = CharPrefs.Current().GetInt("Quest Complete: "+title, 0);
			// Daily quests always parse their steps and load dependencies, whatever id was saved,
			// because CheckDaily can restart them.
			ParseSteps(questXml, true);
		}
		else if(id != "#end")
		{
			bool isEmpty = string.IsNullOrEmpty(id);
			// A finished non-daily quest parses nothing, so it only gets the end step added below.
			// Dependencies load only for a quest that has not got past "#start"; the expression
			// equals isEmpty || id == "#start".
			ParseSteps(questXml, isEmpty || (!isEmpty && id == "#start"));
		}

		// Needed for finished quests, whose steps were never parsed: the lookup below and
		// IsComplete both depend on a "#end" entry.
		if(!steps.ContainsKey("#end")) steps.Add("#end", QuestStep.CreateEnd(this));

		if(string.IsNullOrEmpty(id) || id == "#start")
		{
			currentStep = steps["#start"];
			// A new quest with a nojournal element sets saveProgress to true here, while a resumed
			// one with nojournal gets false at the next branch.
			if(questXml.nojournal != null) saveProgress = true;
		}
		else
		{
			// A saved id that names no step falls back to "#start".
			if(!steps.TryGetValue(id, out currentStep)) currentStep = steps["#start"];
			currentStep.showIntro = false;
			if(id != "#end")
			{
				saveProgress = questXml.nojournal == null;
				// Resumed unfinished quests are registered and started two frames later by
				// LoadActive.
				manager.StartCoroutine(LoadActive());
			}
			else if(!isDaily) timesCompleted = 1;
			currentStep.ShowPersists();
		}
		CheckAvailable();

		if(isDaily) manager.StartCoroutine(CheckDaily());
	}

	public string StepID
	{
		get { return currentStep.id; }
	}

	/// <summary>
	/// Dependencies are loaded in a coroutine one frame later, so the dependency list stays null
	/// until then.
	/// </summary>
	void ParseSteps(QuestXml questXml, bool loadDependencies)
	{
		QuestManager manager = QuestManager.instance;
		if(questXml.completes != null && loadDependencies)
		{
			manager.StartCoroutine(LoadDependencies(questXml.completes));
		}

		if(questXml.steps != null)
		{
			foreach(QuestXml.Step stepXml in questXml.steps)
			{
				stepXml.Create(this);
			}
		}
	}

	/// <summary>
	/// Returns to an inactive "#start" and resets every step; CheckDaily calls this when a new day
	/// begins.
	/// </summary>
	public void Restart()
	{
		isActive = false;
		currentStep = steps["#start"];
		foreach(QuestStep step in steps.Values)
		{
			step.Restart();
		}
	}

	IEnumerator CheckDaily()
	{
		string daily = CharPrefs.Current().GetString("Daily: "+title, null);
		// With no stored date, today is used, so a daily quest is not restarted before the next
		// midnight.
		DateTime lastDay = !string.IsNullOrEmpty(daily) ? DateTime.Parse(daily) : DateTime.Now;
		while(true)
		{
			if(DateTime.Now.Date != lastDay.Date && currentStep.id == "#end")
			{
				Restart();
			}

			DateTime now = DateTime.Now;
			// Sleeps until one second past the next midnight; at 23:00:00 the difference is 3600
			// s, so the loop wakes at 00:00:01, when the date differs.
			DateTime tomorow = now.Date.AddDays(1);
			TimeSpan diff = tomorow - now;
			float secs = (float)diff.TotalSeconds;
			yield return new WaitForSeconds(secs + 1);
		}
	}

	public void CreateStep(QuestXml.Step stepXml)
	{
		// The first step registered under an id wins; later duplicates are ignored.
		if(!steps.ContainsKey(stepXml.id)) steps[stepXml.id] = new QuestStep(stepXml, this);
	}

	IEnumerator LoadActive()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// With saveProgress false the quest is not registered as active; the flag is then set so
		// later steps save.
		if(saveProgress) QuestManager.instance.AddActiveQuest(this);
		saveProgress = true;
		Start();
	}

	public void OnDestroy()
	{
		if(dependency != null)
		{
			foreach(QuestComplete depends in dependency)
			{
				depends.OnDestroy();
			}
		}
		foreach(KeyValuePair<string, QuestStep> pair in steps)
		{
			pair.Value.OnDestroy();
		}
	}
	
	public void CheckAvailable()
	{
		QuestManager.instance.StartCoroutine(_CheckAvailable());
	}

	/// <summary>
	/// Runs two frames later; an inactive, available quest is started and its dependencies are
	/// activated.
	/// </summary>
	IEnumerator _CheckAvailable()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if(!isActive && IsAvailable())
		{
			Start();
			
			if(dependency != null)
			{
				foreach(QuestComplete depends in dependency)
				{
					depends.Activate();
				}
			}
		}
	}

	IEnumerator LoadDependencies(QuestXml.Complete[] completes)
	{
		yield return new WaitForEndOfFrame();

		dependency = new List<QuestComplete>();
		foreach(QuestXml.Complete complete in completes)
		{
			dependency.Add(QuestComplete.Create(complete, this));
		}
		foreach(QuestComplete depends in dependency)
		{
			depends.Start();
		}
	}

	/// <summary>
	/// A complete quest is never available; dependencies are checked only while the quest is
	/// inactive, so an active quest stays available until it reaches "#end".
	/// </summary>
	public bool IsAvailable()
	{
		if(IsComplete()) return false;

		if(dependency != null && !isActive)
		{
			foreach(QuestComplete depend in dependency)
			{
				if(!depend.Verify()) return false;
			}
		}
		return true;
	}

	public void SaveStep()
	{
		CharPrefs.Current().SetString("Quest: "+title, currentStep.id);
	}

	public void Save()
	{
		SaveStep();
		// SaveStep only writes the value; Save also flushes the preferences.
		CharPrefs.Current().Save();
	}

	public string GetTitle()
	{
		return T.translate(Helper.ParseEnum<SheetTitle>(npc), title);
	}

	public void CreateInfo(GameObject parent = null)
	{
		currentStep.CreateInfo(parent);
	}

	public bool Verify()
	{
		return currentStep.Verify();
	}
	
	public void Start()
	{
		isActive = true;
		currentStep.Start();
	}

	public void Activate()
	{
		currentStep.Activate();
	}

	public void Advance(string to)
	{
		// An empty target is ignored.
		if(string.IsNullOrEmpty(to)) return;

		QuestManager manager = QuestManager.instance;
		
		bool isClose = to == "#close";
		if(!isClose)
		{
			LDReYun.GameQuest(title + ": id= " + StepID, "c", npc);
			LDReYun.GameQuest(title + ": id= " + to, "a", npc);
		}
		manager.ClearPrefabs();
		// "#close" never changes the step: with the window shut it does nothing, with it open it
		// closes the panel only if this quest is the current one.
		if(manager.WindowOpen() || isClose)
		{
			if(!manager.WindowOpen()) return;
			if(isClose)
			{
				if(manager.currentQuest == this) manager.ClosePanel();
				return;
			}
		}

		// On a known target the old step's persisted display is cleared, the new step starts, and
		// it is activated only if the window stays open for this quest; otherwise only its
		// persisted parts are shown.
		if(steps.ContainsKey(to))
		{
			currentStep.ClearPersist();
			currentStep = steps[to];
			currentStep.Start();
			Analytics.LogEvent(title + " @ " + StepID);

			if(!manager.closeWindow && manager.currentQuest == this)
			{
				currentStep.Activate();
			}
			else currentStep.ShowPersists();
		}
		else if(to != "#undef" && saveProgress)
		{
			Save();
		}

		// Reaching "#end" hands the quest to the manager for completion; any other target makes
		// the manager recheck availability.
		if(to == "#end") manager.CompleteQuest(this);
		else manager.CheckAvailable();

		createCoal();
	}

	void createCoal()
	{
		// Only on the "Tutorial" quest at its "ask_coal" step: places coal ore ten blocks along
		// +x, +z, -x and -z from the player, starting one block below the player.
		if(title.Equals("Tutorial") && StepID.Equals("ask_coal"))
		{
			Blocksters.Terrain.chunk.IWorld world = MasterDatabase.instance.terrain.world;
			Blocksters.Terrain.chunk.Block nb = new Blocksters.Terrain.chunk.Block (Blocksters.Terrain.chunk.BlockTypes.CoalOre);
			GameObject player = GameObject.FindWithTag("Player");
	
			Blocksters.MathLib.Vector3i pos = Blocksters.MathLib.Vector3i.Zero;
			pos = new Blocksters.MathLib.Vector3i((int)player.transform.position.x + 10, (int)player.transform.position.y - 1, (int)player.transform.position.z);
			_createCoal( pos, nb, world);
	
			pos = new Blocksters.MathLib.Vector3i((int)player.transform.position.x, (int)player.transform.position.y - 1, (int)player.transform.position.z + 10);
			_createCoal( pos, nb, world);
	
			pos = new Blocksters.MathLib.Vector3i((int)player.transform.position.x - 10, (int)player.transform.position.y - 1, (int)player.transform.position.z);
			_createCoal( pos, nb, world);
	
			pos = new Blocksters.MathLib.Vector3i((int)player.transform.position.x, (int)player.transform.position.y - 1, (int)player.transform.position.z - 10);
			_createCoal(pos, nb, world);
		}
	}
	
	/// <summary>
	/// Steps down one block at a time until it hits a solid block, then replaces that block; from y
	/// 63 with air at 63 and 62 and solid at 61, the block at 61 becomes the new block.
	/// </summary>
	void _createCoal(Blocksters.MathLib.Vector3i v3, Blocksters.Terrain.chunk.Block nb, Blocksters.Terrain.chunk.IWorld world)
	{
		// find surface of terrain
		while (true) 
		{
			if(!world[v3].IsSolid)
			{
				v3 = new Blocksters.MathLib.Vector3i(v3.X, v3.Y-1, v3.Z);
			}
			else
			{
				break;
			}
		}
		world[v3] = nb;
	}

	/// <summary>
	/// Only daily quests persist the count and today's date; the constructor and CheckDaily read
	/// them back.
	/// </summary>
	public void Complete()
	{
		timesCompleted++;
		if(isDaily)
		{
			CharPrefs.Current().SetInt("Quest Complete: "+title, timesCompleted);
			CharPrefs.Current().SetString("Daily: "+title, DateTime.Now.Date.ToShortDateString());
			Save();
		}
	}

	public bool IsComplete()
	{
		bool complete = StepComplete("#end");
		return complete;
	}

	public bool StepComplete(string id)
	{
		return currentStep.id == id;
	}
}

/*
 * Counts kills from MasterDatabase's kill event that match one mob type, or any type, and saves
 * the tally in character prefs after each kill so Start can reload it.
 */
using UnityEngine;

/// <summary>
/// Counts mobs killed ("Any" or one kind) from its step's start; the count is kept per character.
/// </summary>
public class QuestKill : QuestOptionAction
{
	private byte mobID;
	private int count;
	private int killed;

	public QuestKill(QuestXml.Kill killXml, Quest quest) : base(killXml, quest)
	{
		// An empty or "Any" enemy becomes byte.MaxValue, the wildcard OnKilled checks for.
		mobID = string.IsNullOrEmpty(killXml.enemy) || killXml.enemy == "Any" ? byte.MaxValue : (byte)Helper.ParseEnum<MOBTypes>(killXml.enemy);
		count = killXml.count;
	}

	string PrefsKey()
	{
		return "Quest: " + quest.title + " kill " + mobID;
	}

	public override void Start()
	{
		killed = reset ? 0 : CharPrefs.Current().GetInt(PrefsKey(), 0);
		MasterDatabase.instance.OnKilledEvent -= OnKilled;
		// Removing before adding keeps a repeated Start from subscribing twice and counting each
		// kill twice.
		MasterDatabase.instance.OnKilledEvent += OnKilled;
	}

	public override void Restart()
	{
		killed = 0;
		CharPrefs.Current().SetInt(PrefsKey(), 0);
	}

	public override void OnDestroy()
	{
		MasterDatabase.instance.OnKilledEvent -= OnKilled;
	}

	public override bool Verify()
	{
		return ignore || killed >= count;
	}

	public override void Activate()
	{
		OnDestroy();
	}

	void OnKilled(byte mob, InvBaseItem hitBy)
	{
		// Counting stops at count, so the saved tally never goes past it.
		if (killed < count && (mobID == byte.MaxValue || mobID == mob))
		{
			killed++;
			CharPrefs.Current().SetInt(PrefsKey(), killed);
			Debug.Log("QUEST KILL: " + killed + "/" + count);
		}
	}
}

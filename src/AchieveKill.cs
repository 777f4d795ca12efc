/*
 * Counts kills of one mob type, or of any mob, through MasterDatabase.OnKilledEvent. The count is
 * saved in per-character prefs under a key made from the achievement title and mob id. Start
 * reloads it and subscribes only while the goal is unmet. Reaching the target unsubscribes and
 * activates the achievement.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class AchieveKill : AchieveOption
{
	protected byte mobID = 0;
	protected int count = 1;
	protected int killed = 0;
	
	public AchieveKill(AchieveXml.Kill killXml, Achievement achieve) : base(achieve)
	{
		// The value 255 (byte.MaxValue) is reserved as the marker for "Any"; any other name is
		// parsed as a MOBTypes value and stored as a byte.
		mobID = killXml.enemy == "Any" ? byte.MaxValue : (byte)Helper.ParseEnum<MOBTypes>(killXml.enemy);
		count = killXml.count;
	}
	
	public string PrefsKey()
	{
		return "Achieve: " + achieve.title + " kill " + mobID;
	}
	
	public override string GetDesc()
	{
		// A count of 1 leaves the number out, while a count of 5 puts "5 " before the mob name;
		// the wildcard shows the translated "Enemy".
		return string.Format(T.Achievements("Kill {0}{1}."), 
			count > 1 ? count.ToString() + " " : string.Empty,
			mobID != byte.MaxValue ? T.Mobs(((MOBTypes)mobID).ToString()) : T.Mobs("Enemy"));
	}
	
	public override void SetBar(UIFilledSprite bar, UILabel count)
	{
		// Clamping keeps the bar and label from going past full, e.g. 12 saved kills for a goal of
		// 10 shows "10/10".
		int curKilled = Mathf.Min(killed, this.count);
		bar.fillAmount = (float)curKilled / (float)this.count;
		count.text = curKilled + "/" + this.count;
	}
	
	public override void Start()
	{
		killed = CharPrefs.Current().GetInt(PrefsKey(), 0);
		
		var db = MasterDatabase.instance;
		db.OnKilledEvent -= OnKilled;
		
		if (killed < count)
			db.OnKilledEvent += OnKilled;
	}
	
	public override void OnDestroy()
	{
		var db = MasterDatabase.instance;
		db.OnKilledEvent -= OnKilled;
	}
	
	public override bool Verify()
	{
		return killed >= count;
	}
	
	void OnKilled(byte mob, InvBaseItem hitBy)
	{
		// Kills stop counting once the goal is met, even if the handler is still attached.
		if (killed < count && (mobID == byte.MaxValue || mobID == mob))
		{
			killed++;
			CharPrefs.Current().SetInt(PrefsKey(), killed);
			
			if (killed >= count)
			{
				OnDestroy();
				Activate();
			}
		}
	}
}

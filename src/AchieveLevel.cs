/*
 * Completes when the player's displayed level, curLvl + 1, reaches the target. Start subscribes to
 * level-ups so that every level-up calls Activate. Verify reads the live level and unsubscribes
 * once the target is reached, and no progress is saved.
 */
using UnityEngine;

public sealed class AchieveLevel : AchieveOption
{
	int level = 0;
	
	public AchieveLevel(AchieveXml.Player playerXml, Achievement achieve) : base(achieve)
	{
		this.level = playerXml.level;
	}
	
	public override string GetDesc()
	{
		return T.Achievements("Reach Level {0}.", level.ToString());
	}
	
	public override void SetBar(UIFilledSprite bar, UILabel count)
	{
		AchievementManager manager = AchievementManager.instance;
		// The shown level is curLvl + 1, clamped to the target. For example, curLvl 4 with a
		// target of 10 gives "5/10" and a fill of 0.5.
		int curLevel = Mathf.Min(level, manager.playerExp.curLvl + 1);
		bar.fillAmount = (float)curLevel / (float)level;
		count.text = curLevel + "/" + level;
	}
	
	public override void Start()
	{
		AchievementManager manager = AchievementManager.instance;
		// Removing the handler before adding it keeps a repeated Start from subscribing twice.
		manager.playerExp.OnLevelUp -= OnLevelUp;
		manager.playerExp.OnLevelUp += OnLevelUp;
	}
	
	void OnLevelUp(int lvl)
	{
		Activate();
	}
	
	public override bool Verify()
	{
		AchievementManager manager = AchievementManager.instance;
		bool res = (manager.playerExp.curLvl + 1 >= level);
		if (res)
			manager.playerExp.OnLevelUp -= OnLevelUp;
		return res;
	}
}

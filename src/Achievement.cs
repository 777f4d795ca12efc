using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One achievement built from its XML: a condition (option), actions run when it unlocks, and
/// rewards the player claims once. Whether the reward was claimed is kept per character.
/// </summary>
public class Achievement
{
	public enum Category
	{
		Hide,
		Combat,
		Mining,
		Progress,
	}

	public string title;

	AchieveOption option;
	List<AchieveAction> actions = new List<AchieveAction>();
	List<AchieveReward> rewards = new List<AchieveReward>();
	bool unlocked;

	public Achievement(AchieveXml.Achievement achieveXml)
	{
		title = achieveXml.title;
		if (achieveXml.option != null)
			option = achieveXml.option.Create(this);
		if (achieveXml.actions != null)
		{
			foreach (var action in achieveXml.actions)
				actions.Add(action.Create());
		}
		if (achieveXml.rewards != null)
		{
			foreach (var reward in achieveXml.rewards)
			{
				AchieveReward r = AchieveReward.Create(reward);
				if (r != null)
					rewards.Add(r);
			}
		}
	}

	string ClaimKey()
	{
		return "Achieve: " + title + " claimed";
	}

	public bool rewardClaimed
	{
		get { return CharPrefs.Current().GetInt(ClaimKey(), 0) == 1; }
	}

	public string GetTitle()
	{
		return T.Achievements(title);
	}

	public string GetDesc()
	{
		return option != null ? option.GetDesc() : string.Empty;
	}

	public void SetBar(UIFilledSprite bar, UILabel count)
	{
		if (option != null)
			option.SetBar(bar, count);
	}

	public void CreateRewards(Transform parent)
	{
		foreach (var reward in rewards)
			reward.CreateDrawable(parent);
	}

	/// <summary>
	/// Starts tracking. One already met counts as unlocked at once, without its actions.
	/// </summary>
	public void Start()
	{
		if (option != null)
			option.Start();
		if (Verify())
			Unlock();
	}

	public bool Verify()
	{
		return option != null && option.Verify();
	}

	/// <summary>
	/// Unlocks the achievement the first time its condition is met: runs its actions (the notify
	/// text) and tells the sign-in service, if there is one.
	/// </summary>
	public void Activate()
	{
		if (unlocked || !Verify())
			return;
		Unlock();
		CharPrefs.Current().Save();
		foreach (var action in actions)
			action.Activate();
		IAchievementHandler handler = AchievementManager.instance.handler;
		if (handler != null && !handler.IsAchievementUnlocked(this))
		{
			handler.UnlockAchievement(this);
			handler.Save();
		}
	}

	void Unlock()
	{
		unlocked = true;
		AchievementManager manager = AchievementManager.instance;
		manager.complete++;
		manager.SetCount();
		if (!rewardClaimed && rewards.Count > 0)
			manager.attention.enabled = true;
	}

	/// <summary>
	/// Grants every reward once the achievement is unlocked; nothing is granted while one of them
	/// cannot be (an inventory without room).
	/// </summary>
	public bool ActivateRewards()
	{
		if (rewardClaimed)
			return true;
		if (!unlocked)
			return false;
		foreach (var reward in rewards)
		{
			if (!reward.Verify())
				return false;
		}
		foreach (var reward in rewards)
			reward.Activate();
		CharPrefs prefs = CharPrefs.Current();
		prefs.SetInt(ClaimKey(), 1);
		prefs.Save();
		return true;
	}

	public void OnDestroy()
	{
		if (option != null)
			option.OnDestroy();
		foreach (var action in actions)
			action.OnDestroy();
		foreach (var reward in rewards)
			reward.OnDestroy();
	}
}

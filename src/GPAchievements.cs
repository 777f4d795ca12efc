/*
 * Social-platform achievement handler. Init reports whether GooglePlayServicesManager is
 * initialized. Load asks Unity's Social API for achievements and raises the success or failure
 * event from its callback. Save reports success, UnlockAchievement only logs and returns false,
 * and IsAchievementUnlocked always returns false.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GPAchievements : IAchievementHandler
{
	public event Action OnLoadSuccessful;
	public event Action OnLoadFailed;
	public event Action OnSaveSuccessful;
	public event Action OnSaveFailed;
	
	public bool Init()
	{
		Debug.Log("GP ACHIEVE: Init " + GooglePlayServicesManager.initialized);
		return GooglePlayServicesManager.initialized;
	}

	public bool Load()
	{
		Debug.Log("GP ACHIEVE: Load");
		Social.LoadAchievements((IAchievement[] achievements) => {
			string msg = string.Empty;
			// The success event fires only when at least one achievement comes back; an empty
			// result (also what a failed load gives) raises the failure event.
			if (achievements.Length > 0)
			{
				if (OnLoadSuccessful != null)
					OnLoadSuccessful();
				
				foreach (var item in achievements)
				{
					// Builds one log line per achievement: id, percent completed, completed flag
					// and last report date.
					msg += item.id + " " + item.percentCompleted + " " + item.completed + " " + item.lastReportedDate + "\n";
				}
			}
			else if (OnLoadFailed != null)
				OnLoadFailed();
			Debug.Log("GP ACHIEVE: Achievements\n" + msg);
		});
		// Returns true at once; the outcome arrives later through the load events.
		return true;
	}

	public bool Save()
	{
		return true;
	}
	
	public bool UnlockAchievement(Achievement achievement)
	{
		Debug.LogWarning ("GP ACHIEVE: Unlock " + achievement.title);
		// Returns false after logging, without reporting anything to the platform.
		return false;
	}
	
	public bool IsAchievementUnlocked(Achievement achievement)
	{
		// Always false, so the manager sends every verified achievement to UnlockAchievement and
		// then calls Save.
		return false;
	}
}

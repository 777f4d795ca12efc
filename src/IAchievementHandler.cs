using System;

/// <summary>
/// A sign-in service that keeps the player's unlocked achievements.
/// </summary>
public interface IAchievementHandler
{
	event Action OnLoadSuccessful;
	event Action OnLoadFailed;

	bool Init();
	bool Load();
	bool Save();
	bool UnlockAchievement(Achievement achievement);
	bool IsAchievementUnlocked(Achievement achievement);
}

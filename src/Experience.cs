using System;
using UnityEngine;

/// <summary>
/// The player's experience and level (curLvl counts from 0), saved in the character's prefs. Each
/// level needs 10% more experience than the one before, starting at 100; a level-up raises the
/// player's health and mana (HealthLevelUp, ManaLevelUp) and is announced by OnLevelUp.
/// </summary>
public class Experience : MonoBehaviour
{
	const int BASE_MAX_EXP = 100;

	public int curLvl;
	public int curExp;
	public int maxLvl = 99;

	public int healthEachLvl = 10;
	public int manaEachLvl = 5;

	public event Action<int> OnLevelUp;

	public int maxExp
	{
		get
		{
			return CalculateMaxExp(curLvl);
		}
	}

	void Awake()
	{
		curLvl = CharPrefs.Current().GetInt("Current Level", 0);
		curExp = CharPrefs.Current().GetInt("Current Experience", 0);
	}

	int CalculateMaxExp(int lvl)
	{
		return Mathf.RoundToInt(BASE_MAX_EXP * Mathf.Pow(1.1f, lvl));
	}

	/// <summary>
	/// Adds adj (negative takes away, never below 0 in the level); the overflow carries into the
	/// next levels.
	/// </summary>
	public void AddjustCurrentExperience(int adj)
	{
		curExp = Mathf.Max(0, curExp + adj);

		int oldLvl = curLvl;
		while (curExp >= maxExp && curLvl < maxLvl)
		{
			curExp -= maxExp;
			curLvl++;
		}
		if (curLvl == maxLvl)
		{
			curExp = Mathf.Min(curExp, maxExp);
		}

		if (curLvl > oldLvl)
		{
			int levels = curLvl - oldLvl;
			SendMessage("HealthLevelUp", healthEachLvl * levels, SendMessageOptions.DontRequireReceiver);
			SendMessage("ManaLevelUp", manaEachLvl * levels, SendMessageOptions.DontRequireReceiver);
			if (OnLevelUp != null)
			{
				OnLevelUp(curLvl);
			}
		}

		Save();
	}

	/// <summary>
	/// Loses a level with its health and mana gains; the experience in the level goes.
	/// </summary>
	public void LvlDown()
	{
		if (curLvl > 0)
		{
			curLvl--;
			SendMessage("HealthLevelUp", -healthEachLvl, SendMessageOptions.DontRequireReceiver);
			SendMessage("ManaLevelUp", -manaEachLvl, SendMessageOptions.DontRequireReceiver);
		}
		curExp = 0;
		Save();
	}

	/// <summary>
	/// A death costs a tenth of the experience gathered in the current level.
	/// </summary>
	public void LostExp()
	{
		AddjustCurrentExperience(-(int)(curExp * 0.1f));
	}

	void Save()
	{
		CharPrefs.Current().SetInt("Current Level", curLvl);
		CharPrefs.Current().SetInt("Current Experience", curExp);
		CharPrefs.Current().Save();
	}
}

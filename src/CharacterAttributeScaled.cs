using System;
using UnityEngine;

/// <summary>
/// One character attribute (health, mana, breath, armour, loot distance): a maximum and a current
/// value between 0 and it. An invincible attribute does not go down. Both are kept in the
/// character's prefs by Save and read back on first use.
/// </summary>
public class CharacterAttributeScaled : MonoBehaviour
{
	public InvStat.Identifier identifier;
	public bool invincible;

	[SerializeField]
	internal float baseMax = 100;
	float current;
	bool loaded;

	/// <summary>
	/// The change of value (new minus old).
	/// </summary>
	public event Action<float> OnValueChanged;
	public event Action OnMaxValueChanged;

	string Key
	{
		get
		{
			return "Attribute " + identifier;
		}
	}

	void Load()
	{
		if (!loaded)
		{
			loaded = true;
			baseMax = CharPrefs.Current().GetFloat(Key + " Max", baseMax);
			current = CharPrefs.Current().GetFloat(Key + " Value", baseMax);
		}
	}

	public float baseMaxValue
	{
		get
		{
			Load();
			return baseMax;
		}
		set
		{
			Load();
			baseMax = value;
			if (OnMaxValueChanged != null)
			{
				OnMaxValueChanged();
			}
		}
	}

	public float maxValue
	{
		get
		{
			return baseMaxValue;
		}
	}

	public float value
	{
		get
		{
			Load();
			return current;
		}
		set
		{
			Load();
			float v = Mathf.Clamp(value, 0, maxValue);
			if (invincible && v < current)
			{
				return;
			}
			float adj = v - current;
			current = v;
			if (adj != 0 && OnValueChanged != null)
			{
				OnValueChanged(adj);
			}
		}
	}

	public void Recover()
	{
		value = maxValue;
	}

	public void Save()
	{
		CharPrefs.Current().SetFloat(Key + " Max", baseMaxValue);
		CharPrefs.Current().SetFloat(Key + " Value", value);
		CharPrefs.Current().Save();
	}

	// The player's save (Inventory.Save, exit to menu) broadcasts this.
	void SaveCharacterData()
	{
		Save();
	}
}

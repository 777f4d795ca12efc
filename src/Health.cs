using UnityEngine;

/// <summary>
/// A mob's or pet's health. When an attack takes it to zero the character dies: its killer gets
/// the experience of its BehaviourController, a kill by the player is told to MasterDatabase, and
/// the object goes.
/// </summary>
public class Health : HealthBase
{
	public float maxHealth = 100;
	public float curHealth = 100;

	public MOBTypes mobType;

	public UILabel NameLabel;
	public UISprite healthBar;

	bool dead;

	protected virtual void Awake()
	{
		InitDamageBar();
		curHealth = maxHealth;
	}

	protected void InitDamageBar()
	{
		if (NameLabel != null)
		{
			NameLabel.text = GetName();
		}
		UpdateBars();
	}

	public string GetName()
	{
		return T.Mobs(mobType.ToString());
	}

	protected override void Start()
	{
		base.Start();
		ReloadNames();
	}

	/// <summary>
	/// A pet shows the name its owner gave it (PetNames); PetNames sends this again after a rename.
	/// </summary>
	void ReloadNames()
	{
		if (this is PetHealth && NameLabel != null)
		{
			string name = PetNames.GetPetName(Helper.ParseEnum<PetNames.Type>(mobType.ToString()));
			if (!string.IsNullOrEmpty(name))
			{
				NameLabel.text = name;
			}
		}
	}

	public void UpdateBars()
	{
		if (healthBar != null)
		{
			healthBar.fillAmount = maxHealth > 0 ? curHealth / maxHealth : 0;
		}
	}

	public override float GetHealth()
	{
		return curHealth;
	}

	public override float GetMaxHealth()
	{
		return maxHealth;
	}

	public override bool IsDead()
	{
		return dead;
	}

	public override void Attacked(float adj, HealthBase from, InvBaseItem hitBy, InvEffect.Identifier type = InvEffect.Identifier.NormalDamage)
	{
		if (dead)
		{
			return;
		}

		AddjustCurrentHealth(adj);

		if (adj < 0)
		{
			ActivateDamageAction();
		}

		if (curHealth <= 0)
		{
			Die(from, hitBy);
		}
	}

	public override void AddjustCurrentHealth(float adj)
	{
		curHealth = Mathf.Clamp(curHealth + adj, 0, maxHealth);
		UpdateBars();
	}

	void Die(HealthBase from, InvBaseItem hitBy)
	{
		dead = true;

		BehaviourController behaviour = GetComponent<BehaviourController>();
		if (from != null && behaviour != null)
		{
			// The player's Experience and a pet's PetExperience both take this message.
			from.SendMessage("AddjustCurrentExperience", behaviour.experienceGain, SendMessageOptions.DontRequireReceiver);
		}

		if (from is PlayerHealth && MasterDatabase.instance != null)
		{
			MasterDatabase.instance.Killed(mobType, hitBy);
		}

		SendMessage("LostExp", SendMessageOptions.DontRequireReceiver);
		ActivateOnDeath();
		Destroy(gameObject);
	}
}

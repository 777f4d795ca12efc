using UnityEngine;

/// <summary>
/// What can be hit: the player (PlayerHealth) and mobs and pets (Health).
/// </summary>
public abstract class HealthBase : MonoBehaviour
{
	/// <summary>
	/// This character's motor, found on the object when not assigned.
	/// </summary>
	public CharacterMotor motor;

	/// <summary>
	/// Objects shown when this character dies.
	/// </summary>
	public GameObject[] onDeath;

	public abstract float GetHealth();

	public abstract float GetMaxHealth();

	public abstract bool IsDead();

	/// <summary>
	/// An attack of adj (negative for damage) from a character, with the item it hit by (null for
	/// the hand).
	/// </summary>
	public abstract void Attacked(float adj, HealthBase from, InvBaseItem hitBy, InvEffect.Identifier type = InvEffect.Identifier.NormalDamage);

	public abstract void AddjustCurrentHealth(float adj);

	protected virtual void Start()
	{
		if (motor == null)
		{
			motor = GetComponent<CharacterMotor>();
		}
	}

	protected virtual void ActivateDamageAction()
	{
	}

	protected void ActivateOnDeath()
	{
		if (onDeath != null)
		{
			foreach (GameObject go in onDeath)
			{
				go.SetActive(true);
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// The shield in the player's hand; each normal attack is stopped with blockChance.
/// </summary>
public class Shield : MonoBehaviour
{
	public float blockChance = 0.25f;

	public bool Protect()
	{
		return Random.value < blockChance;
	}
}

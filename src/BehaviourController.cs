using UnityEngine;

/// <summary>
/// A mob's or pet's behaviour: it attacks the nearest living character tagged targetTag within
/// attackRange, once every attackInterval seconds, for attackDamage. experienceGain is what its
/// killer earns.
/// </summary>
public class BehaviourController : MonoBehaviour
{
	public class Fireball
	{
		public float demage = 10;
	}

	public float attackDamage = 10;
	public float attackRange = 2;
	public float attackInterval = 1;
	public int experienceGain = 10;
	public string targetTag = "Player";

	public Fireball fireball = new Fireball();
	public GameObject teleportEffect;

	float nextAttack;
	bool angry;

	void Update()
	{
		if (Time.time < nextAttack)
		{
			return;
		}

		HealthBase own = GetComponent<HealthBase>();
		if (own != null && own.IsDead())
		{
			return;
		}

		HealthBase target = null;
		float best = attackRange;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(targetTag))
		{
			HealthBase h = go.GetComponent<HealthBase>();
			float d = Vector3.Distance(go.transform.position, transform.position);
			if (h != null && !h.IsDead() && d <= best)
			{
				target = h;
				best = d;
			}
		}

		if (target != null)
		{
			if (!angry)
			{
				// The name label turns to its angry colour (NameColor) at the first attack.
				angry = true;
				BroadcastMessage("ChangeNameColor", SendMessageOptions.DontRequireReceiver);
			}
			nextAttack = Time.time + attackInterval;
			target.Attacked(-attackDamage, own, null);
		}
	}

	public void SpawnTeleportEffect()
	{
		if (teleportEffect != null)
		{
			Instantiate(teleportEffect, transform.position, transform.rotation);
		}
	}
}

using UnityEngine;

/// <summary>
/// A car the player mounts (Mount) and leaves (UnMount); it can drive only on the ground, not in
/// water.
/// </summary>
public class Car : MonoBehaviour
{
	public bool mounted
	{
		get
		{
			return PlayerMounted.IsOn(gameObject);
		}
	}

	public bool canDrive
	{
		get
		{
			CharacterMotor motor = GetComponent<CharacterMotor>();
			return motor != null && motor.grounded && !motor.swimming.swimming;
		}
	}

	void Mount()
	{
		PlayerMounted.Mount(gameObject);
	}

	void UnMount()
	{
		if (mounted)
		{
			PlayerMounted.UnMount();
		}
	}
}

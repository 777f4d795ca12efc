using UnityEngine;

/// <summary>
/// The vehicle the player (the object tagged "Player") rides, if any. Mounting seats the player on
/// the vehicle and stops the player's own motor; the player's input then drives the vehicle's motor.
/// </summary>
public static class PlayerMounted
{
	static GameObject vehicle;

	public static bool isMounted
	{
		get
		{
			return vehicle != null;
		}
	}

	/// <summary>
	/// The mounted vehicle's motor, or null.
	/// </summary>
	public static CharacterMotor motor
	{
		get
		{
			return isMounted ? vehicle.GetComponent<CharacterMotor>() : null;
		}
	}

	public static bool IsOn(GameObject go)
	{
		return isMounted && vehicle == go;
	}

	public static void Mount(GameObject go)
	{
		UnMount();
		vehicle = go;
		GameObject player = GameObject.FindWithTag("Player");
		if (player != null)
		{
			player.GetComponent<CharacterMotor>().enabled = false;
			player.transform.parent = go.transform;
			player.transform.localPosition = Vector3.zero;
		}
	}

	public static void UnMount()
	{
		if (vehicle == null)
		{
			return;
		}
		GameObject player = GameObject.FindWithTag("Player");
		if (player != null && player.transform.parent == vehicle.transform)
		{
			player.transform.parent = null;
			player.GetComponent<CharacterMotor>().enabled = true;
		}
		vehicle = null;
	}
}

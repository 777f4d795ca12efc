using UnityEngine;

/// <summary>
/// A boat the player mounts (Mount) and leaves (UnMount); its BoatMotor moves it while mounted and
/// on water.
/// </summary>
public class Boat : MonoBehaviour
{
	public bool mounted
	{
		get
		{
			return PlayerMounted.IsOn(gameObject);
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

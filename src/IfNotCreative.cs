using UnityEngine;

/// <summary>
/// Removes objects that need the Creative purchase when it is not owned.
/// </summary>
public class IfNotCreative : MonoBehaviour
{
	/// <summary>
	/// Destroys go and returns true when Creative is not owned.
	/// </summary>
	public static bool Kill(GameObject go)
	{
		if (IAPInventory.hasCreative)
		{
			return false;
		}
		Destroy(go);
		return true;
	}
}

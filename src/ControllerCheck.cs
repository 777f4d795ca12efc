using UnityEngine;

/// <summary>
/// Whether a game pad is connected; none is by default.
/// </summary>
public class ControllerCheck : MonoBehaviour
{
	public static bool hasController;
}

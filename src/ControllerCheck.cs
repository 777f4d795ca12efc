using UnityEngine;

/// <summary>
/// Whether a game pad is connected, looked at every frame; none is by default.
/// </summary>
public class ControllerCheck : MonoBehaviour
{
	public static bool hasController;

	void Update()
	{
		hasController = Input.GetJoystickNames().Length > 0;
	}
}

using UnityEngine;

/// <summary>
/// Shakes the HUD while shake is set (the player was hit).
/// </summary>
public class GUIShaking : MonoBehaviour
{
	public bool shake;
}

using UnityEngine;

/// <summary>
/// The farming tool; percentage is how far its current stroke has gone (0 when idle).
/// </summary>
public class Hoe : MonoBehaviour
{
	public float percentage;
}

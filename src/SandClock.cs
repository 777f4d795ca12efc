using UnityEngine;

/// <summary>
/// The HUD's sand clock button.
/// </summary>
public class SandClock : MonoBehaviour
{
}

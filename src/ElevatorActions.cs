using UnityEngine;

/// <summary>
/// The HUD's elevator buttons.
/// </summary>
public class ElevatorActions : MonoBehaviour
{
}

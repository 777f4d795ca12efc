using UnityEngine;

/// <summary>
/// Looking around by dragging on the screen, on while enabled.
/// </summary>
public class TouchLook : MonoBehaviour
{
}

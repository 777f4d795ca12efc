using UnityEngine;

/// <summary>
/// The camera blur behind open windows; with no renderer here it only keeps its enabled state.
/// </summary>
public class BlurEffect : MonoBehaviour
{
}

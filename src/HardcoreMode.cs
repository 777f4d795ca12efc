using UnityEngine;

/// <summary>
/// The hardcore-mode marker the player health refers to.
/// </summary>
public class HardcoreMode : MonoBehaviour
{
}

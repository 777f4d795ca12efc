using UnityEngine;

/// <summary>
/// A highlight that draws the eye to its button or panel while enabled.
/// </summary>
public class Attention : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// The extra loot that mining may drop.
/// </summary>
public class ItemDropLoot : MonoBehaviour
{
}

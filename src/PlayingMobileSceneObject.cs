using UnityEngine;

/// <summary>
/// The play scene's shared objects.
/// </summary>
public class PlayingMobileSceneObject : MonoBehaviour
{
	public static PlayingMobileSceneObject Instance;

	public InventoryCollector collector;

	void Awake()
	{
		Instance = this;
	}
}

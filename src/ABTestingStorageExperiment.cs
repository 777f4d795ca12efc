using UnityEngine;

/// <summary>
/// The row offers of a storage window, one per locked row.
/// </summary>
public class ABTestingStorageExperiment : MonoBehaviour
{
	public StorageRowPurchase[] variant;
}

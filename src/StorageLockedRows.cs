using UnityEngine;

/// <summary>
/// Covers each locked row of a storage: rows[i] shows while the first cell of row firstRow + i is
/// locked.
/// </summary>
public class StorageLockedRows : MonoBehaviour
{
	public InventoryStorage storage;
	public GameObject[] rows;
	public int firstRow = 1;
	public int rowSize = 9;

	void Update()
	{
		if (storage == null)
			return;
		for (int i = 0; i < rows.Length; i++)
		{
			ItemSlot first = storage[(firstRow + i) * rowSize];
			rows[i].SetActive(first != null && first.Locked);
		}
	}
}

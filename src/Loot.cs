using UnityEngine;
using Blocksters.Terrain.chunk;

/// <summary>
/// An item lying in the world, on the loot prefabs and the collector's generic drop. It is told
/// its item (SelectBlock, or the prefab's own itemName with SetData), its count and whether it may
/// be picked up at once; it falls with its ItemMotor and goes into the inventory of the player
/// whose loot reach (the sphere on the object tagged Inventory) covers it. One dropped without
/// pickup waits pickupDelay seconds, so the player who dropped it does not take it straight back.
/// </summary>
public class Loot : MonoBehaviour
{
	public string itemName;
	public byte data;
	public int count = 1;
	public UILabel countLabel;
	public float pickupDelay = 2;

	float pickupTime;

	void SelectBlock(Block block)
	{
		itemName = block.type.name;
		data = block.data;
	}

	void SetData(byte data)
	{
		this.data = data;
	}

	void SetCount(int count)
	{
		this.count = count;
	}

	void SetCountLabel(int stacks)
	{
		if (countLabel != null)
			countLabel.text = stacks > 1 ? stacks.ToString() : string.Empty;
	}

	void SetPickup(bool pickup)
	{
		pickupTime = Time.time + (pickup ? 0 : pickupDelay);
	}

	void Update()
	{
		if (Time.time < pickupTime)
			return;
		GameObject inventory = GameObject.FindWithTag("Inventory");
		SphereCollider reach = inventory == null ? null : inventory.collider as SphereCollider;
		if (reach == null || Vector3.Distance(inventory.transform.position, transform.position) > reach.radius)
			return;
		InventoryCollector collector = inventory.GetComponent<InventoryCollector>();
		if (collector != null && collector.Collect(itemName, data, count))
		{
			Debug.Log("Picked up " + itemName + " x" + count);
			Destroy(gameObject);
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An NPC's store: the items it sells and their price, rolled once.
/// </summary>
public class NPCStore : MonoBehaviour
{
	private List<InvGameItem> items;

	public List<InvGameItem> GetItems()
	{
		return items;
	}

	public void SetItems(List<InvGameItem> items, float price)
	{
		this.items = items;
	}
}

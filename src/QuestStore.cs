/*
 * Opens the NPC store. The first activation fills the store with random items and one cost drawn
 * between min and max; later activations reuse that stock and cost.
 */
using UnityEngine;
using System;

public class QuestStore : QuestOptionNode
{
	private float costMin;
	private float costMax;

	public QuestStore(QuestXml.Store storeXml)
	{
		costMin = storeXml.min;
		costMax = storeXml.max;
	}

	public override void Activate()
	{
		QuestManager manager = QuestManager.instance;
		StoreInventory inv = manager.storeInv;
		NPCStore store = manager.store;
		if(store.GetItems() == null)
		{
			store.SetItems(inv.GetRandomItems(inv.storeItems.Count), UnityEngine.Random.Range(costMin, costMax));
		}
		inv.SetStoreItems(store.GetItems());
		manager.settings.ShowStoreNPC();
	}
}

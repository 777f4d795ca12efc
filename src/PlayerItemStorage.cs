/*
 * Saves an item storage's slots to per-character prefs, using keys built from storageName, a field
 * suffix and the slot key. Load reads the slots back in a coroutine after the frame ends, and slot
 * changes are only written and saved once hasLoaded is set. Locked slots still holding items after
 * loading are queued in slot order. While an InventoryCollector exists, item-change events try to
 * move those items into it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerItemStorage : ItemStorage
{
	//storageName is used as a prefix to the saved item data
	public string storageName;

	bool hasLoaded = false;

	//used for popping out of the overflow storage if room becomes available
	InventoryCollector collector;
	List<ItemSlot> lockedSlots = new List<ItemSlot>();
	bool attempting;
	
	protected override void Load()
	{
		StartCoroutine(_Load());
	}
	
	public bool getHasLoaded()
	{
		return hasLoaded;
	}
	
	IEnumerator _Load()
	{
		yield return new WaitForEndOfFrame();
		for(int i=0; i < this.slots.Length; i++)
		{
			//load all the slots
			string itemName = CharPrefs.Current().GetString(this.storageName + "_name_" + i);
			int data = CharPrefs.Current().GetInt(this.storageName + "_data_" + i, 0);
			int count = CharPrefs.Current().GetInt(this.storageName + "_count_" + i, 0);

			// A slot is filled only when a name is stored and its count is positive; otherwise it
			// keeps what it already held.
			if(!string.IsNullOrEmpty (itemName) && count > 0)
				this[i].item = InvDatabase.CreateItem(itemName, (byte)data, count);
		}
		
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		foreach(ItemSlot slot in this.slots)
		{
			if(slot.Locked && slot.item != null)
			{
				this.lockedSlots.Add(slot);
			}
		}
		
		// With nothing locked the list is dropped, so no collector is looked up and no handler is
		// attached.
		if(this.lockedSlots.Count == 0) this.lockedSlots = null;
		else
		{
			this.collector = GetComponent<InventoryCollector>();
			AttemptCollect(null);
			
			if(this.collector != null)
				ItemSlot.OnAnyItemChange += AttemptCollect;
		}
		
		this.hasLoaded = true;
	}
	
	protected void OnDestroy()
	{
		ItemSlot.OnAnyItemChange -= AttemptCollect;
	}
	
	protected override void ItemChanged (ItemSlot slot)
	{
		InvGameItem item = slot.item;
		int nKey = slot.Key;
		
		// Writes made while _Load fills slots are skipped, since hasLoaded is still false then.
		if(this.hasLoaded)
		{
			CharPrefs.Current().SetString(this.storageName + "_name_" + nKey, item == null ? string.Empty : item.baseItem.name);
			CharPrefs.Current().SetInt(this.storageName + "_count_" + nKey, item == null ? 0 : item.count);
			CharPrefs.Current().SetInt(this.storageName + "_data_" + nKey, item == null ? 0 : item.data);
			CharPrefs.Current().Save ();
		}
	}
	
	void AttemptCollect(InvGameItem item)
	{	
		// Only a null item (such as the first call from _Load) starts a pass, and attempting keeps
		// two passes from running at once.
		if(!this.attempting && item == null && this.collector != null)
		{
			StartCoroutine(_AttemptCollect());
		}
	}
	
	IEnumerator _AttemptCollect()
	{
		this.attempting = true;
		yield return new WaitForEndOfFrame();
		// Nothing is moved while an item is being dragged.
		while(UIItemSlot.draggedItem != null)
		{
			yield return new WaitForEndOfFrame();
		}
		
		ItemSlot slot = null;
		
		if(this.lockedSlots.Count > 0) slot = this.lockedSlots[0];
		else 
		{
			NullCollect();
			yield break;
		}
		
		// Items are taken from the front of the queue until the collector refuses one or the queue
		// empties, which calls NullCollect.
		while(this.collector.CanCollect(slot.item))
		{
			if(this.collector.Collect(slot.item))
			{
				this.lockedSlots.Remove(slot);

				slot.item = null;
				
				if(this.lockedSlots.Count > 0) slot = this.lockedSlots[0];
				else 
				{
					NullCollect();
					yield break;
				}
			}
			else
			{
				break;
			}
		}

		this.attempting = false;
	}
	
	/// <summary>
	/// Once nothing is left to collect, this clears the queue and the collector and detaches the
	/// handler.
	/// </summary>
	void NullCollect()
	{
		this.collector = null;
		this.lockedSlots = null;
		ItemSlot.OnAnyItemChange -= AttemptCollect;
	}
}

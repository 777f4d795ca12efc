/*
 * Base for a fixed-size set of slots that can be enumerated and indexed by position. Awake creates
 * size slots carrying their index and the storage's baseKey, lets the subclass Load, subscribes
 * ItemChanged to every slot, then migrates retired item names through Convert. Because Convert
 * runs after that subscription, slot changes it makes reach ItemChanged.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public abstract class ItemStorage : MonoBehaviour, IEnumerable<ItemSlot>
{
    public byte baseKey = 0;

    protected ItemSlot[] slots;
    public int size = 43;

    protected abstract void Load();
    protected abstract void ItemChanged(ItemSlot slot);

    IEnumerator IEnumerable.GetEnumerator()
    {
        foreach (ItemSlot slot in slots)
        {
            yield return slot;
        }
    }

    protected virtual void Init()
    {
        slots = new ItemSlot[size];

        for (int i = 0; i < size; i++)
        {
            slots[i] = new ItemSlot();
            slots[i].index = i;
            slots[i].baseKey = baseKey;
        }
    }

    protected void Awake()
    {
        Init();
        // Runs before SaveOnChange, so items a subclass sets synchronously here do not reach
        // ItemChanged.
        Load();
        SaveOnChange();
        Convert("Blue Dye", -1, "Dye", 1);
        Convert("Yellow Dye", -1, "Dye", 4);
        Convert("Red Dye", -1, "Dye", 16);
        Convert("Fire", -1, "Coal Ore", 0);

        if (IfPremium.Enabled())
        {

            Convert("Ticket", -1, "Diamond", 0);
        }
    }

    /// <summary>
    /// A fromData of -1 matches any data, and a toData of -1 becomes 0; the count is carried over.
    /// Converting to Diamond instead awards the count through DiamondManager and empties the slot.
    /// </summary>
    public void Convert(string fromName, int fromData, string toName, int toData)
    {
        foreach (var slot in slots)
        {
            var item = slot.item;
            if (item != null && item.name == fromName)
            {
                if (fromData == -1 || item.data == (byte)fromData)
                {
                    if (toName != "Diamond")
                    {
                        slot.item = InvDatabase.CreateItem(toName, (byte)(toData == -1 ? 0 : toData), item.count);
                    }
                    else
                    {
                        DiamondManager.Award(item.count);
                        slot.item = null;
                    }
                }
            }
        }
    }

    protected virtual void SaveOnChange()
    {
        foreach (var slot in slots)
        {
            slot.OnItemChange += ItemChanged;
        }
    }

    public virtual bool isLocked(int key)
    {
        return false;
    }

    public virtual int UnlockCost(int key)
    {
        return 0;
    }

    /// <summary>
    /// An out-of-range key returns null instead of throwing.
    /// </summary>
    public ItemSlot this[int key]
    {
        get
        {           
            try
            {
                return slots[key];
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }

    public IEnumerator<ItemSlot> GetEnumerator()
    {
        foreach (var slot in slots)
        {
            yield return slot;
        }
    }
}

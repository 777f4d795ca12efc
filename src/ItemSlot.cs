/*
 * A slot holding one item that raises events when its content, the item's count or its lock state
 * changes. ChangeItem moves the count-change subscription from the old item to the new one, then
 * raises OnItemChange and the static OnAnyItemChange. ItemSlotEquip wraps that with unequip and
 * equip events that fire only when the base item or data actually changes.
 */
using UnityEngine;
using System;

public class ItemSlot
{
    protected InvGameItem _item;

    internal int index = 0;
    internal byte baseKey = 0;

    protected bool _Locked;

    public int Key
    {
        get
        {
            return index;
        }
    }
    public byte BaseKeyValue
    {
        get
        {
            return baseKey;
        }
    }
    public int BaseKey
    {
        get
        {
            // Storage-wide key: with baseKey 100, slot 3 gives 103.
            return this.index + baseKey;
        }
    }

    public bool Locked
    {
        get
        {
            return _Locked;
        }
        set
        {
            // Both OnItemChange and OnUnlock fire on any change, locking as well as unlocking.
            if (_Locked != value)
            {
                _Locked = value;
                if (OnItemChange != null)
                    OnItemChange(this);
                if (null != OnUnlock)
                    OnUnlock(this);
            }
        }
    }

    protected void OnCountChanged(InvGameItem item)
    {
        if (OnItemChange != null)
            OnItemChange(this);
    }

    public InvGameItem item
    {
        get
        {
            // An item whose count has fallen to zero or below reads as an empty slot, though it
            // stays attached until replaced.
            return ((_item != null && _item.count <= 0) ? null : _item);
        }
        set
        {
            ChangeItem(value);
        }
    }

    protected virtual void ChangeItem(InvGameItem item)
    {
        if (_item != null)
            _item.OnCountChange -= OnCountChanged;
        _item = item;
        if (_item != null)
            _item.OnCountChange += OnCountChanged;
        OnCountChanged(_item);

        if (null != OnAnyItemChange)
            OnAnyItemChange(item);
    }

    public event Action<ItemSlot> OnItemChange;
    public event Action<ItemSlot> OnUnlock;
    public static event Action<InvGameItem> OnAnyItemChange;
}

public class ItemSlotEquip : ItemSlot
{
    public event Action<InvGameItem> OnUnequip;
    public event Action<InvGameItem> OnEquip;

    protected override void ChangeItem(InvGameItem item)
    {
        // True when either side is null or the base item or data differs; putting in an item with
        // the same base and data fires neither event.
        var changed = item == null || _item == null || 
            ((item.baseItem != _item.baseItem) || 
            (item.baseItem == _item.baseItem) && (item.data != _item.data));
        if (OnUnequip != null && _item != null)
        {
            if (item == null || changed)
                OnUnequip(_item);
        }

        base.ChangeItem(item);

        if (OnEquip != null && item != null)
        {
            if (changed)
            {
                OnEquip(item);
            }
        }    
    }
}

/*
 * Adds saved slot unlocking and hand-slot restoring to a player storage. Load defers base loading
 * by a frame, locks every slot from the saved unlocked count upward, and two frames later
 * re-equips the right and left hand slots whose keys were saved. When a collider is set, it is
 * enabled once getHasLoaded reports true, polled every half second. Unlocking a slot raises
 * OnInventoryChange through that slot's OnUnlock event.
 */
using UnityEngine;
using System.Collections;

public class InventoryStorage : PlayerItemStorage
{
    public delegate void OnInventoryChangeDelegate();
    public event OnInventoryChangeDelegate OnInventoryChange;
    /// <summary>
    /// Default unlocked slot count, replaced by the saved value in LoadUnlock.
    /// </summary>
    public int unlocked = 9;

    
    public Collider MyCollider;

    protected override void Load()
    {
        if (MyCollider != null)
        {
            StartCoroutine(waitLoading());
        }
        StartCoroutine(_Load());
    }

    IEnumerator _Load()
    {
        yield return new WaitForEndOfFrame();
        base.Load();
        LoadUnlock();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();        
        InvEquipment equipment = GetComponent<InvEquipment>();
        if (equipment != null)
        {
            int key = CharPrefs.Current().GetInt("RightHand", -1);
            // Saved keys are slot BaseKey values (index plus baseKey), so keys outside baseKey up
            // to baseKey plus the slot count are ignored.
            int len = slots.Length + baseKey;
            if (key != -1 && key < len && key >= baseKey)
            {
                equipment.Equip(slots[key - baseKey]);
            }
            key = CharPrefs.Current().GetInt("LeftHand", -1);
            if (key != -1 && key < len && key >= baseKey)
            {
                equipment.Equip(slots[key - baseKey]);
            }
        }
    }
    
    private IEnumerator waitLoading()
    {
        while (true) {
            if (getHasLoaded()) {
                MyCollider.enabled = true;
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    
    protected virtual int GetUnlockCount()
    {
        if (string.IsNullOrEmpty(storageName))
        {
            storageName = gameObject.name;
        }
        return CharPrefs.Current().GetInt(storageName + "Unlocked", unlocked);
    }

    void LoadUnlock()
    {
        unlocked = GetUnlockCount();

        for (int i = unlocked; i < size;i++ )
        {
            var slot = this[i];
            // Locking happens before the handler is subscribed, so it is not counted as an unlock.
            slot.Locked = true;
            slot.OnUnlock += HandleOnUnlock;
        }
    }

    void HandleOnUnlock(ItemSlot slot)
    {
        unlocked++;
        if (OnInventoryChange != null)
            OnInventoryChange();
    }

    /// <summary>
    /// Each pass unlocks slot number unlocked, whose OnUnlock handler increments unlocked, so the
    /// loop moves forward one slot at a time before the new count is saved.
    /// </summary>
    public void Unlock(int count)
    {
        for (int i = 0; i < count; i++)
        {
            this[unlocked].Locked = false;
        }
        CharPrefs.Current().SetInt(storageName + "Unlocked", unlocked);
        CharPrefs.Current().Save();
    }
}

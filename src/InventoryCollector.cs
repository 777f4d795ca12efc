/*
 * Answers inventory queries and applies changes across every ItemStorage in the storage list,
 * scanning storages in list order and slots in slot order. Amounts come in two units: raw count,
 * and stacks of durability units each, which DropLoot derives as (count - 1) / durability + 1, so
 * methods that take a count differ on which unit they mean. Collecting first tries to merge into a
 * matching unlocked slot, then an empty one, and raises OnCollect with the item that received the
 * amount. Drops spawn loot objects and drive them through broadcast messages, and the equipment
 * component supplies the hand slots that consuming and dropping can empty.
 */
using UnityEngine;
using System;
using Blocksters.Terrain.chunk;
using System.Collections.Generic;
using Blocksters.MathLib;

public class InventoryCollector : MonoBehaviour
{
    /// <summary>
    /// Filled with drop messages by DropAll and RandomDrop; DropAll sets the first three directly.
    /// </summary>
    public UILabel[] dropItemLabels;
    /// <summary>
    /// RandomDrop sets its text according to whether any item will drop.
    /// </summary>
    public UILabel deathButton;
    /// <summary>
    /// Earlier storages in this list are searched first, so they are filled and emptied first.
    /// </summary>
    public List<ItemStorage> storage;
    public UIItemSlot equipSlot;
    /// <summary>
    /// Generic loot prefab, used by DropLoot when the base item has no loot prefab of its own.
    /// </summary>
    public GameObject drops;
    public UIPlayerPanelSlot[] playerPanelSlots;
    public GameObject[] craftTables;
    public InvEquipment equipment;

    /// <summary>
    /// Raised after Collect places an amount, with the slot item that now holds it: either the
    /// existing item it merged into or the newly created one.
    /// </summary>
    public event Action<InvGameItem> OnCollect;

    /// <summary>
    /// True when any unlocked slot already holds the same base item with the same data; the count
    /// argument is not consulted.
    /// </summary>
    public bool CanGroup(string name, byte data, int count)
    {
        InvBaseItem baseItem = InvDatabase.FindByName(name);
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (item != null)
                {
                    if (item.baseItem != null && item.baseItem == baseItem 
                        && item.data == data && !slot.Locked)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Counts unlocked slots that hold nothing, or hold an item without a base item.
    /// </summary>
    public int EmptyCount()
    {
        int count = 0;
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (item == null || item.baseItem == null)
                {
                    if (!slot.Locked)
                        count++;
                }
            }
        }
        return count;
    }
    /// <summary>
    /// Sums stackCount of matching items in unlocked slots; a data of -1 matches any data value.
    /// </summary>
    public int Count(string name, int data)
    {            

        InvBaseItem baseItem = InvDatabase.FindByName(name);
        int count = 0;
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (!slot.Locked && item != null)
                {
                    if (item.baseItem != null && item.baseItem == baseItem)
                    {
                        if (item.data == data || data == -1)
                        {
                            count += item.stackCount;
                        }
                    }                    
                }
            }
        }                
        return count;
    }

    /// <summary>
    /// Adds up each matching item's durability value, using the same lock and data rules as Count.
    /// </summary>
    public int Durability(string name, int data) {

        InvBaseItem baseItem = InvDatabase.FindByName(name);
        int durability = 0;
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (!slot.Locked && item != null)
                {
                    if (item.baseItem != null && item.baseItem == baseItem)
                    {
                        if (item.data == data || data == -1)
                        {
                            durability += item.durability;
                        }
                    }
                }
            }
        }                
        return durability;
    }

    /// <summary>
    /// Sums, per matching slot, the units left in its top item, (count - 1) % durability + 1: with
    /// count 25 and durability 10 that is 24 % 10 + 1 = 5.
    /// </summary>
    public int CurrentDurability(string name, int data)
    {

        InvBaseItem baseItem = InvDatabase.FindByName(name);
        int durability = 0;
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (!slot.Locked && item != null)
                {
                    if (item.baseItem != null && item.baseItem == baseItem)
                    {
                        if (item.data == data || data == -1)
                        {
                            durability += (item.count - 1) % item.durability + 1;
                        }
                    }
                }
            }
        }
        return durability;
    }

    /// <summary>
    /// Divides CurrentDurability by the base item's durability, e.g. 5 / 10 = 0.5 for the example
    /// above; name has to resolve to a base item because its durability is read directly.
    /// </summary>
    public float DurabilityFillAmount(string name, int data)
    {
        InvBaseItem baseItem = InvDatabase.FindByName(name);
        float fillAmount = 0;
        fillAmount = ((float)(CurrentDurability(name, data)))/ ((float)(baseItem.durability));
        return fillAmount;
    }

    public InvGameItem weapon
    {
        get
        {
            return equipment.GetItem(InvBaseItem.Slot.Weapon);
        }
    }
    public InvGameItem leftHand
    {
        get
        {
            return equipment.GetItem(InvBaseItem.Slot.LeftHand);
        }
    }
    /// <summary>
    /// Uses one unit of the equipped weapon when its base item is collectable. On the last unit the
    /// weapon is unequipped before the count drops to zero; any exception inside is caught and
    /// ignored.
    /// </summary>
    public void Consume()
    {
        try {
            InvGameItem item = weapon;
            if (item != null && item.baseItem.collectable)
            {
                if (item.count <= 1)
                {
                    equipment.Unequip(InvBaseItem.Slot.Weapon);
                }                
                item.count--;
            }
        } catch (Exception) {
        }
    }
    
    /// <summary>
    /// Returns false while either preference flag is set and sets the daily flag whenever it
    /// returns true, so it can succeed once until that flag is cleared. It passes only when the top
    /// item's remaining share is below 0.2: count 11 with durability 10 gives (10 % 10 + 1) / 10 =
    /// 0.1.
    /// </summary>
    private bool checkWeaponDurability(InvGameItem item)
    {
        if (playerPrefManager.getBoolData(PlayerPrefEnums.PlayerPref_GJLB_Day)
            || playerPrefManager.getBoolData(PlayerPrefEnums.PlayerPref_GJLB)) {
            return false;
        }
        if (item == null)    return false;
        int stack = item.count;
        int durability = (int)item.durability;
        float durabilityPercent = (float)((stack - 1) % durability + 1)/(float)durability;
        if (durabilityPercent >= 0.2f) return false;
        // Integer division gives a whole number from 0 to 99; anything above 50 returns false.
        float randomVal = (UnityEngine.Random.Range(0, 10000))/100;
        if (randomVal > 50f) return false;
        playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_GJLB_Day, true);
        return true;
    }

    /// <summary>
    /// Same daily-flag pattern as checkWeaponDurability, limited to the listed tool names.
    /// </summary>
    private bool checkToolsDurability(InvGameItem item)
    {
        if (playerPrefManager.getBoolData(PlayerPrefEnums.PlayerPref_YGYW_Day)
            || playerPrefManager.getBoolData(PlayerPrefEnums.PlayerPref_YGYW))
        {
            return false;
        }
        if (item == null)    return false;
        
        int stack = item.count;
        int durability = (int)item.durability;
        float durabilityPercent = (float)((stack - 1) % durability + 1)/(float)durability;
        if (item.name.Equals("Iron Hammer") || item.name.Equals("Hoe") || item.name.Equals("Iron Axe") || item.name.Equals("Iron Shovel")
            || item.name.Equals("Shovel") || item.name.Equals("Iron Dig")
            || item.name.Equals("Axe") || item.name.Equals("Hammer")
            || item.name.Equals("Dig"))
        {
        }
        else
        {
            return false;
        }
        // Only the last unit (count 1 or less) gets past this.
        if (item.count > 1) return false;
        float randomVal = (UnityEngine.Random.Range(0, 10000))/100;
        playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_YGYW_Day, true);
        return true;
    }
            

    /// <summary>
    /// Takes count raw units from matching items, ignoring slot locks. A stack larger than what is
    /// still needed is reduced and the method returns; otherwise the slot is cleared and the
    /// remainder carried on. With count 5 over slots holding 3 and 4, the first is cleared (2 left)
    /// and the second drops to 2. Slots cleared before a false return stay cleared; CanConsume
    /// answers the same question without changing anything.
    /// </summary>
    public bool Consume(string name, int data, int count)
    {
        
        InvBaseItem baseItem = InvDatabase.FindByName(name);
        foreach (var store in storage)
        {
            for (int i = 0; i < store.size; i++)
            {
                var invItem = store[i].item;
                if (invItem != null && invItem.baseItem == baseItem)
                {
                    if (invItem.data == (byte)data || data == -1)
                    {
                        if (invItem.count > count)
                        {
                            invItem.count -= count;
                            return true;
                        }
                        else
                        {
                            count -= invItem.count;
                            store[i].item = null;
                            if (count == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;                     
    }
    /// <summary>
    /// Subtracts the raw count of every matching item, locked or not, and reports whether the total
    /// covers count.
    /// </summary>
    public bool CanConsume(string name, int data, int count)
    {

        InvBaseItem baseItem = InvDatabase.FindByName(name);
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var invItem = slot.item;
                if (invItem != null && invItem.baseItem == baseItem)
                {
                    if (invItem.data == (byte)data || data == -1)
                    {
                        count -= invItem.count;
                    }
                }
            }
        }
        return count <= 0;
    }
    /// <summary>
    /// Left-hand counterpart of Consume(): same collectable check, unequip on the last unit, and
    /// ignored exceptions.
    /// </summary>
    public void ConsumeLeftHand()
    {
        try {
            InvGameItem item = equipment.GetItem(InvBaseItem.Slot.LeftHand);
            if (item != null && item.baseItem.collectable)
            {
                if (item.count <= 1)
                {
                    equipment.Unequip(InvBaseItem.Slot.LeftHand);
                }
                item.count--;
            }
        } catch (Exception) {
        }
    }

    /// <summary>
    /// Removes count stacks, the unit used by Count and CanRemove, ignoring locks. When a slot has
    /// more stacks than needed, its count drops by the top stack (topStack units) plus count - 1
    /// full stacks of durability units each; otherwise the slot is cleared and the rest taken from
    /// later slots. Running out simply returns.
    /// </summary>
    public void Remove(string name, int data, int count)
    {

        InvBaseItem baseItem = InvDatabase.FindByName(name);
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (item != null && item.baseItem == baseItem)
                {
                    if (item.data == (byte)data || data == -1)
                    {
                        int topCount = item.stackCount;
                        if (topCount > count)
                        {
                            item.count -= item.topStack + (count - 1) * item.durability;          

                            return;
                        }
                        else
                        {
                            count -= topCount;
                            slot.item = null;
                            if (count <= 0)
                            {                                    
                                return;
                            }                                
                        }
                    }
                }
            }
        }
    }
    public bool CanRemove(string name, int data, int count)
    {

        InvBaseItem baseItem = InvDatabase.FindByName(name);
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (item != null && item.baseItem == baseItem)
                {
                    if (item.data == (byte)data || data == -1)
                    {
                        count -= item.stackCount;
                        if (count <= 0)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return count <= 0;
    }
    /// <summary>
    /// Matches by base item ID and data, and needs the item's own stackCount in stacks, stopping as
    /// soon as that is covered.
    /// </summary>
    public bool CanRemove(InvGameItem i)
    {
        int count = i.stackCount;
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (item != null && item.baseItemID == i.baseItemID && item.data == i.data)
                {
                    count -= item.stackCount;
                    if (count <= 0)
                    {
                        return true;
                    }
                }
            }
        }
        return count <= 0;
    }
    /// <summary>
    /// Every Collect overload resolves to the InvBaseItem version; the name overload looks the base
    /// item up in InvDatabase first.
    /// </summary>
    public bool Collect(Block block, int count)
    {
        return Collect(block.type.name, block.data, count);
    }

    public bool Collect(InvGameItem item)
    {
        return Collect(item.baseItem, item.data, item.count);
    }

    public bool Collect(string name, byte data, int count)
    {
        var item = InvDatabase.FindByName(name);
        return Collect(item, data, count);
    }

    /// <summary>
    /// Merging into an existing stack takes priority over an empty slot; false means neither step
    /// found room, and OnCollect is then not raised.
    /// </summary>
    public bool Collect(InvBaseItem baseItem, byte data, int count)
    {
        InvGameItem groupItem;
        if (AddToExisting(baseItem, data, count, out groupItem))
        {
            if (OnCollect != null)
                OnCollect(groupItem);
            return true;
        }
        else if (AddToEmpty(baseItem, data, count, out groupItem))
        {
            if (OnCollect != null)
                OnCollect(groupItem);
            return true;
        }        
        return false;
    }
    public bool CanCollect(Block block, int count)
    {
        return CanCollect(block.type.name, block.data, count);
    }
    public bool CanCollect(string name, byte data, int count)
    {
        var item = InvDatabase.FindByName(name);
        return CanCollect(item, data, count);
    }
    public bool CanCollect(InvGameItem item)
    {
        return CanCollect(item.baseItem, item.data, item.count);
    }
    /// <summary>
    /// Mirrors AddToExisting and AddToEmpty without changing anything: true if an unlocked slot can
    /// take a merge or any unlocked slot is empty. A slot holding a different item is skipped.
    /// </summary>
    public bool CanCollect(InvBaseItem baseItem, byte data, int count)
    {        
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var invItem = slot.item;
                if (!slot.Locked)
                {
                    if (invItem != null 
                        && invItem.baseItem == baseItem
                        && invItem.data == data)
                    {
                        // A merge is allowed when the item always combines, when the existing top
                        // stack divides evenly by durability, or when the incoming count does:
                        // with durability 10, an incoming 20 passes anywhere, while an incoming 15
                        // needs one of the other two conditions.
                        if (invItem.baseItem.alwaysCombine || invItem.topStack % invItem.durability == 0 || count % invItem.durability == 0)
                            return true;
                    }
                    else if (invItem == null)//new item can be put in here too
                        return true;
                }
            }
        }
        return false;
    }
    
    private bool AddToExisting(InvGameItem item, out InvGameItem invItem)
    {
        return AddToExisting(item.baseItem, item.data, item.count, out invItem);
    }
    private bool AddToExisting(string name, byte data, int count, out InvGameItem invItem)
    {
        var item = InvDatabase.FindByName(name);
        return AddToExisting(item, data, count, out invItem);
    }
    /// <summary>
    /// Adds the whole count to the first unlocked slot with the same base item and data that passes
    /// the merge rule shared with CanCollect; invItem is that slot's item, or null when none
    /// qualifies.
    /// </summary>
    private bool AddToExisting(InvBaseItem baseItem, byte data, int count, out InvGameItem invItem)
    {
        foreach (var store in storage)
        {                
            foreach (var slot in store)
            {
                var item = slot.item;
                if (!slot.Locked)
                {
                    if (item != null 
                        && item.baseItem == baseItem
                        && item.data == data)
                    {
                        if (item.baseItem.alwaysCombine || item.topStack % item.durability == 0 || count % item.durability == 0)
                        {
                            Debug.Log("AddToExisting block: " + name + "; Data: " + data + "; Count: " + count);
                            
                            item.count += count;
                            invItem = item;
                            return true;
                        }
                    }    
                }
            }
        }
        invItem = null;
        return false;
    }
    private bool AddToEmpty(InvGameItem item, out InvGameItem invItem)
    {
        return AddToEmpty(item.baseItem, item.data, item.count, out invItem);
    }
    private bool AddToEmpty(string name, byte data, int count, out InvGameItem invItem)
    {
        var item = InvDatabase.FindByName(name);
        return AddToEmpty(item, data, count, out invItem);
    }
    /// <summary>
    /// The item is created before a slot is searched, and newItem is reset to null if no unlocked
    /// empty slot exists. A base item InvDatabase cannot create is logged as an error and returns
    /// false.
    /// </summary>
    private bool AddToEmpty(InvBaseItem baseItem, byte data, int count, out InvGameItem newItem)
    {
        newItem = InvDatabase.CreateItem(baseItem, data, count);
        if (newItem == null)
        {
            Debug.LogError("Tried to collect block " + name + " but it was not in item database");    
            return false;
        }
        foreach (var store in storage)
        {
            for (int i = 0; i < store.size; i++)
            {   
                var item = store[i].item;
                if (!store[i].Locked && item == null)
                {
                    Debug.Log("AddToEmpty block: " + name + "; Data: " + data + "; Count: " + count + "; Index: " + i);
                    store[i].item = newItem;
                    return true;
                }
            }
        }
        newItem = null;
        return false;
    }

    /// <summary>
    /// Spawns one loot object for count raw units; its label shows the stack count, so 25 units at
    /// durability 10 show (24 / 10) + 1 = 3.
    /// </summary>
    public void DropLoot(Vector3 currentBlock, InvBaseItem baseItem, byte data, int count, bool pickup)
    {
        string name = baseItem.name;
        int stackCount = (count - 1) / baseItem.durability + 1;       
        GameObject loot;
        Debug.Log("Dropping loot: " + name + "; Data: " + data + "; Count: " + count + "pickup" + pickup
				  + "durability" + baseItem.durability + "stackcout" + stackCount);
        // Prefab loot is placed at the block's centre on x and z; fence block types get their data
        // changed by setFace before it is sent. Any exception from the block type lookup is
        // caught, leaving data as passed.
        if (baseItem.loot != null) {
            try {
                BlockType bType = BlockTypes.GetByName(name);
                if (bType.shape == BlockType.Shape.Fence)
                {
                    data = RYBUtil.setFace(data, 2);
                }
            } catch (Exception) {
            }
            loot = (GameObject)Instantiate(
                baseItem.loot,
                currentBlock + new Vector3(0.5f, 0, 0.5f),
                transform.rotation);
            loot.BroadcastMessage("SetData", data, SendMessageOptions.DontRequireReceiver);
        } else {
            // Items without a prefab use the generic drops object at the given position, told
            // which block to show through SelectBlock.
            loot = (GameObject)Instantiate(
            drops,
            currentBlock,
            transform.rotation);
			Block blk = new Block(BlockTypes.GetByName(name), data);
			loot.BroadcastMessage ("SelectBlock", blk);
            
        }
		
		// SetCount and SetPickup use the default broadcast options, so Unity reports an error if
		// nothing receives them; SetCountLabel may go unanswered.
		loot.BroadcastMessage("SetCount", count);
        loot.BroadcastMessage("SetCountLabel", stackCount, SendMessageOptions.DontRequireReceiver);
        loot.BroadcastMessage("SetPickup", pickup);
    }

	/// <summary>
	/// Routes through the name overload so the collectable check and the solid-block fallback
	/// apply.
	/// </summary>
	public void DropLoot(Vector3 currentBlock, InvGameItem item, bool pickup )
	{
		DropLoot(currentBlock,item.name,item.data,item.count,pickup);
	}
    public void DropLoot(Vector3i currentBlock,InvGameItem item, bool pickup)
    {
        DropLoot(currentBlock, item.name, item.data, item.count, pickup);
    }
    /// <summary>
    /// Only collectable items drop. If the target block is solid, the loot goes to the parent's
    /// position shifted by -0.5 on x and z, which the +0.5 centring for prefab loot cancels out.
    /// </summary>
    public void DropLoot(Vector3i currentBlock, string name, byte data, int count, bool pickup)
    {
        InvBaseItem baseItem = InvDatabase.FindByName(name);
        if (baseItem != null && baseItem.collectable)
        {
            Vector3 blockpos = new Vector3(currentBlock.X, currentBlock.Y, currentBlock.Z);
            if (MasterDatabase.instance.terrain.world[currentBlock].IsSolid)
            {
                blockpos = transform.parent.position - new Vector3(0.5f, 0, 0.5f);
            }
            DropLoot(blockpos, baseItem, data, count, pickup);
        }
    }
    public void DropLoot(Vector3 currentBlock, string name, byte data, int count, bool pickup)
    {
        InvBaseItem baseItem = InvDatabase.FindByName(name);
        if (baseItem != null && baseItem.collectable)
        {
            Vector3 blockpos = currentBlock;
            // The float position is floored to find the block it lies in.
            if (MasterDatabase.instance.terrain.world[new Vector3i(Mathf.FloorToInt(currentBlock.x), Mathf.FloorToInt(currentBlock.y), Mathf.FloorToInt(currentBlock.z))].IsSolid)
            {
                blockpos = transform.parent.position - new Vector3(0.5f, 0, 0.5f);			   
            }
            DropLoot(blockpos, baseItem, data, count, pickup);
        }
    }
    /// <summary>
    /// Drops everything except Dragon Heart, calls OnLeftClick on each player panel slot, then
    /// drops again so anything those calls put into storage is dropped too. The first label then
    /// shows a fixed message and the second and third are hidden.
    /// </summary>
    public void DropAll()
    {
		_DropAll();
         foreach(UIPlayerPanelSlot playSlot in playerPanelSlots) {
             playSlot.OnLeftClick();
        }
		_DropAll();

        dropItemLabels[0].gameObject.SetActive(true);
        dropItemLabels[1].gameObject.SetActive(false);
        dropItemLabels[2].gameObject.SetActive(false);
        dropItemLabels[0].text = "物品全部掉落";
    }
	private void _DropAll()
	{
		foreach (var store in storage)
		{
			foreach (var slot in store)
			{
				var item = slot.item;
				if (item != null)
				{
					// Dragon Heart never drops and stays in its slot.
					if(item.baseItem.name !="Dragon Heart") {
					   DropLoot(transform.parent.position, item, false);
					   slot.item = null;
					}
				}
			}
		}
	}
	
    /// <summary>
    /// Drops a tenth of the item total: non-Dragon-Heart slot items plus equipped items, so 25
    /// items with 3 equipped give 28 / 10 = 2. That many distinct indices are chosen among the slot
    /// items, retrying duplicates, and the second pass numbers the same items in the same order so
    /// the indices line up.
    /// </summary>
    public void RandomDrop()
    {
        int numberOfItem = 0;
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (item != null)
                {
                    if (item.baseItem.name != "Dragon Heart") {
                      numberOfItem++;    
                    }
                }
            }
        }
        int numberOfEquip = 0;
        // Read from the InvEquipment on this GameObject rather than through the equipment field.
        numberOfEquip = GetComponent<InvEquipment>().equipedNum;
        int allItemNumber = numberOfItem + numberOfEquip;
        int dropNumber = allItemNumber/10;
        
        List<int> dropedItem = new List<int>();
        List<string> dropItemName = new List<string>();
        for (int i = 0;i < dropNumber;i++) {
            int dropOne = UnityEngine.Random.Range(0,numberOfItem);
            if (!dropedItem.Contains(dropOne)) {
                dropedItem.Add(dropOne);
            }
            else {
                i--;
                continue;
            }
        }
        int index = 0;


        //deathbutton
        if (dropNumber > 0) {
            // The button text depends only on whether anything will drop.
            deathButton.text = "立即拾取";
        } else {
            deathButton.text = "立即复活";
        }
        //drop items
        foreach (var store in storage)
        {
            foreach (var slot in store)
            {
                var item = slot.item;
                if (item != null)
                {
                    if (item.baseItem.name != "Dragon Heart") {
                        if (dropedItem.Contains(index)) {
                            // randomNum is a stack count from 1 to stackCount. Drawing the maximum
                            // drops the item's full raw count and empties the slot; otherwise
                            // randomNum full stacks are dropped and subtracted, e.g. a draw of 2
                            // at durability 10 moves 20 units.
                            int randomNum = UnityEngine.Random.Range(1, item.stackCount + 1);
                            if (randomNum == item.stackCount) {
                                // An item held in either hand is unequipped before it leaves its
                                // slot or shrinks.
                                if (equipment.rightHand.item == item || equipment.leftHand.item == item) {
                                    equipment.Unequip(item.slot);
                                }
                                DropLoot(transform.parent.position + Vector3.up, item.name, item.data, item.count, false);
                                dropItemName.Add(T.translate(SheetTitle.block, item.name) + "x" + randomNum.ToString() + "   " + T.translate(SheetTitle.ui, "drop"));
                                slot.item = null;
                                dropedItem.Remove(index);
                            }
                            else {
                                if (equipment.rightHand.item == item || equipment.leftHand.item == item) {
                                    equipment.Unequip(item.slot);
                                }
                                DropLoot(transform.parent.position + Vector3.up, item.name, item.data, randomNum*item.durability, false);
                                dropItemName.Add(T.translate(SheetTitle.block, item.name) + "x" + randomNum.ToString() + "   " + T.translate(SheetTitle.ui, "drop"));
                                item.count -= (randomNum*item.durability);
                                dropedItem.Remove(index);
                            }
                        }
                        // index advances only for non-Dragon-Heart items, matching the counting
                        // pass.
                        index++;   
                    }
                }
            }
        }

        // Shows one drop message per label and hides the remaining labels; exceptions here are
        // ignored.
        try
        {
            for (int i = 0; i < dropItemLabels.Length; i++)
            {
                if (i >= dropItemName.Count)
                {
                    dropItemLabels[i].gameObject.SetActive(false);
                }
                else
                {
                    dropItemLabels[i].gameObject.SetActive(true);
                    dropItemLabels[i].text = dropItemName[i];
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Applies the same rename to each storage in turn.
    /// </summary>
    public void Convert(string fromName, int fromData, string toName, int toData)
    {
        foreach (var store in storage)
        {
            store.Convert(fromName, fromData, toName, toData);
        }
    }
}

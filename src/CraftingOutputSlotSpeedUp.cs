/*
 * Runs timed crafting for a furnace or cauldron output slot: one recipe batch completes every
 * recipe.minutes, the product builds up in available, and the output and batch start are saved in
 * storage for the station at the static location. OnEnable loads that state, picks the furnace or
 * cauldron delegates, resumes the timer and catches up elapsed batches through OnComplete. After
 * that, getRecipe (reached through UpdateItem) starts, keeps or stops batches. While a batch runs,
 * recipeCount items of available are held back, and the pick-up overrides hand out only the rest.
 * PostNotification schedules a message for when all allowed batches finish, and OnPurchase
 * completes them at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Blocksters.MathLib;
using Blocksters.Terrain;

public class CraftingOutputSlotSpeedUp : CraftingOutputSlot
{
	/// <summary>
	/// Its enabled flag marks that a batch is in progress, and its OnPurchase event finishes all
	/// remaining batches at once.
	/// </summary>
	public PurchaseSpeedUp speedUp;
	/// <summary>
	/// Holds the slot's output item and the current batch's start time for each station location.
	/// </summary>
	public FurnaceItemStorage storage;
	public UITimedFill timedFill;
	/// <summary>
	/// When set, the fuel's total burn time caps how many batches can run, and crafting consumes
	/// its energy.
	/// </summary>
	public UICraftingSlotTimed timedSlot;
	private DateTime startTime;
	private DateTime finalTime;
	/// <summary>
	/// The time when every batch the grid allows would be done, measured from startTime; it is set
	/// to now when none can run.
	/// </summary>
	private DateTime maxCraftTime;
	private int maxCraftAmount;
	private Recipe currentRecipe;
	/// <summary>
	/// Items produced per batch; while a batch runs, this many items of available are its reserve
	/// and cannot be taken.
	/// </summary>
	private int recipeCount;
	/// <summary>
	/// The stack shown in the slot, including the reserve of the running batch.
	/// </summary>
	private InvGameItem available;
	private bool canPickUp;
	/// <summary>
	/// False while OnEnable sets up, so getRecipe only looks up the recipe and does not start or
	/// stop batches.
	/// </summary>
	private bool didInit;

	/// <summary>
	/// Static and shared by every instance: the station whose saved state OnEnable loads and whose
	/// notification is managed.
	/// </summary>
	public static Vector3i location;
	/// <summary>
	/// Static delegates that OnEnable sets from whichever station output was enabled last; that
	/// output decides them for every instance.
	/// </summary>
	private static Action<Vector3i, Notify.DelayedMessage> AddLocation;
	private static Action<Vector3i> RemoveLocation;
	private static Action AddCraftTime;
	private static Action RemoveCraftTime;

	/// <summary>
	/// Loads the station at location and lowers the last loot entry by one. It then writes the
	/// output back without the running batch's reserve, so 7 items with a reserve of 2 store 5.
	/// </summary>
	public void CalculateDrop()
	{
		OnEnable();

		if (timedSlot != null)
		{
			var tempLoot = new LootItem();

			var lastIndex = storage.lootList.Count - 1;
			if (lastIndex >= 0)
			{
				var lastLoot = storage.lootList[lastIndex];
			    tempLoot.name = lastLoot.name;
                tempLoot.data = lastLoot.data;
				tempLoot.count = lastLoot.count - 1;
				storage.lootList[lastIndex] = tempLoot;
				storage.Save();
			}
		}

		if (available != null)
		{
			CalculateMaxCraftTime();
			// Clears this station's scheduled notification and rewrites or deletes the saved
			// latest finish time for its kind.
			RemoveCraftTime();
			var newItem = InvDatabase.CreateItem(available);
			if (speedUp.enabled)
			{
				newItem.count -= recipeCount;
			}
			storage.output = newItem;
			storage.start = startTime;
		}		
	}

	/// <summary>
	/// Reloads the station at location, then schedules or clears its finish notification.
	/// </summary>
	public void CalculateNotification()
	{
		OnEnable();
		
		if (available != null)
		{
			PostNotification();
		}
	}

	public void OnEnable()
	{
		// Storage must be loaded first because everything below reads its output and start.
		storage.LoadData(location);
		Notify.location = location;

		// The delegates are chosen by comparing this slot with the master database's two outputs;
		// a slot that is neither keeps the previous ones.
		if (this == MasterDatabase.instance.furnaceOutput)
		{
			AddLocation = MasterDatabase.instance.AddFurnace;
			RemoveLocation = MasterDatabase.instance.RemoveFurnace;
			AddCraftTime = AddCraftTimeFurnace;
			RemoveCraftTime = RemoveCraftTimeFurnace;
		}
		
		else if (this == MasterDatabase.instance.cauldronOutput)
		{
			AddLocation = MasterDatabase.instance.AddCauldron;
			RemoveLocation = MasterDatabase.instance.RemoveCauldron;
			AddCraftTime = AddCraftTimeCauldron;
			RemoveCraftTime = RemoveCraftTimeCauldron;
		}

		maxCraftTime = DateTime.Now;
		maxCraftAmount = 0;
		didInit = false;
		available = storage.output;
		currentRecipe = base.getRecipe() as Recipe;

		// A saved batch is resumed only when the saved output is the product of the recipe now in
		// the grid.
		if (currentRecipe != null && available != null && currentRecipe.result.baseItemID == available.baseItemID)
		{
			recipeCount = currentRecipe.result.count;
			startTime = storage.start;
			// The batch ends recipe.minutes after its saved start. With a start 25 minutes ago and
			// a 10-minute recipe, finalTime has already passed and OnComplete catches up.
			finalTime = storage.start.AddMinutes(currentRecipe.minutes);
			timedFill.startTime = startTime;
			timedFill.finalTime = finalTime;
			CalculateMaxCraftTime();
			speedUp.displayTime.finalTime = maxCraftTime;

			if (finalTime < DateTime.Now)
			{
				if (!speedUp.enabled)
				{
					speedUp.enabled = true;
				}
				OnComplete();
			}
            
            else
			{
				if (!speedUp.enabled)
				{
					speedUp.enabled = true;
				}
				if (!timedFill.enabled)
				{
					timedFill.enabled = true;
				}
			}
		}
		
		// CalculateDrop and CalculateNotification run this again while enabled: the handlers are
		// taken off first so each stays added once.
		speedUp.OnPurchase -= OnPurchase;
		speedUp.OnPurchase += OnPurchase;
		timedFill.OnComplete -= OnComplete;
		timedFill.OnComplete += OnComplete;

		if (available != null)
		{
			// Pick-up is allowed when the stack holds more than the reserve or no batch runs; for
			// example, 3 items with a reserve of 2 leave 1 to take.
			if (available.count > recipeCount || !speedUp.enabled)
			{
				canPickUp = true;
			}
		}
		
		// From here on, getRecipe runs its full logic, which can start, keep or stop a batch.
		didInit = true;
		UpdateItem();
	}

	/// <summary>
	/// Copies the live stack and start time back into the storage fields; storage.Save is not
	/// called here.
	/// </summary>
	private void OnDisable()
	{
		canPickUp = false;
		speedUp.OnPurchase -= OnPurchase;
		timedFill.OnComplete -= OnComplete;
		storage.output = available;
		storage.start = startTime;
	}
	
	/// <summary>
	/// Matches the grid, with ingredients converted to energy, against the recipe manager, then
	/// sets maxCraftAmount and maxCraftTime.
	/// </summary>
	private void CalculateMaxCraftTime()
	{
		var items = GetItemArray();
		ConvertToEnergy(items);
		Recipe currItem = new Recipe(items);
		var matchingRecipe = recipeManager.search(currItem);
		
		if (matchingRecipe != null)
		{
			var newTotalBurnTime = double.MinValue;
			if (timedSlot != null)
			{
				newTotalBurnTime = timedSlot.TotalBurnTime;

				if (newTotalBurnTime > 0)
				{
					var recipe = matchingRecipe as Recipe;
					// Counts the whole batches the fuel covers: 25 minutes of burn time and a
					// 10-minute recipe give 2.
					var tCount = (int)(newTotalBurnTime / recipe.minutes);
					maxCraftAmount = tCount;
					if (maxCraftAmount > 0)
					{
						for (int i = 0; i < recipe.ingredients.GetLength(0); ++i)
						{
							for (int j = 0; j < recipe.ingredients.GetLength(1); ++j)
							{
								var item = currItem.ingredients[i, j];
								var recipeIngred = recipe.ingredients[i, j];
								
								// Each non-energy cell limits the amount by integer division: 3
								// items where the recipe needs 2 allow 1, so the amount drops from
								// 2 to 1.
								if (recipeIngred != null && recipeIngred.name != "Energy")
								{
									var minTakenCount = item.count / recipeIngred.count;
									maxCraftAmount = Mathf.Min(maxCraftAmount, minTakenCount);
								}
							}
						}
					}
				}
			}
            
            else
			{
				// Without a fuel slot, the recipe itself reports how many times the grid can be
				// crafted.
				maxCraftAmount = matchingRecipe.MaxCraft(currItem);
			}

			// For example, 3 batches of a 10-minute recipe end 30 minutes after startTime, the
			// start of the running batch.
			newTotalBurnTime = (matchingRecipe as Recipe).minutes * maxCraftAmount;
			if (maxCraftAmount > 0)
			{
				maxCraftTime = startTime.AddMinutes(newTotalBurnTime);
			}

			else
			{
				maxCraftTime = DateTime.Now;
			}
			speedUp.displayTime.finalTime = maxCraftTime;
		}
		
		else
		{
			maxCraftTime = DateTime.Now;
		}
	}

	/// <summary>
	/// Removes the old notification for this location first, then schedules a new one only when a
	/// batch remains.
	/// </summary>
	private void PostNotification()
	{
		RemoveCraftTime();
		CalculateMaxCraftTime();

		if (maxCraftTime > DateTime.Now)
		{
			// The message counts all remaining output: 3 batches of 2 items announce 6.
			var message = Notify.DelayedNotification(maxCraftTime, "Finished crafting...\n" + maxCraftAmount * recipeCount + "x " + available.name + "\nLocation: " + Notify.location, Color.green, 5);
			AddLocation(location, message);
			AddCraftTime();
		}
		
		else
		{
			RemoveLocation(location);
		}
	}

	/// <summary>
	/// Returns the latest time key in Notify.message among the given messages, or DateTime.MinValue
	/// when none is found.
	/// </summary>
	private DateTime FindFinalTime(Dictionary<Vector3i, Notify.DelayedMessage>.ValueCollection messages)
	{
		var finalTime = DateTime.MinValue;
		foreach (var message in messages)
		{
			var index = Notify.message.IndexOfValue(message);
			if (index >= 0 && index < Notify.message.Count)
			{
				var time = Notify.message.ElementAt(Notify.message.IndexOfValue(message));
				if (time.Key > finalTime)
				{
					finalTime = time.Key;
				}
			}
		}

		return finalTime;
	}

	/// <summary>
	/// Saves the latest finish time across all furnace locations, keyed by the loaded world's name.
	/// </summary>
	private void AddCraftTimeFurnace()
	{
		var finalTime = FindFinalTime(MasterDatabase.furnaceLocation.Values);
		PlayerPrefs.SetString(WorldManager.loadedWorldName + "Furnace", finalTime.ToString());
	}

	/// <summary>
	/// Drops this location's furnace notification, then saves the latest remaining finish time, or
	/// deletes the key when no furnace is left.
	/// </summary>
	private void RemoveCraftTimeFurnace()
	{
		Notify.DelayedMessage message;
		if (MasterDatabase.furnaceLocation.TryGetValue(location, out message))
		{
			Notify.RemoveDelayedNotification(message);
			MasterDatabase.furnaceLocation.Remove(location);
		}

		if (MasterDatabase.furnaceLocation.Count > 0)
		{
			var finalTime = FindFinalTime(MasterDatabase.furnaceLocation.Values);
			PlayerPrefs.SetString(WorldManager.loadedWorldName + "Furnace", finalTime.ToString());
		}

		else
		{
			PlayerPrefs.DeleteKey(WorldManager.loadedWorldName + "Furnace");
		}
	}

	private void AddCraftTimeCauldron()
	{
		var finalTime = FindFinalTime(MasterDatabase.cauldronLocation.Values);
		PlayerPrefs.SetString(WorldManager.loadedWorldName + "Cauldron", finalTime.ToString());
	}

	private void RemoveCraftTimeCauldron()
	{
		Notify.DelayedMessage message;
		if (MasterDatabase.cauldronLocation.TryGetValue(location, out message))
		{
			Notify.RemoveDelayedNotification(message);
			MasterDatabase.cauldronLocation.Remove(location);
		}

		if (MasterDatabase.cauldronLocation.Count > 0)
		{
			var finalTime = FindFinalTime(MasterDatabase.cauldronLocation.Values);
			PlayerPrefs.SetString(WorldManager.loadedWorldName + "Cauldron", finalTime.ToString());
		}
		
		else
		{
			PlayerPrefs.DeleteKey(WorldManager.loadedWorldName + "Cauldron");
		}
	}

	#region Overrides

	public override InvGameItem observedItem
	{
		get { return available; }
	}

	/// <summary>
	/// getRecipe runs first so that starting, finishing or stopping a batch updates available
	/// before the base class refreshes.
	/// </summary>
	public override void UpdateItem()
	{
		getRecipe();
		base.UpdateItem();
	}

	public override IRecipe getRecipe()
	{
		currentRecipe = base.getRecipe() as Recipe;
		if (currentRecipe != null)
		{
			(recipeManager as RecipeExperimentManager).recipeVariant.TryGetValue(currentRecipe, out speedUp.variant);
		}

		if (!didInit)
		{
			return currentRecipe;
		}

		if (currentRecipe != null)
		{
			CalculateMaxCraftTime();

			// A recipe for which the fuel or ingredients allow no batch is handled as no recipe.
			if (maxCraftAmount <= 0)
			{
				currentRecipe = null;
			}
		}

		if (currentRecipe != null)
		{
			if (available != null)
			{
				if (currentRecipe.result.baseItemID == available.baseItemID)
				{
					// Same product with a batch running: only the notification is refreshed.
					if (speedUp.enabled)
					{
						PostNotification();
						return currentRecipe;
					}
                    
                    else
					{
						// Same product while idle: a reserve is added on top of the leftover
						// stack, so 4 items become 6 for a 2-item recipe, and the code below
						// starts a batch.
						available.count += recipeCount;
					}
				}

                else
                {
                    // Another product while a batch runs: the reserve is removed and the timers
                    // stop. If the slot became empty, the nested UpdateItem starts the new recipe.
                    if (speedUp.enabled)
					{
						available.count -= recipeCount;

						if (available.count == 0)
						{
							available = null;
						}

						speedUp.enabled = false;
						timedFill.enabled = false;
						RemoveLocation(location);
						UpdateItem();
						return currentRecipe;
					}
                    // Another product sits idle in the slot, so nothing starts until it is taken.
                    return currentRecipe;
                }
			}
            
            else
			{
				available = currentRecipe.result;
			}

			if (!speedUp.enabled)
			{
				// A new batch starts now and ends recipe.minutes later, and the recipe's cost is
				// passed to the speed-up.
				recipeCount = currentRecipe.result.count;
				speedUp.costPerMinute = currentRecipe.cost;

				var now = DateTime.Now;
				startTime = now;
				finalTime = now.AddMinutes(currentRecipe.minutes);
				timedFill.startTime = startTime;
				timedFill.finalTime = finalTime;
				speedUp.enabled = true;
				timedFill.enabled = true;

				PostNotification();
			}
		}

		else
		{
			// No recipe: the reserve is dropped. With pick-up locked the whole stack is cleared;
			// otherwise only recipeCount is subtracted.
			if (speedUp.enabled && available != null)
			{
				if (!canPickUp)
				{
					available = null;
				}

				else
				{
					available.count -= recipeCount;
				}
			}
			
			speedUp.enabled = false;
			timedFill.enabled = false;
			PostNotification();
		}
		
		return currentRecipe;
	}

	/// <summary>
	/// Takes half of what lies beyond the reserve, rounded down, but a single item is taken whole:
	/// 7 items with a reserve of 2 give 5, so 2 are dragged.
	/// </summary>
	public override void DragHalf()
	{
		InvGameItem item = InvDatabase.CreateItem(available);
		int num = available.count;
		if (speedUp.enabled)
		{
			num -= recipeCount;
		}
		if (num > 1)
		{
			num >>= 1;
		}
		
		item.count = num;
		longHoldEnabled = false;
		UIItemSlot.mDraggedItem = item;
		UIItemSlot.dragOrigin = this;
		UIItemSlot.dragTouch = UICamera.currentTouch;
		NGUITools.PlaySound(grabSound);
		UpdateCursor();
		available.count -= num;
		
		if (available.count == 0)
		{
			available = null;
		}

		// Once only the reserve is left, pick-up stays locked until a batch finishes.
		if (available != null && available.count <= recipeCount && speedUp.enabled)
		{
			canPickUp = false;
		}

		UpdateItem();
	}

	public override void DragOne()
	{
		if (!canPickUp)
		{
			return;
		}
		longHoldEnabled = false;
		UIItemSlot.mDraggedItem = InvDatabase.CreateItem(available.baseItem, available.data, 1);
		UIItemSlot.dragOrigin = this;
		UIItemSlot.dragTouch = UICamera.currentTouch;
		NGUITools.PlaySound(grabSound);
		UpdateCursor();
		available.count--;
		
		if (available.count == 0)
		{
			available = null;
		}

		if (available != null && available.count <= recipeCount && speedUp.enabled)
		{
			canPickUp = false;
		}
        
		UpdateItem();
	}

	public override void GrabAll()
	{
		if (canPickUp)
		{
			NGUITools.PlaySound(placeSound);
			if (UIItemSlot.mDraggedItem != null)
			{
				return;
			}
			// Takes everything above the reserve: 7 items with a reserve of 2 drag 5.
			int num = available.count;
			if (speedUp.enabled)
			{
				num -= recipeCount;
			}
			longHoldEnabled = false;
			UIItemSlot.mDraggedItem = InvDatabase.CreateItem(available.baseItem, available.data, num);
			UIItemSlot.dragOrigin = this;
			UIItemSlot.dragTouch = UICamera.currentTouch;
			NGUITools.PlaySound(grabSound);
			UpdateCursor();
			available.count -= num;
			
			if (available.count == 0)
			{
				available = null;
			}
			canPickUp = false;
            
			UpdateItem();
		}
	}

	public override void OnPress(bool pressed)
	{
		if (!pressed)
		{
			totalDrag = 0f;
		}

		if (ControllerCheck.hasController)
		{
			UICustomCursor.SetPosition(gameObject);
		}
		
		// The long-hold coroutine starts only when there is something to take and nothing is being
		// dragged; any other press or release stops it.
		if (pressed && UIItemSlot.mDraggedItem == null && available != null)
		{
			UIItemSlot.dragTouch = UICamera.currentTouch;
			UIItemSlot.dragOrigin = this;
			StartCoroutine("LongHold");
		}
        
		else
		{
			StopCoroutine("LongHold");
		}
        
		if (!pressed && UIItemSlot.dragTouch == UICamera.currentTouch)
		{
			UIItemSlot.dragTouch = null;
		}
	}

	public override void OnClick()
	{
		if (canPickUp)
		{
			if (UIItemSlot.mDraggedItem != null)
			{
				return;
			}

			// The current touch id picks the action. Ids not listed, other than -102, fall back to
			// the keyboard: Shift takes half, Control takes all, otherwise the stack is collected.
			if (UICamera.currentTouchID == -105)
			{
				OnLeftClick();
			}

			else if (UICamera.currentTouchID == -104 || UICamera.currentTouchID == -106 || UICamera.currentTouchID == -2)
			{
				GrabAll();
			}

			else if (UICamera.currentTouchID == -103 || UICamera.currentTouchID == -3)
			{
				DragHalf();
			}
            
			else if (UICamera.currentTouchID == -101)
			{
				DragOne();
			}

			else if (UICamera.currentTouchID != -102)
			{
				if (Input.GetKey(KeyCode.LeftShift))
				{
					DragHalf();
				}

				else if (Input.GetKey(KeyCode.LeftControl))
				{
					GrabAll();
				}

				else
				{
					OnLeftClick();
				}
			}
		}
	}

	public override void OnLeftClick()
	{
		if (available != null)
		{
			// Collects everything above the reserve straight into the inventory; when the
			// collector cannot take that amount, nothing changes.
			int count = available.count;
			if (speedUp.enabled)
			{
				count -= recipeCount;
			}
			if (inventoryCollector.CanCollect(available.name, available.data, count))
			{
				inventoryCollector.Collect(available.name, available.data, count);
				available.count -= count;
				
				if (available.count == 0)
				{
					available = null;
				}
				canPickUp = false;
				
				UpdateItem();
			}
		}
	}

    public override void OnDrag(Vector2 delta) {
		print("override ondrag");
		if (canPickUp)
		{
			totalDrag += delta.sqrMagnitude;
			// Small movements are ignored until the summed squared deltas reach 200; OnPress
			// resets the sum on release.
			if (totalDrag < 200f)
			{
				return;
			}
			if (UIItemSlot.mDraggedItem != null)
			{
				return;
			}

			int count = available.count;
			if (speedUp.enabled)
			{
				count -= recipeCount;
			}
			if (count <= 0)
			{
				return;
			}

			// The dragged amount is the item's top stack, not the count above the reserve checked
			// just before.
			count = available.topStack;
			longHoldEnabled = false;
			UIItemSlot.mDraggedItem = InvDatabase.CreateItem(available.baseItem, available.data, count);
			UIItemSlot.dragOrigin = this;
			UIItemSlot.dragTouch = UICamera.currentTouch;
			NGUITools.PlaySound(grabSound);
			UpdateCursor();
			available.count -= count;
			if (available.count == 0)
			{
				available = null;
			}
			if (available != null && available.count <= recipeCount && speedUp.enabled)
			{
				canPickUp = false;
			}
			UpdateItem();
		}
	}

	/// <summary>
	/// Each pass crafts one batch, adds a new reserve so the finished one becomes takeable, and
	/// starts the next batch at the previous end. For example, a 10-minute recipe that ended 25
	/// minutes ago crafts three batches, and the next ends in 5 minutes.
	/// </summary>
	private void OnComplete()
	{
		if (available != null && maxCraftAmount > 0)
		{
			var nextRecipe = base.getRecipe();
			if (nextRecipe != null && nextRecipe.result.baseItemID == currentRecipe.result.baseItemID)
			{
				while (nextRecipe != null && finalTime < DateTime.Now)
				{
					canPickUp = true;
					Craft(1);
					if (didInit)
					{
						// maxCraftAmount is counted down only after initialisation; during
						// OnEnable's catch-up it keeps its computed value.
						maxCraftAmount--;
					}
					available.count += recipeCount;
					
					nextRecipe = base.getRecipe();
					if (nextRecipe != null)
					{
						var recipe = nextRecipe as Recipe;
						speedUp.costPerMinute = recipe.cost;
						startTime = finalTime;
						finalTime = startTime.AddMinutes(recipe.minutes);
						timedFill.startTime = startTime;
						timedFill.finalTime = finalTime;
					}
					
					else
					{
						// No further batch: the reserve just added is removed, and the timers and
						// the notification stop.
						available.count -= recipeCount;
						speedUp.enabled = false;
						timedFill.enabled = false;
						RemoveLocation(location);
					}
				}
				
				UpdateItem();
			}
		}
	}
	
	/// <summary>
	/// Finishes every remaining batch at once: 3 batches of 2 add 6 items, and then getRecipe
	/// settles the new state.
	/// </summary>
	private void OnPurchase()
	{
		RemoveCraftTime();
		timedFill.enabled = false;

		var itemCount = recipeCount * maxCraftAmount;
		canPickUp = true;
		Craft(maxCraftAmount);
		available.count += itemCount;
		maxCraftAmount = 0;
		UpdateItem();
	}

	/// <summary>
	/// Consumes fuel energy of count times the recipe minutes and the ingredients count times;
	/// returns available itself, or null when the grid no longer matches.
	/// </summary>
	protected override InvGameItem Craft(int count)
	{
		var items = GetItemArray();
		ConvertToEnergy(items);
		Recipe currItem = new Recipe(items);
		var matchingRecipe = recipeManager.search(currItem);
		if (matchingRecipe == null)
		{
			return null;
		}

		if (timedSlot != null)
		{
			timedSlot.ConsumeEnergy(count * (matchingRecipe as Recipe).minutes);
		}
		matchingRecipe.Consume(currItem, count);
		return available;
	}
	#endregion Overrides
}

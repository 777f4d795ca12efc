using UnityEngine;

/// <summary>
/// The fuel cell of a furnace or cauldron. It takes only fuel; each unit burns for its item's
/// energy in minutes, and what a taken unit has left keeps burning (kept by the furnace storage).
/// </summary>
public class UICraftingSlotTimed : UIItemSlot
{
	int BurnLeft
	{
		get
		{
			FurnaceItemStorage furnace = storage as FurnaceItemStorage;
			return furnace == null ? 0 : furnace.burnLeft;
		}
		set
		{
			FurnaceItemStorage furnace = storage as FurnaceItemStorage;
			if (furnace != null)
				furnace.burnLeft = value;
		}
	}

	/// <summary>
	/// Minutes the fuel can burn, the cell's and what is still burning.
	/// </summary>
	public double TotalBurnTime
	{
		get
		{
			InvGameItem fuel = observedItem;
			return BurnLeft + (fuel == null ? 0 : (double)fuel.count * fuel.baseItem.energy);
		}
	}

	/// <summary>
	/// Burns the minutes, from what is still burning first, then taking whole units.
	/// </summary>
	public void ConsumeEnergy(int minutes)
	{
		int left = BurnLeft;
		InvGameItem fuel = observedItem;
		if (left < minutes && fuel != null && fuel.baseItem.energy > 0)
		{
			int energy = fuel.baseItem.energy;
			int units = Mathf.Min(fuel.count, (minutes - left + energy - 1) / energy);
			left += units * energy;
			fuel.count -= units;
		}
		BurnLeft = Mathf.Max(0, left - minutes);
	}

	protected override InvGameItem Replace(InvGameItem item)
	{
		if (item != null && item.baseItem.energy <= 0)
			return item;
		return base.Replace(item);
	}
}

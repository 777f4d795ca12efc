using UnityEngine;
using System;

/// <summary>
/// An item instance: a base item with data and a raw count. Every change of count is reported
/// through OnCountChange, which is how slots save and redraw.
/// </summary>
public class InvGameItem
{
	InvBaseItem mBaseItem;
	int mCount;

	public byte data;

	public event Action<InvGameItem> OnCountChange;

	public InvGameItem(InvBaseItem baseItem)
	{
		mBaseItem = baseItem;
	}

	public InvBaseItem baseItem
	{
		get
		{
			return mBaseItem;
		}
	}

	public int baseItemID
	{
		get
		{
			return mBaseItem.id;
		}
	}

	public string name
	{
		get
		{
			return mBaseItem.name;
		}
	}

	/// <summary>
	/// The name as the player reads it.
	/// </summary>
	public string itemName
	{
		get
		{
			return T.translate(SheetTitle.block, mBaseItem.name);
		}
	}

	public int count
	{
		get
		{
			return mCount;
		}
		set
		{
			if (mCount != value)
			{
				mCount = value;
				if (OnCountChange != null)
					OnCountChange(this);
			}
		}
	}

	public int durability
	{
		get
		{
			return Mathf.Max(1, mBaseItem.durability);
		}
	}

	/// <summary>
	/// Stacks, rounding up: count 7 with durability 3 is 3.
	/// </summary>
	public int stackCount
	{
		get
		{
			return (mCount - 1) / durability + 1;
		}
	}

	/// <summary>
	/// Uses left in the top stack: count 7 with durability 3 is 1.
	/// </summary>
	public int topStack
	{
		get
		{
			return (mCount - 1) % durability + 1;
		}
	}

	public InvBaseItem.Slot slot
	{
		get
		{
			return mBaseItem.slot;
		}
	}

	public Color color
	{
		get
		{
			return mBaseItem.color;
		}
	}

	public string iconName
	{
		get
		{
			return string.IsNullOrEmpty(mBaseItem.iconName) ? mBaseItem.name : mBaseItem.iconName;
		}
	}

	public UIAtlas iconAtlas
	{
		get
		{
			return mBaseItem.iconAtlas;
		}
	}

	public override string ToString()
	{
		return name + " (" + data + ") x" + mCount;
	}
}

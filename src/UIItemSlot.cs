using UnityEngine;
using System.Collections;

/// <summary>
/// A slot on screen. By default it shows cell number slot of storage; subclasses show other things.
/// A tap with nothing dragged is the slot's own action (OnLeftClick); a drag or a long hold picks
/// the item up as the dragged item, and a tap while dragging drops it here.
/// </summary>
public class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;
	public AudioClip grabSound;
	public AudioClip placeSound;
	public AudioClip errorSound;
	public ItemStorage storage;
	public int slot;

	public static InvGameItem mDraggedItem;
	public static UIItemSlot dragOrigin;
	public static UICamera.MouseOrTouch dragTouch;

	protected bool longHoldEnabled = true;
	protected float totalDrag;

	public static InvGameItem draggedItem
	{
		get
		{
			return mDraggedItem;
		}
	}

	protected ItemSlot Cell
	{
		get
		{
			return storage == null ? null : storage[slot];
		}
	}

	public virtual InvGameItem observedItem
	{
		get
		{
			ItemSlot cell = Cell;
			return cell == null || cell.Locked ? null : cell.item;
		}
	}

	/// <summary>
	/// Puts item here and returns what the hand holds afterwards: the same item or data merges into
	/// the stack here, anything else swaps. A locked cell gives the item back.
	/// </summary>
	protected virtual InvGameItem Replace(InvGameItem item)
	{
		ItemSlot cell = Cell;
		if (cell == null || cell.Locked || storage is StoreInventory)
			return item;
		InvGameItem here = cell.item;
		if (item != null && here != null && here != item && here.baseItem == item.baseItem && here.data == item.data)
		{
			here.count += item.count;
			return null;
		}
		cell.item = item;
		return here;
	}

	public virtual void UpdateItem()
	{
		Redraw();
	}

	void Redraw()
	{
		InvGameItem item = observedItem;
		if (icon != null)
		{
			icon.enabled = item != null;
			if (item != null)
			{
				icon.atlas = item.iconAtlas;
				icon.spriteName = item.iconName;
				icon.color = item.color;
			}
		}
		if (label != null)
			label.text = item == null || item.stackCount <= 1 ? string.Empty : item.stackCount.ToString();
	}

	protected void UpdateCursor()
	{
		if (UICustomCursor.current != null)
			UICustomCursor.current.SetItem(mDraggedItem);
	}

	void Update()
	{
		UpdateItem();
	}

	void Pick(int count)
	{
		InvGameItem item = observedItem;
		// A store's goods are shown, not taken: nothing in the game sells them.
		if (item == null || mDraggedItem != null || count <= 0 || storage is StoreInventory)
			return;
		longHoldEnabled = false;
		if (count >= item.count)
			mDraggedItem = Replace(null);
		else
		{
			mDraggedItem = InvDatabase.CreateItem(item.baseItem, item.data, count);
			item.count -= count;
		}
		dragOrigin = this;
		dragTouch = UICamera.currentTouch;
		NGUITools.PlaySound(grabSound);
		UpdateCursor();
		UpdateItem();
	}

	public virtual void GrabAll()
	{
		InvGameItem item = observedItem;
		if (item != null)
			Pick(item.count);
	}

	public virtual void DragHalf()
	{
		InvGameItem item = observedItem;
		if (item != null)
			Pick(item.count > 1 ? item.count >> 1 : 1);
	}

	public virtual void DragOne()
	{
		Pick(1);
	}

	public virtual void OnLeftClick()
	{
	}

	public virtual void OnClick()
	{
		if (mDraggedItem != null)
		{
			mDraggedItem = Replace(mDraggedItem);
			NGUITools.PlaySound(mDraggedItem == null ? placeSound : errorSound);
			if (mDraggedItem == null)
				dragOrigin = null;
			UpdateCursor();
			UpdateItem();
		}
		else
			OnLeftClick();
	}

	public virtual void OnDrop(GameObject go)
	{
		OnClick();
	}

	public virtual void OnPress(bool pressed)
	{
		if (!pressed)
			totalDrag = 0f;
		if (pressed && mDraggedItem == null && observedItem != null)
		{
			longHoldEnabled = true;
			dragTouch = UICamera.currentTouch;
			dragOrigin = this;
			StartCoroutine("LongHold");
		}
		else
			StopCoroutine("LongHold");
	}

	/// <summary>
	/// The drag picks up the top stack once the squared movement passes 200.
	/// </summary>
	public virtual void OnDrag(Vector2 delta)
	{
		totalDrag += delta.sqrMagnitude;
		if (totalDrag >= 200f && observedItem != null)
			Pick(observedItem.topStack);
	}

	/// <summary>
	/// Holding a press half a second picks up half the stack.
	/// </summary>
	IEnumerator LongHold()
	{
		yield return new WaitForSeconds(0.5f);
		if (longHoldEnabled)
			DragHalf();
	}
}

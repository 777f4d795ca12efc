/*
 * Shows one gift entry with an icon, a count and a description, and when it is pressed turns its
 * stored name and data byte into an inventory item for the RecipeItemClick on the same object.
 * overrideAtt fills the fields that OnPress reads.
 */
using UnityEngine;

public class GiftItem : MonoBehaviour
{
	public UILabel Count;

	public UISlicedSprite Icon;

	public UILabel Label;

	private string itemEnName;

	private byte itemData;

	public GiftItem()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void overrideAtt(string _spriteName, string _count, string _des, string _enName, byte _data)
	{
		this.Icon.spriteName = _spriteName;
		this.Count.text = _count;
		this.Label.text = _des;
		this.itemEnName = _enName;
		this.itemData = _data;
	}

	public string getItemEnName()
	{
		return this.itemEnName;
	}

	public byte getItemData()
	{
		return this.itemData;
	}

	private void OnPress(bool isPressed)
	{
		// A tap passes the item once, on the press; the release passes nothing.
		if (!isPressed)
		{
			return;
		}
		Debug.Log("SSSh=");
		InvDatabase.GameItem gameItem = new InvDatabase.GameItem();
		// Without a stored name, the name comes from the shown label text through T.ItemNames.
		if (!string.IsNullOrEmpty(this.itemEnName))
		{
			gameItem.name = this.itemEnName;
		}
		else
		{
			gameItem.name = T.ItemNames(this.Label.text, new object[0]);
		}
		Debug.Log("SSS=" + gameItem.name);
		gameItem.data = this.itemData;
		InvGameItem invGameItem = InvDatabase.CreateItem(gameItem);
		// This GameObject needs a RecipeItemClick component.
		base.transform.GetComponent<RecipeItemClick>().PassItem(invGameItem, Color.white, null, false);
	}
}

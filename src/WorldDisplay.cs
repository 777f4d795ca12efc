/*
 * Shows one saved world as a list entry. ShowWorld stores the description, writes the world's name
 * in white, and picks an icon, icon scale and background colour from its mode. The click handlers
 * then pass that stored description to whichever listeners are subscribed.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class WorldDisplay : MonoBehaviour
{
	public delegate void OnClickDelegate(WorldManager.WorldDescription desc);
	public event OnClickDelegate OnClick;
	public event OnClickDelegate OnDelete;
	WorldMode mode;
	public UILabel label;
	public UISlicedSprite typeSprite;
	public UISlicedSprite backgroundSprite;
	WorldManager.WorldDescription desc;

	/// <summary>
	/// A mode other than the three listed leaves the sprite, scale and background colour as they
	/// were.
	/// </summary>
	void SetTypeIcon() {
		switch (mode) {
			case WorldMode.Freedom:
				typeSprite.spriteName = "Creative";
				typeSprite.gameObject.transform.localScale = new Vector3(1, 0.9f, 1);
				backgroundSprite.color = Color.green;
				break;
			case WorldMode.Hardcore:
				typeSprite.spriteName = "SkullDie";
				typeSprite.gameObject.transform.localScale = new Vector3(0.9f, 1, 1);
				backgroundSprite.color = Color.black;
				break;
			case WorldMode.Standard:
				typeSprite.spriteName = "ScrollColor";
				typeSprite.gameObject.transform.localScale = new Vector3(0.8f, 1, 1);
				backgroundSprite.color = Color.red;
				break;
		}
	}
		
	public void ShowWorld(WorldManager.WorldDescription desc) {
		this.desc = desc;
		this.mode = this.desc.mode;
		label.text = desc.name;
		label.color = Color.white;
		SetTypeIcon();
	}
	/// <summary>
	/// OnClick is raised only when a listener is subscribed; before ShowWorld runs, the description
	/// passed is null.
	/// </summary>
	public void OnWorldClick() {
		if (OnClick != null)
			OnClick(desc);
	}
	public void OnWorldDeleteClick() {
		if (OnDelete != null)
			OnDelete(desc);
	}
}

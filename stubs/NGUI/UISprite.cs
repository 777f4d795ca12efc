// Stand-in for NGUI's UISprite: an atlas and sprite name, with the fill amount of filled sprites.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Filled }

	public UIAtlas atlas;
	public string spriteName;
	Type mType = Type.Simple;
	float mFill = 1f;

	public virtual Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	public float fillAmount
	{
		get { return mFill; }
		set { mFill = Mathf.Clamp01(value); }
	}
}

// Stand-in for NGUI's UIScrollBar: keeps its value (0..1) and reports changes through onChange.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;
	float mValue = 0f;

	public float scrollValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			ForceUpdate();
		}
	}

	public void ForceUpdate()
	{
		if (onChange != null) onChange(this);
	}
}

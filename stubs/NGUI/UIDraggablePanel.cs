// Stand-in for NGUI's UIDraggablePanel: no geometry, only the drag amount (0..1 per axis) kept in step with its scroll bars.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();

	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public OnDragFinished onDragFinished;

	Vector2 mAmount = Vector2.zero;
	bool mSyncing = false;

	protected void Start()
	{
		if (horizontalScrollBar != null) horizontalScrollBar.onChange += OnScrollBar;
		if (verticalScrollBar != null) verticalScrollBar.onChange += OnScrollBar;
	}

	void OnScrollBar(UIScrollBar sb)
	{
		if (mSyncing) return;
		if (sb == horizontalScrollBar) mAmount.x = sb.scrollValue;
		if (sb == verticalScrollBar) mAmount.y = sb.scrollValue;
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		mAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, true);
	}

	public void UpdateScrollbars(bool recalculateBounds)
	{
		mSyncing = true;
		if (horizontalScrollBar != null) horizontalScrollBar.scrollValue = mAmount.x;
		if (verticalScrollBar != null) verticalScrollBar.scrollValue = mAmount.y;
		mSyncing = false;
	}

	/// <summary>Whether content lies to the left (the panel is not at its start).</summary>
	public bool shouldMoveLeft() { return mAmount.x > 0.001f; }

	/// <summary>Whether content lies to the right (the panel is not at its end).</summary>
	public bool shouldMoveRight() { return mAmount.x < 0.999f; }
}

// Stand-in for NGUI's UITable: lays out its active children in rows and columns (each child one unit plus padding).
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction { Down }

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;

	protected void Start() { Reposition(); }

	protected void LateUpdate()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition()
	{
		List<Transform> children = NGUITools.LayoutChildren(transform, hideInactive, sorted);
		float sign = direction == Direction.Down ? -1f : 1f;
		for (int i = 0; i < children.Count; i++)
		{
			int x = columns > 0 ? i % columns : 0;
			int y = columns > 0 ? i / columns : i;
			Vector3 pos = children[i].localPosition;
			children[i].localPosition = new Vector3(x * (1f + padding.x), sign * y * (1f + padding.y), pos.z);
		}
	}
}

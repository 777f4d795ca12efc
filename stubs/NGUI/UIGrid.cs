// Stand-in for NGUI's UIGrid: lays out its active children in cells, on Start and when repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;

	protected void Start() { Reposition(); }

	protected void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition()
	{
		List<Transform> children = NGUITools.LayoutChildren(transform, hideInactive, sorted);
		for (int i = 0; i < children.Count; i++)
		{
			int a = maxPerLine > 0 ? i % maxPerLine : i;
			int b = maxPerLine > 0 ? i / maxPerLine : 0;
			Vector3 pos = children[i].localPosition;
			children[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * a, -cellHeight * b, pos.z)
				: new Vector3(cellWidth * b, -cellHeight * a, pos.z);
		}
	}
}

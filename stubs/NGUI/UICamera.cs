// Stand-in for NGUI's UICamera: event delivery state; the host taps through Click or Notify.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
	}

	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static Camera currentCamera;

	static GameObject mSelected;
	static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
	static readonly List<GameObject> mHighlighted = new List<GameObject>();

	/// <summary>Setting it sends OnSelect(false) to the old object and OnSelect(true) to the new one.</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Stand-in only: a tap on go with the given touch id (-1 is the left mouse button).</summary>
	public static void Click(GameObject go, int touchID = -1)
	{
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(touchID, out touch)) mTouches[touchID] = touch = new MouseOrTouch();
		currentTouchID = touchID;
		currentTouch = touch;
		selectedObject = go;
		Notify(go, "OnClick", null);
		currentTouch = null;
		currentTouchID = -1;
	}

	public static void Highlight(GameObject go, bool highlighted)
	{
		if (go == null) return;
		if (highlighted) { if (!mHighlighted.Contains(go)) mHighlighted.Add(go); }
		else mHighlighted.Remove(go);
		Notify(go, "OnHover", highlighted);
	}

	public static void ClearHighlights()
	{
		foreach (GameObject go in mHighlighted.ToArray()) Notify(go, "OnHover", false);
		mHighlighted.Clear();
	}
}

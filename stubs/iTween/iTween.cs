// Stand-in for iTween: MoveTo moves the position over the simulated clock (iTween's default ease-out); FadeFrom only runs its time, as rendering is not modelled.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string type;
	Vector3 start, end;
	bool isLocal, started;
	float time = 1f, delay, elapsed;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tw = Launch(target, "move", args);
		object pos = args["position"];
		tw.end = pos is Transform ? ((Transform)pos).position : (Vector3)pos;
		tw.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
	}

	public static void FadeFrom(GameObject target, Hashtable args)
	{
		Launch(target, "fade", args);
	}

	/// <summary>A new tween replaces a running one of the same kind on the target.</summary>
	static iTween Launch(GameObject target, string type, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.type != type) continue;
			old.enabled = false;
			Destroy(old);
		}
		iTween tw = target.AddComponent<iTween>();
		tw.type = type;
		if (args.ContainsKey("time")) tw.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tw.delay = Convert.ToSingle(args["delay"]);
		return tw;
	}

	protected void Update()
	{
		float dt = Time.deltaTime;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f) return;
			dt = -delay;
		}
		if (!started)
		{
			started = true;
			start = isLocal ? transform.localPosition : transform.position;
		}
		elapsed += dt;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (type == "move")
		{
			Vector3 p = Vector3.Lerp(start, end, t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t));
			if (isLocal) transform.localPosition = p;
			else transform.position = p;
		}
		if (t >= 1f)
		{
			enabled = false;
			Destroy(this);
		}
	}
}

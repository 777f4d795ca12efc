// Stand-in for the Unity engine's Animation and AnimationState (animate nothing; keep per-clip state).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
					states[name] = s = new AnimationState();
				return s;
			}
		}

		public void CrossFade(string name, float fadeLength) { }
	}

	public class AnimationState
	{
		public int layer;
	}
}

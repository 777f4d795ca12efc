// Stand-in for the Unity engine's Animation and AnimationState (animate nothing; keep per-clip state and the clip last faded to).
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

		string playing;

		public void CrossFade(string name, float fadeLength) { playing = name; }

		public bool IsPlaying(string name) { return playing == name; }
	}

	public class AnimationState
	{
		public int layer;
	}
}

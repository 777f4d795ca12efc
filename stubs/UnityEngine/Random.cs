// Stand-in for the Unity engine's Random (a shared pseudo-random source).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		/// <summary>Whole number from min (inclusive) to max (exclusive); min when they are equal.</summary>
		public static int Range(int min, int max)
		{
			if (max > min) return rng.Next(min, max);
			if (max < min) return max + 1 + rng.Next(min - max);
			return min;
		}

		/// <summary>Float from min to max, both inclusive.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static float value { get { return (float)(rng.Next((1 << 24) + 1) / (double)(1 << 24)); } }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				} while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}

// Stand-in for the Blocksters voxel kit's ray tracer: the blocks a segment passes through, in order.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Blocksters.Terrain
{
	public static class RayTracer
	{
		public struct Hit
		{
			public int x;
			public int y;
			public int z;
		}

		/// Every block cell the segment from start to start + delta enters, starting with start's own.
		public static IEnumerable<Hit> trace(Vector3 start, Vector3 delta)
		{
			float[] s = { start.x, start.y, start.z };
			float[] d = { delta.x, delta.y, delta.z };
			int[] cell = new int[3], step = new int[3];
			double[] next = new double[3], each = new double[3];
			for (int i = 0; i < 3; i++)
			{
				cell[i] = (int)Math.Floor(s[i]);
				step[i] = Math.Sign(d[i]);
				each[i] = d[i] != 0 ? 1.0 / Math.Abs(d[i]) : double.PositiveInfinity;
				next[i] = d[i] > 0 ? (cell[i] + 1 - s[i]) * each[i] : d[i] < 0 ? (s[i] - cell[i]) * each[i] : double.PositiveInfinity;
			}
			while (true)
			{
				yield return new Hit { x = cell[0], y = cell[1], z = cell[2] };
				int a = next[0] < next[1] ? (next[0] < next[2] ? 0 : 2) : (next[1] < next[2] ? 1 : 2);
				if (next[a] > 1)
					yield break;
				cell[a] += step[a];
				next[a] += each[a];
			}
		}
	}
}

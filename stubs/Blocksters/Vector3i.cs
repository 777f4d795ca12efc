// Stand-in for the Blocksters voxel kit's integer vector (block and chunk coordinates).
namespace Blocksters.MathLib
{
	public struct Vector3i
	{
		public static readonly Vector3i Zero = new Vector3i(0, 0, 0);

		public readonly int X;
		public readonly int Y;
		public readonly int Z;

		public Vector3i(int x, int y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		/// Arithmetic shift of each part: block coordinates to chunk coordinates, flooring negatives.
		public Vector3i ShiftRight(int bits)
		{
			return new Vector3i(X >> bits, Y >> bits, Z >> bits);
		}

		public static bool operator ==(Vector3i a, Vector3i b)
		{
			return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
		}

		public static bool operator !=(Vector3i a, Vector3i b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3i && this == (Vector3i)obj;
		}

		public override int GetHashCode()
		{
			return System.HashCode.Combine(X, Y, Z);
		}

		public override string ToString()
		{
			return "(" + X + ", " + Y + ", " + Z + ")";
		}
	}
}

// Stand-in for the Blocksters voxel kit's world: blocks kept in chunks; a block never set is
// Stone below y = 0 and air (None) from y = 0 up, so the ground is the plane y = 0.
using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
	/// The kit's mode numbers; the game casts its own WorldMode to this one.
	public enum WorldMode
	{
		CoOp = 0,
		SinglePlayer = 1
	}

	/// What a world is saved through (the game's FSWorldPersistence is one).
	public interface IWorldPersistence
	{
	}

	public interface IWorld
	{
		Block this[Vector3i pos] { get; set; }
		Block this[int x, int y, int z] { get; set; }
	}

	public class Chunk
	{
		public const int LogSize = 4;
		public const int Size = 1 << LogSize;

		public readonly Vector3i Origin;
		internal readonly Block[] blocks = new Block[Size * Size * Size];

		internal Chunk(Vector3i origin)
		{
			Origin = origin;
		}

		internal static int Index(Vector3i pos)
		{
			const int mask = Size - 1;
			return ((pos.X & mask) << (2 * LogSize)) | ((pos.Y & mask) << LogSize) | (pos.Z & mask);
		}
	}

	public class World : IWorld
	{
		static readonly Block Air = new Block(BlockTypes.None);
		static readonly Block Ground = new Block(BlockTypes.Stone);

		/// The world last made; the kit's character controllers collide with it.
		public static World Active { get; private set; }

		readonly Dictionary<Vector3i, Chunk> chunks = new Dictionary<Vector3i, Chunk>();

		public World(WorldMode mode)
		{
			Mode = mode;
			Active = this;
		}

		public WorldMode Mode { get; private set; }

		public int ChunkCount
		{
			get { return chunks.Count; }
		}

		public Block this[int x, int y, int z]
		{
			get { return this[new Vector3i(x, y, z)]; }
			set { this[new Vector3i(x, y, z)] = value; }
		}

		public Block this[Vector3i pos]
		{
			get
			{
				Chunk c;
				Block b = chunks.TryGetValue(pos.ShiftRight(Chunk.LogSize), out c) ? c.blocks[Chunk.Index(pos)] : null;
				return b ?? (pos.Y < 0 ? Ground : Air);
			}
			set
			{
				Vector3i key = pos.ShiftRight(Chunk.LogSize);
				Chunk c;
				if (!chunks.TryGetValue(key, out c))
					chunks[key] = c = new Chunk(new Vector3i(key.X << Chunk.LogSize, key.Y << Chunk.LogSize, key.Z << Chunk.LogSize));
				c.blocks[Chunk.Index(pos)] = value ?? Air;
			}
		}
	}
}

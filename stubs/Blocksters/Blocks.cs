// Stand-in for the Blocksters voxel kit's blocks: a block is a type (name, shape, solid, liquid) and a data byte.
using System.Collections.Generic;

namespace Blocksters.Terrain.chunk
{
	public class BlockType
	{
		public enum Shape { Cube, Fence }

		public readonly string name;
		public readonly Shape shape;
		internal readonly bool solid;
		internal readonly bool liquid;

		internal BlockType(string name, Shape shape, bool solid, bool liquid)
		{
			this.name = name;
			this.shape = shape;
			this.solid = solid;
			this.liquid = liquid;
		}
	}

	public static class BlockTypes
	{
		public static readonly BlockType None = new BlockType("None", BlockType.Shape.Cube, false, false);
		public static readonly BlockType Stone = new BlockType("Stone", BlockType.Shape.Cube, true, false);
		public static readonly BlockType CoalOre = new BlockType("Coal Ore", BlockType.Shape.Cube, true, false);
		public static readonly BlockType Water = new BlockType("Water", BlockType.Shape.Cube, false, true);
		public static readonly BlockType Fence = new BlockType("Fence", BlockType.Shape.Fence, true, false);

		static readonly Dictionary<string, BlockType> byName = new Dictionary<string, BlockType>();

		static BlockTypes()
		{
			foreach (BlockType t in new[] { None, Stone, CoalOre, Water, Fence })
				byName[t.name] = t;
		}

		/// The block type with that name; every item of the game has one (a plain solid cube unless listed above).
		public static BlockType GetByName(string name)
		{
			BlockType t;
			if (name == null)
				return null;
			if (!byName.TryGetValue(name, out t))
				byName[name] = t = new BlockType(name, BlockType.Shape.Cube, true, false);
			return t;
		}
	}

	public class Block
	{
		public readonly BlockType type;
		public readonly byte data;

		public Block(BlockType type) : this(type, 0)
		{
		}

		public Block(BlockType type, byte data)
		{
			this.type = type;
			this.data = data;
		}

		public bool IsSolid
		{
			get { return type != null && type.solid; }
		}

		public bool IsLiquid
		{
			get { return type != null && type.liquid; }
		}
	}
}

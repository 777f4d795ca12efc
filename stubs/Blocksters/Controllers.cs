// Stand-in for the Blocksters voxel kit's character controllers, which move objects against the block world.
using Blocksters.MathLib;
using UnityEngine;

namespace Blocksters.Terrain.chunk
{
	/// Moves its object as a point, one axis at a time; an axis whose step would end inside a
	/// solid block of World.Active is not moved and reports its side.
	public class AABBCharacterController : MonoBehaviour
	{
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			Vector3 pos = transform.position;
			if (Step(ref pos, new Vector3(motion.x, 0, 0)) | Step(ref pos, new Vector3(0, 0, motion.z)))
				flags |= CollisionFlags.Sides;
			if (Step(ref pos, new Vector3(0, motion.y, 0)))
				flags |= motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above;
			transform.position = pos;
			return flags;
		}

		/// Moves pos by step unless that ends in a solid block; true when blocked.
		static bool Step(ref Vector3 pos, Vector3 step)
		{
			Vector3 tried = pos + step;
			if (World.Active != null && World.Active[Cell(tried)].IsSolid)
				return true;
			pos = tried;
			return false;
		}

		static Vector3i Cell(Vector3 p)
		{
			return new Vector3i((int)System.Math.Floor(p.x), (int)System.Math.Floor(p.y), (int)System.Math.Floor(p.z));
		}
	}

	/// The kit's terrain-walking controller; only required by vehicle motors.
	public class TerrainCharacterController : MonoBehaviour
	{
	}
}

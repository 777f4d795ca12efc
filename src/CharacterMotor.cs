using UnityEngine;
using Blocksters.Terrain.chunk;

/// <summary>
/// Walks its object through the block world: the input direction (world space, length up to 1)
/// times the forward speed, gravity while not on the ground, a jump from the ground. In a liquid
/// block it is swimming and floats. Moves through the kit's AABBCharacterController.
/// </summary>
[RequireComponent(typeof(AABBCharacterController))]
public class CharacterMotor : MonoBehaviour
{
	public class CharacterMotorMovement
	{
		public float maxForwardSpeed = 6;
		public float gravity = 20;
		public float jumpSpeed = 8;

		/// <summary>
		/// The velocity of the last update, from the distance actually moved.
		/// </summary>
		public Vector3 velocity;
	}

	public class CharacterMotorSwimming
	{
		public bool swimming;
	}

	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorSwimming swimming = new CharacterMotorSwimming();
	public bool grounded;

	Vector3 inputMoveDirection;
	bool inputJump;
	float fallSpeed;

	public virtual void SetInputMoveDirection(int input, Vector3 direction)
	{
		inputMoveDirection = direction;
	}

	public virtual void SetInputJump(bool jumping)
	{
		inputJump = jumping;
	}

	void Update()
	{
		UpdateFunction(Time.deltaTime);
	}

	protected virtual void UpdateFunction(float DT)
	{
		if (DT <= 0)
		{
			return;
		}

		if (swimming.swimming)
		{
			fallSpeed = 0;
		}
		else if (grounded && inputJump)
		{
			fallSpeed = -movement.jumpSpeed;
			inputJump = false;
		}
		else
		{
			fallSpeed += movement.gravity * DT;
		}

		Vector3 motion = inputMoveDirection * movement.maxForwardSpeed;
		motion.y = -fallSpeed;

		Vector3 before = transform.position;
		CollisionFlags flags = GetComponent<AABBCharacterController>().Move(motion * DT);
		grounded = (flags & CollisionFlags.Below) != 0;
		if (grounded || (flags & CollisionFlags.Above) != 0)
		{
			fallSpeed = 0;
		}
		movement.velocity = (transform.position - before) / DT;

		Vector3 p = transform.position;
		World world = World.Active;
		swimming.swimming = world != null && world[Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), Mathf.FloorToInt(p.z)].IsLiquid;
	}
}

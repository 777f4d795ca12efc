using UnityEngine;

/// <summary>
/// Flying in Freedom worlds: while flying the player's motor has no gravity.
/// </summary>
public class FlyController : MonoBehaviour
{
	public CharacterMotor motor;
	public bool flying;

	float gravity;

	public void ToggleFly()
	{
		if (flying)
		{
			StopFlying();
		}
		else if (TerrainLoader.Mode == (Blocksters.Terrain.chunk.WorldMode)WorldMode.Freedom)
		{
			flying = true;
			gravity = motor.movement.gravity;
			motor.movement.gravity = 0;
		}
	}

	public void StopFlying()
	{
		if (flying)
		{
			flying = false;
			motor.movement.gravity = gravity;
		}
	}
}

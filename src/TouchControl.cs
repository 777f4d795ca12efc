using UnityEngine;

/// <summary>
/// The player's movement controls: the "Forward", "Back", "Left" and "Right" buttons move the
/// player's motor (in the player's facing) or, when mounted, steer the vehicle's motor; "Jump"
/// jumps. joyRotation and tiltRotation say whether the right stick or the device tilt turns the
/// view.
/// </summary>
public class TouchControl : MonoBehaviour
{
	public class Tilt
	{
		public Vector3 calibrate;
		public float sensitivity = 1;
	}

	public CharacterMotor motor;
	public bool joyRotation;
	public bool tiltRotation;
	public Tilt tilt = new Tilt();

	void Update()
	{
		Vector3 direction = new Vector3(Axis("Right", "Left"), 0, Axis("Forward", "Back"));
		if (PlayerMounted.isMounted)
		{
			PlayerMounted.motor.SetInputMoveDirection(0, direction);
		}
		else if (motor != null && motor.enabled)
		{
			motor.SetInputMoveDirection(0, motor.transform.rotation * direction);
			if (Input.GetButton("Jump"))
			{
				motor.SetInputJump(true);
			}
		}
	}

	static float Axis(string plus, string minus)
	{
		return (Input.GetButton(plus) ? 1 : 0) - (Input.GetButton(minus) ? 1 : 0);
	}
}

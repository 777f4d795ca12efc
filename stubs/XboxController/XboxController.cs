// Stand-in for the Xbox game-pad input: no pad is connected unless the start connects one (GAME_PAD=xbox);
// a button is released the frame after the start presses "Xbox NAME" (a Button or DPadUp/Down/Left/Right).
public static class XboxController
{
	public enum Button { A, B, X, Y, LB, RB, Back, Start }

	/// Stand-in only: whether a pad is connected.
	public static bool connected;

	public static bool GetButtonUp(Button button)
	{
		return Up(button.ToString());
	}

	public static bool DPadUpUp { get { return Up("DPadUp"); } }
	public static bool DPadDownUp { get { return Up("DPadDown"); } }
	public static bool DPadLeftUp { get { return Up("DPadLeft"); } }
	public static bool DPadRightUp { get { return Up("DPadRight"); } }

	static bool Up(string name)
	{
		return connected && UnityEngine.Input.GetButtonUp("Xbox " + name);
	}
}

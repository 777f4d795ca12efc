// Stand-in for the Xbox game-pad input: no pad is connected, so nothing is ever released,
// unless a test sets connected and names the released buttons (stand-in-only statics).
using System.Collections.Generic;

public static class XboxController
{
	public enum Button { A, B, X, Y, LB, RB, Back, Start }

	/// Stand-in only: whether a pad is connected, and what it released this frame.
	public static bool connected;
	public static readonly HashSet<Button> released = new HashSet<Button>();
	public static bool dPadUp, dPadDown, dPadLeft, dPadRight;

	public static bool GetButtonUp(Button button)
	{
		return connected && released.Contains(button);
	}

	public static bool DPadUpUp { get { return connected && dPadUp; } }
	public static bool DPadDownUp { get { return connected && dPadDown; } }
	public static bool DPadLeftUp { get { return connected && dPadLeft; } }
	public static bool DPadRightUp { get { return connected && dPadRight; } }
}

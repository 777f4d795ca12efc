// Stand-in for the MOGA game-pad manager: no pad is connected unless the start connects one (GAME_PAD=moga,
// a MOGA Pro); a key code is released the frame after the start presses "Moga CODE".
using UnityEngine;

public class MogaManager : MonoBehaviour
{
	/// Stand-in only: whether a pad is connected.
	public static bool connected;

	/// The pad's model (1 is the Pro); 0 while none is connected.
	public int version { get { return connected ? 1 : 0; } }

	public bool GetButtonUp(int keyCode)
	{
		return connected && Input.GetButtonUp("Moga " + keyCode);
	}
}

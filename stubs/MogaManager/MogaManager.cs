// Stand-in for the MOGA game-pad manager: no pad is connected, so nothing is ever released,
// unless a test sets connected and names the released key codes (stand-in-only statics).
using System.Collections.Generic;
using UnityEngine;

public class MogaManager : MonoBehaviour
{
	/// Stand-in only: whether a pad is connected, and the key codes it released this frame.
	public static bool connected;
	public static readonly HashSet<int> released = new HashSet<int>();

	/// The pad's model (1 is the Pro); 0 while none is connected.
	public int version;

	public bool GetButtonUp(int keyCode)
	{
		return connected && released.Contains(keyCode);
	}
}

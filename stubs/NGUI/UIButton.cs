// Stand-in for NGUI's UIButton: referenced by type only.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}

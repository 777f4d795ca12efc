// Stand-in for NGUI's UIAtlas: art is not needed, an atlas is only its name.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

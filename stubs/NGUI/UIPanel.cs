// Stand-in for NGUI's UIPanel: only its enabled state matters here.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

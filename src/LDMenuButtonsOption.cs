/*
 * A component with no members except an empty public constructor.
 */
using UnityEngine;

public class LDMenuButtonsOption : MonoBehaviour
{
    public LDMenuButtonsOption() { }
}

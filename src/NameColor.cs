/*
 * Recolors the object's UILabel to angryNameColor when it receives ChangeNameColor, using the
 * label cached at Start.
 */
using UnityEngine;

public class NameColor : MonoBehaviour
{
    private UILabel name;
    public Color angryNameColor;
	
    void Start()
    {
        name = GetComponent<UILabel>();
    }

    void ChangeNameColor()
    {
        name.color = angryNameColor;
    }
}

/*
 * Formats a bullet-comment label by wrapping the text in an NGUI colour tag, such as
 * [FF0000]text[-].
 */
using UnityEngine;

public class DM : MonoBehaviour
{
	public UILabel label;

	public void Init(string text,string color)
	{
		label.text = "[" + color + "]" + text + "[-]";
	}
}

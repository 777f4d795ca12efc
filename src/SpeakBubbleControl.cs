using System.Collections;
using UnityEngine;

/// <summary>
/// A pet's speech bubble: a line over its head for showTime seconds.
/// </summary>
public class SpeakBubbleControl : MonoBehaviour
{
	public GameObject bubble;
	public UILabel label;
	public float showTime = 3;

	public void LvlUpSpeak()
	{
		Speak(T.UI("I'm getting stronger!"));
	}

	void Speak(string text)
	{
		label.text = text;
		bubble.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(Hide());
	}

	IEnumerator Hide()
	{
		yield return new WaitForSeconds(showTime);
		bubble.SetActive(false);
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// The fade to black on death, on an object tagged "Fade"; it stays until FadeBack at the respawn.
/// </summary>
public class FadeDie : Fade
{
	public static FadeDie fade;

	public static void DoFade(Color color, float time)
	{
		fade = Create<FadeDie>("FadeDie");
		fade.gameObject.tag = "Fade";
		fade.StartCoroutine(fade.FadeTo(1, time));
	}

	public void FadeBack(float time)
	{
		StopAllCoroutines();
		StartCoroutine(Back(time));
	}

	IEnumerator Back(float time)
	{
		yield return StartCoroutine(FadeTo(0, time));
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		if (fade == this)
		{
			fade = null;
		}
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Fades out, loads a scene (Application.LoadLevel at the end of the fade-out) and fades the new
/// scene in; the fade object outlives the load.
/// </summary>
public class LevelLoadFade : Fade
{
	public static void FadeAndLoadLevel(string level, Color color, float fadeOutTime, float fadeInTime, GameObject progressBar)
	{
		LevelLoadFade fade = Create<LevelLoadFade>("LevelLoadFade");
		DontDestroyOnLoad(fade.gameObject);
		if (progressBar != null)
		{
			progressBar.SetActive(true);
		}
		fade.StartCoroutine(fade.Run(level, fadeOutTime, fadeInTime));
	}

	IEnumerator Run(string level, float fadeOutTime, float fadeInTime)
	{
		yield return StartCoroutine(FadeTo(1, fadeOutTime));
		Application.LoadLevel(level);
		yield return null;
		yield return StartCoroutine(FadeTo(0, fadeInTime));
		Destroy(gameObject);
	}
}

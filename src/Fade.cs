using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen fade of color; alpha is how far it covers the screen. DoFade fades out, waits,
/// and fades back in, with an instance of prefab (e.g. the sleep effect) showing meanwhile.
/// </summary>
public class Fade : MonoBehaviour
{
	public float alpha;

	protected static T Create<T>(string name) where T : Fade
	{
		T fade = new GameObject(name).AddComponent<T>();
		return fade;
	}

	public static void DoFade(Color color, float fadeOutTime, float waitTime, float fadeInTime, GameObject prefab)
	{
		Fade fade = Create<Fade>("Fade");
		fade.StartCoroutine(fade.Run(fadeOutTime, waitTime, fadeInTime, prefab));
	}

	IEnumerator Run(float fadeOutTime, float waitTime, float fadeInTime, GameObject prefab)
	{
		if (prefab != null)
		{
			GameObject shown = (GameObject)Instantiate(prefab);
			shown.transform.parent = transform;
		}
		yield return StartCoroutine(FadeTo(1, fadeOutTime));
		yield return new WaitForSeconds(waitTime);
		yield return StartCoroutine(FadeTo(0, fadeInTime));
		Destroy(gameObject);
	}

	protected IEnumerator FadeTo(float target, float time)
	{
		float start = alpha;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			alpha = Mathf.Lerp(start, target, t / time);
			yield return null;
		}
		alpha = target;
	}
}

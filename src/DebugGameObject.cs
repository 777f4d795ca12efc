/*
 * Logs a warning on Awake, OnEnable, Start and OnDisable, passing the GameObject as context so
 * each console entry links to it.
 */
using UnityEngine;

public class DebugGameObject : MonoBehaviour
{
	void Awake()
	{
		Debug.LogWarning("Awake", gameObject);
	}
	
	void OnEnable()
	{
		Debug.LogWarning("OnEnable", gameObject);
	}

	void Start()
	{
		Debug.LogWarning("Start", gameObject);
	}

	void OnDisable()
	{
		Debug.LogWarning("OnDisable", gameObject);
	}
}

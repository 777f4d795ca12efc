/*
 * Lifecycle methods are empty, and Start only calls OnEnable.
 */
using UnityEngine;

public class IfIAP : MonoBehaviour
{
	void OnEnable()
	{
	}
	void Awake()
	{
	}
	void Start()
	{
		OnEnable();
	}
}

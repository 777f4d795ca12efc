/*
 * Each time this object is enabled, it calls the named method on the target object by message.
 */
using UnityEngine;

public class MessageCallDispatcher : MonoBehaviour 
{
	public GameObject target;
	public string function;
	
	void OnEnable()
	{
		target.SendMessage(function);
	}
}

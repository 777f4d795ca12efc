/*
 * At the end of the frame in which it is enabled, hides its object tree if no controller is found.
 */
using UnityEngine;
using System.Collections;

public class ifNoMOGA : MonoBehaviour {
	
	void OnEnable () {
		StartCoroutine( Enable() );
	}
	IEnumerator Enable(){
		
		yield return new WaitForEndOfFrame();

		if( !ControllerCheck.hasController ){
			gameObject.SetActiveRecursively( false );
		}
	}
	
}

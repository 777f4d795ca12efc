using UnityEngine;

public class CallbackExample : MonoBehaviour {
		
	// This is whatever we set the .events.methodName property to in AK Wwise browser,
	// ie. AkAmbient.events.eventName
	void PlaySound(string volume) {
		Debug.Log("called back");
		
		GetComponent<AudioSource>().volume=float.Parse(volume);
		GetComponent<AudioSource>().Play();
	}
	
	void ChangeToYellow() {
		renderer.material.color=Color.yellow;
	}
	
}

/*
 * Starts Unibiller on Awake, subscribing first so that the ready callback logs the result.
 */
using UnityEngine;
using Unibill;

public class InitUnibiller : MonoBehaviour {
	public InitUnibiller() {}
	
	public void Awake() {
		Unibiller.onBillerReady += onInitialised;
		Unibiller.Initialise(null);
	}

	private void onInitialised(UnibillState result) {
		Debug.Log("Unibill initialized result " + result);
	}
}

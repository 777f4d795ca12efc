using UnityEngine;

public class IOSDisappear : MonoBehaviour {
	public Collider[] colliders;
	public GameObject[] gos;
	// Use this for initialization
	void Start () {
		
	}

}

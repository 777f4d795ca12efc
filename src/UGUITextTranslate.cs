using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Replaces a Text's authored string with its translation once, on Start.
/// </summary>
public class UGUITextTranslate : MonoBehaviour {

	private string text;
	private Text tet;
	// Use this for initialization
	void Start () {
		tet = GetComponent<Text>();
		text = tet.text;
		tet.text  = T.UI(text);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

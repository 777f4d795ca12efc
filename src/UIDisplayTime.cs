using System;
using UnityEngine;

public class UIDisplayTime : MonoBehaviour {
	public UILabel label;
	public DateTime finalTime;
	
	TimeSpan labelTime;
	
	void OnEnable(){
		label.enabled = true;
	}
	void OnDisable(){
		label.enabled = false;
	}
	
	void Update () {
		labelTime = finalTime - DateTime.Now; //get the remaining time
		
		// Rounds up so the moment the label first shows 00:00 is the moment finalTime is reached,
		// not a second early.
		TimeSpan t = labelTime + new TimeSpan(0, 0, 1); //add 1 second to this time, otherwise, it will be one second less.
		// Once finalTime has passed the label stays at 00:00.
		if (t < TimeSpan.Zero) t = TimeSpan.Zero;
		
		label.text = string.Empty;
		// Hours are omitted entirely under one hour, giving "mm:ss"; over 99 hours they print with
		// more digits.
		int h = (int)t.TotalHours;
		if (h >= 1)
			label.text+=((h<10)?"0":"") + h.ToString() + ":";
		int minutes = t.Minutes;
		label.text+=((minutes<10)?"0":"") + minutes.ToString() + ":";
		int seconds = t.Seconds;
		label.text+=((seconds<10)?"0":"") + seconds.ToString();
	}
}

/*
 * Each frame, plays a random dig clip in first-person view, or the player Animator's attack
 * trigger otherwise, while an assigned digger or hoe reports progress above 0.01, and otherwise
 * fades back to idle.
 */
using UnityEngine;

public class DigAnimation : MonoBehaviour {
	public string[] digAnimationName;
	public string idleAnimationName;

	private Digger digger;
	private Hoe hoe;

	Animator anim;


	void Start(){
		animation [idleAnimationName].layer = -1;
		anim = GameObject.FindGameObjectWithTag ("Player").transform.FindChild ("Player").GetComponent<Animator>();
	}
	
	/// <summary>
	/// Until this is called, both references stay null and Update only plays idle.
	/// </summary>
	public void AssignDigger(GameObject obj){
		digger = obj.GetComponent<Digger>();
		hoe = obj.GetComponent<Hoe>();
	}
	
	void Update () {
		if( (digger !=null && digger.percentage > 0.01f) || (hoe!=null && hoe.percentage > 0.01f)) {
			if (LDBthirdViewControl.instance.first) {
					
				animation.CrossFade (digAnimationName [Random.Range (0, digAnimationName.Length)], 0.1f);
			} else {
				anim.speed = 2;
				anim.SetTrigger ("attack");
			}
	
		} else {
			animation.CrossFade(idleAnimationName,0.3f);	
			anim.speed = 1;
		}
	}
}

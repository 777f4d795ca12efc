/*
 * Moves a bullet comment left each frame and destroys it once its local x drops below -1000.
 */
using UnityEngine;

public class DMMove : MonoBehaviour
{
	public float speed;

	void Start ()
	{
		
	}
	
	void Update ()
	{
		Check();
	}

	private void Check()
	{
		// A new random speed between 0.3 and 1 is picked every frame, so the motion jitters
		// instead of staying steady.
		speed = Random.Range(0.3f, 1f);

		transform.Translate(new Vector3(-speed * Time.deltaTime,0,0));

		if(transform.localPosition.x < - 1000)
		{
			Destroy(gameObject);
		}
	}
}

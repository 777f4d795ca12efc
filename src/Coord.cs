/*
 * Shows the target's position to one decimal place in three labels, refreshed only when enabled.
 */
using UnityEngine;

public class Coord : MonoBehaviour
{
	public Transform target;
	public UILabel x, y, z;


	void OnEnable()
	{
		x.text = target.position.x.ToString("F1");
		y.text = target.position.y.ToString("F1");
		z.text = target.position.z.ToString("F1");

	}
}

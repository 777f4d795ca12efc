/*
 * Mirrors this component's enabled state onto five optional images: enabling it shows each
 * assigned image, and disabling it hides them again.
 */
using UnityEngine;

public class HUDQuickAccess : MonoBehaviour {

	public GameObject imageA;
	public GameObject imageB;
	public GameObject imageX;
	public GameObject imageY;
	public GameObject imageSelect;

	/// <summary>
	/// The null checks let any subset of the five images be left unassigned without errors.
	/// </summary>
	void OnEnable () {

		if(imageA!=null)	{	imageA.SetActive(true);	}
		if(imageB!=null)	{	imageB.SetActive(true);	}
		if(imageX!=null)	{	imageX.SetActive(true);	}
		if(imageY!=null)	{	imageY.SetActive(true);	}
		if(imageSelect!=null)	{	imageSelect.SetActive(true);}
	}
	
	void OnDisable () {

		if(imageA!=null)	{	imageA.SetActive(false);	}
		if(imageB!=null)	{	imageB.SetActive(false);	}
		if(imageX!=null)	{	imageX.SetActive(false);	}
		if(imageY!=null)	{	imageY.SetActive(false);	}
		if(imageSelect!=null)	{	imageSelect.SetActive(false);	}
	}
	
}

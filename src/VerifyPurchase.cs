using UnityEngine;

/// <summary>
/// The window that asks the player to confirm trading askItem for offerItem; it shows desc.
/// </summary>
public class VerifyPurchase : MonoBehaviour
{
	public UILabel description;

	public void Activate(GameObject reference, InvGameItem offerItem, InvGameItem askItem, string desc)
	{
		description.text = desc;
	}
}

using UnityEngine;

/// <summary>
/// An offer of one item for another, confirmed in the verify-purchase window.
/// </summary>
public class ItemExperiment : MonoBehaviour
{
	public InvDatabase.GameItem offer;
	public InvDatabase.GameItem ask;

	public InvGameItem OfferItem
	{
		get
		{
			return InvDatabase.CreateItem(offer);
		}
	}

	public InvGameItem AskItem
	{
		get
		{
			return InvDatabase.CreateItem(ask);
		}
	}
}

using UnityEngine;

/// <summary>
/// The window shown after a VIP purchase went through.
/// </summary>
public class PurchaseVipWindow : MonoBehaviour
{
	public void show()
	{
		gameObject.SetActive(true);
	}

	public void close()
	{
		gameObject.SetActive(false);
	}
}

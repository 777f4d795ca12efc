/*
 * Each time the window opens, it shows either the message-payment or the network-payment item set,
 * depending on channel. It also marks which packs still carry a first-purchase bonus. The stored
 * FirstPurchase value keeps one decimal digit per pack, and an even digit means the badge shows.
 */
using UnityEngine;

public class LDPurchaseDiamondsWindow : MonoBehaviour {

	public GameObject netItems,messageItems;
	public GameObject[] FirstPurchase_Sprite,FirstPurchase_Des;

	void OnEnable()
	{
		int _firstPC=playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_FirstPurchase,0);
		if(LDGameState.QuDaoID==PackageType.ThreeNet)
		{
			messageItems.SetActive(true);
			netItems.SetActive(false);
			if(_firstPC%2==0)
			{
				showFirstPurchase(0,true);
			}
			else
			{
				showFirstPurchase(0,false);
			}

			// For example, a value of 10 gives 10%2==0, so pack 0 shows. 10/10%2==1, so pack 1
			// hides.
			if(_firstPC/10%2==0)
			{
				showFirstPurchase(1,true);	
			}
			else
			{
				showFirstPurchase(1,false);	
			}
		}
		else
		{
			messageItems.SetActive(false);
			netItems.SetActive(true);

			if(_firstPC%2==0)
			{
				showFirstPurchase(2,true);
			}
			else
			{
				showFirstPurchase(2,false);
			}

			if(_firstPC/10%2==0)
			{
				showFirstPurchase(3,true);
			}
			else
			{
				showFirstPurchase(3,false);
			}

			if(_firstPC/100%2==0)
			{
				showFirstPurchase(4,true);
			}
			else
			{
				showFirstPurchase(4,false);
			}
		}
	}

	void showFirstPurchase(int count,bool _isShow)
	{
		FirstPurchase_Sprite[count].gameObject.SetActive(_isShow);
		FirstPurchase_Des[count].gameObject.SetActive(_isShow);
	}
}

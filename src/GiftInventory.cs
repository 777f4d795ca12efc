/*
 * Daily sign-in reward window. InitData passes the server's normal and VIP award lists to
 * Activate, which binds each one to an AwardItem child of NormalTable or VIPTable. Normal items
 * are marked claimed, expired or pending by comparing their day with
 * LDDailyAwards.currentNormalDay and with a comma-separated list of claimed days kept in player
 * prefs. Receive, hooked to the receive button in Init, runs CollectAwards only once server time
 * is known. CollectAwards grants every item flagged as today's award, appends the claimed day and
 * stamps the time under giftKey or vipgiftKey, the keys LDUtil.NewDay reads to decide whether a
 * claim is still open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 签到窗口
/// </summary>
public class GiftInventory : BaseWindow {

	public GameObject BuyVIPButton;
	public GameObject ReciveButton;
	public UILabel ReciveButtonLabel;
	public Transform NormalTable ;
	public Transform VIPTable;
	public UIDraggablePanel _UIDraggablePanel;
	public UILabel vipDaysLabel;

	/// <summary>
	/// Filled by Activate and read by CollectAwards to find the items flagged as today's award.
	/// </summary>
	private List<AwardItem> normalAwardItemList = new List<AwardItem>();
	private List<AwardItem> vipAwardItemList = new List<AwardItem>();
	private Inventory settings;

	/// <summary>
	/// Player-pref keys for the last claim time, written by SetGiftDate and passed to
	/// LDUtil.instance.NewDay.
	/// </summary>
	private string giftKey = PlayerPrefEnums.GiftDate.ToString();
	private string vipgiftKey = PlayerPrefEnums.vipGiftDate.ToString();
	private InventoryCollector collector;

	public UISprite moveLeft;
	public UISprite moveRight;

	private static GiftInventory _instance;
    public static GiftInventory Instance
    {
		get
		{
			return _instance;
		}
    }

	/**************初始化****************/
	void Init ()
	{
		//从数据读取数据 
		settings = Inventory.Instance;
		// Instance is only set here, so it returns null until Awake has run.
		_instance = this;
		// The "=" replaces any earlier click handler, while the buy button uses "+=" and keeps its
		// existing handlers.
		UIEventListener.Get (ReciveButton.gameObject).onClick = Receive;
		UIEventListener.Get (BuyVIPButton.gameObject).onClick += closeWindow;
		collector = PlayingMobileSceneObject.Instance.collector;
	}


	void Awake ()
	{
		Init ();
		base.Awake ();
	}

	/// <summary>
	/// 通过服务器初始化数据
	/// </summary>
	/// <param name="nornalAwards">Nornal awards.</param>
	/// <param name="vipAwards">Vip awards.</param>
	public void InitData (List<LDDailyAwards.awardItem> nornalAwards, List<LDDailyAwards.awardItem> vipAwards)
    {
        Activate(nornalAwards, vipAwards);
    }

	/// <summary>
	/// 设置签到日期
	/// </summary>
	/// <param name="dt">Dt.</param>
	/// <param name="key">Key.</param>
	void SetGiftDate (System.DateTime dt, string key)
    {
		// DateTime.ToString() uses the current culture's format, so the stored text follows that
		// culture.
		PlayerPrefs.SetString (key, dt.ToString ());
		PlayerPrefs.Save ();
    }

	/// <summary>
	/// Activate the specified nornalAwards and vipAwards.
	/// </summary>
	/// <param name="nornalAwards">Nornal awards.</param>
	/// <param name="vipAwards">Vip awards.</param>
	void Activate (List<LDDailyAwards.awardItem> nornalAwards, List<LDDailyAwards.awardItem> vipAwards)
	{
		normalAwardItemList.Clear ();
		vipAwardItemList.Clear ();
		
		// An empty stored value splits into one empty string, which the next check clears. For
		// example, "1,2,3" becomes ["1","2","3"].
		List<string> recivedList = new List<string> (playerPrefManager.getStringData (PlayerPrefEnums.PlayerPref_DailyRewardInfo, string.Empty).Split (new char[] { ',' }));
		if (string.IsNullOrEmpty (recivedList [0])) {
			recivedList.Clear ();
		}
		// If the last claimed day is later than the current day, the stored list is reset to "0"
		// and this Activate drops the list it already read.
		if (recivedList.Count > 0 && int.Parse (recivedList [recivedList.Count - 1]) > LDDailyAwards.currentNormalDay) {//服务器时间变短了 要清零
			playerPrefManager.saveStringData (PlayerPrefEnums.PlayerPref_DailyRewardInfo, "0");
			recivedList.Clear ();
		}

		// Child i is paired with nornalAwards[i], so the award list must have at least as many
		// entries as the table has children.
		for (int i = 0; i < NormalTable.childCount; i++) {
			AwardItem awardItem = NormalTable.GetChild (i).GetComponent<AwardItem> ();

			InvDatabase.GameItem gameItem = new InvDatabase.GameItem ();
			gameItem.name = nornalAwards [i].getItemName ();
			gameItem.count = nornalAwards [i].getCount ();

			// Example with currentNormalDay 5: day 3 in the claimed list gives 1, day 3 not in the
			// list gives -1, and day 7 gives 0.
			int state = 0; //0：首次还没有领取  1：已经领取  -1:过时
			if (recivedList.Contains (nornalAwards [i].getDay ().ToString ())) {
				state = 1;
			} else if (LDDailyAwards.currentNormalDay > nornalAwards [i].getDay ()) {
				state = -1;
			}
			string todayStr = string.Empty;
			// Only even indices get a label, so i = 0 and 1 share day 1 and i = 4 shows day 3
			// (4/2+1). The exception is the item whose day equals the current day, which gets the
			// today label.
			if ((i + 1) % 2 != 0) {
				if (LDDailyAwards.currentNormalDay == nornalAwards [i].getDay ()) {
					todayStr = "今天";
					// Scrolls the panel toward today's item once the frame has ended.
					StartCoroutine (setFocus (i));
				} else {
					todayStr = string.Format ("第{0}天", i / 2 + 1);
				}
			}

			awardItem.Init (InvDatabase.CreateItem (gameItem), nornalAwards [i].getIsTodayAward (), state, nornalAwards [i].getDay (), todayStr);

			normalAwardItemList.Add (awardItem);
		}
		for (int i = 0; i < VIPTable.childCount; i++) {
			AwardItem awardItem = VIPTable.GetChild (i).GetComponent<AwardItem> ();
			
			InvDatabase.GameItem gameItem = new InvDatabase.GameItem ();
			gameItem.name = vipAwards [i].getItemName ();
			gameItem.count = vipAwards [i].getCount ();
			
			// Every VIP item gets the same state: 0 while NewDay(vipgiftKey) is true, otherwise 1.
			awardItem.Init (InvDatabase.CreateItem (gameItem), vipAwards [i].getIsTodayAward (), LDUtil.instance.NewDay (vipgiftKey) ? 0 : 1, vipAwards [i].getDay (), "VIP");
			
			vipAwardItemList.Add (awardItem);
		}


		// The VIP day count is shown only for an active VIP on days 1 to 30. In any other case the
		// buy button is shown.
		if (LDGameState.VIP && LDDailyAwards.currentVIPDay > 0 && LDDailyAwards.currentVIPDay < 31) {
			vipDaysLabel.text = "VIP 第" + LDDailyAwards.currentVIPDay + "天";
			BuyVIPButton.SetActive (false);
		} else {
			vipDaysLabel.text = T.translate (SheetTitle.UI, "get more");
			BuyVIPButton.SetActive (true);
		}

		// Disabling the collider stops clicks when neither award can be claimed today.
		if (!checkRecived ()) {
			ReciveButton.collider.enabled = false;
			ReciveButtonLabel.text = "已领取";
		} else {
			ReciveButton.collider.enabled = true;
			ReciveButtonLabel.text = "领取";
		}
	}

	//拖动条设置
	IEnumerator setFocus (int todayIndex)
	{
		// Runs after the current frame ends, once Activate has set up every item.
		yield return new WaitForEndOfFrame ();
		float result = 0;
		// Indices 0 to 7 scroll to the start (0). Later indices scroll to the end (1).
		if (todayIndex <= 7) {
			result = 0;
		} else {
			result = 1;
		}
		_UIDraggablePanel.SetDragAmount (result, 0f, false);
		// Taken off before it is added, so repeated activations keep it added once.
		_UIDraggablePanel.onDragFinished -= dragPanelFinished;
		_UIDraggablePanel.onDragFinished += dragPanelFinished;
		// Called once directly so the arrows match the new scroll position without waiting for a
		// drag.
		dragPanelFinished ();
	}

	void dragPanelFinished ()
	{
		// Each arrow is shown only while the panel can still scroll in that direction.
		if (_UIDraggablePanel.shouldMoveLeft ()) {
			moveLeft.enabled = true;
		} else {
			moveLeft.enabled = false;
		}
		if (_UIDraggablePanel.shouldMoveRight ()) {
			moveRight.enabled = true;
		} else {
			moveRight.enabled = false;
		}
	}

	/// <summary>
	/// 领取物品
	/// </summary>
	/// <param name="go">Go.</param>
	public void Receive (GameObject go)
	{
		// Without server time nothing is granted, but the window still closes below.
		if (LDGameState.hasGetServerTime) {
			CollectAwards ();
		} else {
			Notify.Notification ("请连接网络", Color.red, 2.0f);
		}
		closeWindow (null);
	}
		
	bool checkRecived ()
	{
		// Only whether the result is nonzero matters. Adding 2 marks an open normal claim and
		// adding 3 marks an open VIP claim.
		int type = 0;
		if (LDUtil.instance.NewDay (giftKey)) {
			type += 2;
		}
		if (LDGameState.VIP && LDUtil.instance.NewDay (vipgiftKey)) {//check if you can get today's vip award
			type += 3;
		}
		if (type == 0) {
			return false;
		} else {
			return true;
		}
	}
		
	bool checkBagCount ()
	{
		// A normal claim counts 2 slots and a VIP claim 3. The strict ">" means one more slot than
		// counted must be empty, so a count of 5 needs 6 empty slots.
		int needGridCount = 0;
		if (LDUtil.instance.NewDay (giftKey)) {
			needGridCount += 2;	
		}
		if (LDGameState.VIP && LDUtil.instance.NewDay (vipgiftKey)) {//check if you can get today's vip award
			needGridCount += 3;
		}
		return collector.EmptyCount () > needGridCount;
	}
	/// <summary>
	/// 领取签到奖励
	/// </summary>
	void CollectAwards ()
	{
		if (!checkRecived ()) {
			Notify.Notification ("今日已经领取", Color.red, 2.0f);
			return;
		}
		if (!checkBagCount ()) {
			Notify.Notification ("背包空间不足", Color.red, 2.0f);
			return;
		}

		if (LDUtil.instance.NewDay (giftKey)) {
			// Stays -1 when no normal item is flagged for today, and "-1" is then appended to the
			// stored list.
			int updateToday = -1;

			for (int i = 0; i < normalAwardItemList.Count; i++) {
				if (normalAwardItemList [i].isTodayAward) {
					// Diamonds go to DiamondManager instead of the bag.
					if (normalAwardItemList [i].gameItem.name == "Diamond") {
						DiamondManager.Award (normalAwardItemList [i].gameItem.stackCount);
					} else {
						if (collector.CanCollect (normalAwardItemList [i].gameItem)) {
							collector.Collect (normalAwardItemList [i].gameItem);
						} else {
							// An item the bag rejects is only reported, and the day is still
							// recorded as claimed.
							Notify.Notification (T.Items ("Collect_Failed", normalAwardItemList [i].gameItem.stackCount.ToString (), normalAwardItemList [i].gameItem.itemName), Color.white, 2.0f);
						}
					}
					updateToday = normalAwardItemList [i].today;
				}
					
			}
			// TrimStart drops the leading comma when nothing was stored yet. For example, ""
			// becomes ",4" and is saved as "4", while "1,2" becomes "1,2,4".
			string tempV = playerPrefManager.getStringData (PlayerPrefEnums.PlayerPref_DailyRewardInfo, string.Empty);
			tempV += "," + updateToday;
			playerPrefManager.saveStringData (PlayerPrefEnums.PlayerPref_DailyRewardInfo, tempV.TrimStart (new char[] {','}));
			// Stamps the claim time under giftKey, the key that checkRecived and checkBagCount
			// pass to NewDay.
			SetGiftDate (LDUtil.GetCurrentTime (), giftKey);
		}
		if (LDGameState.VIP && LDUtil.instance.NewDay (vipgiftKey)) {
			for (int i = 0; i < vipAwardItemList.Count; i++) {
				if (vipAwardItemList [i].isTodayAward) {
					if (vipAwardItemList [i].gameItem.name == "Diamond") {
						DiamondManager.Award (vipAwardItemList [i].gameItem.stackCount);
					} else {
						if (collector.CanCollect (vipAwardItemList [i].gameItem)) {
							collector.Collect (vipAwardItemList [i].gameItem);
						} else {
							Notify.Notification (T.Items ("Collect_Failed", vipAwardItemList [i].gameItem.stackCount.ToString (), vipAwardItemList [i].gameItem.itemName), Color.white, 2.0f);
						}
					}
				}
					
			}
			SetGiftDate (LDUtil.GetCurrentTime (), vipgiftKey);
		}
		// Shown even when some items could not be collected.
		Notify.Notification ("领取成功", Color.green, 2.0f);
	}

	[System.Serializable]
	public class UIitem
	{
		public UISlicedSprite icon;
		public UILabel count;
		public UILabel itemName;
		public RecipeItemClick itemClick;
	}



}

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using RallaVan.MiniJSON;

/// <summary>
/// The user id, the network check, the server's clock and the requests to the game's server. The
/// object lives across scenes and is made on first use.
/// </summary>
public class LDUtil : MonoBehaviour
{
	private static LDUtil _instance;
	private static DateTime serverTime;
	private static float serverTimeAt;

	public static LDUtil instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("LDUtil");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<LDUtil>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// This device's user id, made once and kept in the prefs.
	/// </summary>
	public static string UsrID
	{
		get
		{
			string id = PlayerPrefs.GetString("UsrID", string.Empty);
			if (string.IsNullOrEmpty(id))
			{
				id = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString("UsrID", id);
				PlayerPrefs.Save();
			}
			return id;
		}
	}

	public static bool HasNet()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// The server's time once it is known (advanced by the time played since), else the local clock.
	/// </summary>
	public static DateTime GetCurrentTime()
	{
		if (!LDGameState.hasGetServerTime)
		{
			return DateTime.Now;
		}
		return serverTime.AddSeconds(Time.realtimeSinceStartup - serverTimeAt);
	}

	/// <summary>
	/// True when the date saved under key (by DateTime.ToString) is before today, or none is saved.
	/// </summary>
	public bool NewDay(string key)
	{
		DateTime last;
		if (!DateTime.TryParse(PlayerPrefs.GetString(key, string.Empty), out last))
		{
			return true;
		}
		return GetCurrentTime().Date > last.Date;
	}

	/// <summary>
	/// Takes the server's time; on the first time seen on a new day the daily flags are reset.
	/// </summary>
	private void SetServerTime(object time)
	{
		serverTime = DateTime.ParseExact(time.ToString(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		serverTimeAt = Time.realtimeSinceStartup;
		LDGameState.hasGetServerTime = true;
		if (NewDay("EveryDay"))
		{
			playerPrefManager.initEveryDay();
			PlayerPrefs.SetString("EveryDay", serverTime.ToString());
			PlayerPrefs.Save();
		}
	}

	public void AskNetTime()
	{
		NetResquest(URLs.timeURL, data => SetServerTime(data["time"]), 10f, true, null);
	}

	/// <summary>
	/// Fetches the VIP state, the day counters and this week's normal and today's VIP awards.
	/// </summary>
	public void requestVIP(Action<List<LDDailyAwards.awardItem>, List<LDDailyAwards.awardItem>> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", UsrID);
		NetResquest(URLs.VIPInfoURL, delegate(Dictionary<string, object> data)
		{
			SetServerTime(data["time"]);
			LDGameState.VIP = Convert.ToInt32(data["vip"]) == 1;
			LDGameState.GetVIPinfo = true;
			LDDailyAwards.currentVIPDay = Convert.ToInt32(data["vipDay"]);
			LDDailyAwards.currentNormalDay = Convert.ToInt32(data["normalDay"]);
			LDDailyAwards.Valid = true;
			callback(Awards(data["normalAwards"]), Awards(data["vipAwards"]));
		}, 10f, false, form);
	}

	private static List<LDDailyAwards.awardItem> Awards(object list)
	{
		List<LDDailyAwards.awardItem> awards = new List<LDDailyAwards.awardItem>();
		foreach (object o in (List<object>)list)
		{
			Dictionary<string, object> a = (Dictionary<string, object>)o;
			awards.Add(new LDDailyAwards.awardItem(a["name"].ToString(), Convert.ToInt32(a["count"]), Convert.ToBoolean(a["today"]), Convert.ToInt32(a["day"])));
		}
		return awards;
	}

	/// <summary>
	/// A VIP is told it cannot buy again; otherwise the server opens an order and the VIP pay
	/// dialog shows.
	/// </summary>
	public void AddVIPAsk()
	{
		if (LDGameState.VIP)
		{
			Inventory.Instance.ShowNotRePurchaseVipWindow();
			return;
		}
		WWWForm form = new WWWForm();
		form.AddField("uid", UsrID);
		NetResquest(URLs.VIPOrderURL, delegate(Dictionary<string, object> data)
		{
			if (data["result"].ToString() != "1")
			{
				Notify.Notification("网络无法连接", Color.red, 2);
				return;
			}
			LDGameState.Orderid = data["orderId"].ToString();
			LDGameState.CurrentOrder = (int)GameCommon.payType.VIP;
			Inventory.Instance.ChangeGiftType(GameCommon.payType.VIP, false, false);
		}, 10f, false, form);
	}

	/// <summary>
	/// Asks the server to give this user the nickname; callback gets its result (1 accepted).
	/// </summary>
	public void changeNickName(string nickName, Action<int> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("uid", UsrID);
		form.AddField("nickName", nickName);
		NetResquest(URLs.nickNameURL, data => callback(Convert.ToInt32(data["result"])), 10f, false, form);
	}

	/// <summary>
	/// Sends a GET (isGet, or no form) or a POST with form and hands the reply's JSON object to
	/// callback; a failed, unreadable or late (real seconds) reply is only logged.
	/// </summary>
	public void NetResquest(string url, Action<Dictionary<string, object>> callback, float timeout, bool isGet, WWWForm form)
	{
		StartCoroutine(Request(url, callback, timeout, isGet ? null : form));
	}

	private IEnumerator Request(string url, Action<Dictionary<string, object>> callback, float timeout, WWWForm form)
	{
		WWW www = form == null ? new WWW(url) : new WWW(url, form);
		DateTime end = DateTime.UtcNow.AddSeconds(timeout);
		// The reply is taken in a later frame, never within the call that sent the request.
		do
		{
			yield return null;
			if (DateTime.UtcNow > end)
			{
				Debug.LogWarning("Request timed out: " + url);
				yield break;
			}
		}
		while (!www.isDone);
		Dictionary<string, object> data = string.IsNullOrEmpty(www.error) ? Json.Deserialize(www.text) as Dictionary<string, object> : null;
		if (data == null)
		{
			Debug.LogWarning("Request failed: " + url + " " + www.error);
			yield break;
		}
		callback(data);
	}
}

// Stand-in for the game's own server, the gift-code service and the coupon service: an HTTP listener on 127.0.0.1 that keeps its state in memory, the used gift codes and coupons in a file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json;

namespace GameServer
{
	/// <summary>
	/// Routes (by path; the engine's WWW sends every server address here when GAME_SERVER is set).
	/// Every reply is JSON; form fields may come as url-encoded or multipart bodies.
	///   GET  /giftcode/exchange?GameId&amp;RoleId&amp;ServerId&amp;ChannelId&amp;GiftCode&amp;Time&amp;Sign  (URLs.webCodeUrl)
	///        {"Code":1,"Awards":[{"Award":"name|type|count"}]}; failures {"Code":n}: 2 bad sign, 3 unknown,
	///        4 used, 5 expired, 6 void, 7 this role already claimed the batch.
	///   POST /vip/setpay  orderId  (URLs.VIPSetPayURL)  {"result":1} when the order is open, else {"result":0}
	///   POST /action/log  any fields  (URLs.addActionLog)  {"result":1}
	///   POST /api/diamond/{code}/redeem  (coupon)  {"amount":N} first time, {"amount":0} after; unknown: 404, empty body
	///   POST /vip/order  uid  {"result":1,"orderId":"..."}  opens a VIP order for that user
	///   POST /vip/info   uid  {"result":1,"time":"yyyy-MM-dd HH:mm:ss","vip":0|1,"vipDay":n,"normalDay":d,
	///        "normalAwards":[{"name","count","day","today"}] (two a day, seven days),"vipAwards":[three for today]}
	///   GET  /time  {"result":1,"time":"yyyy-MM-dd HH:mm:ss","timestamp":unix seconds}
	///   POST /user/nickname  uid, nickName  {"result":1}, or {"result":0} when empty or another user's
	/// </summary>
	public static class Server
	{
		const string GameKey = "YOUR_GAME_KEY";
		const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

		// code, batch, state (ok, expired, void), awards as "name|type|count"
		static readonly string[][] giftCodes =
		{
			new[] { "WELCOME1", "welcome", "ok", "钻石|1|50", "面包|2|5" },
			new[] { "WELCOME2", "welcome", "ok", "钻石|1|50", "面包|2|5" },
			new[] { "TNTPACK1", "tnt", "ok", "炸药|3|3" },
			new[] { "CRAFTKIT", "craft", "ok", "小麦|4|3", "铁锭|5|3", "木棍|6|1", "煤|7|2" },
			new[] { "OLDCODE1", "old", "expired" },
			new[] { "VOIDCODE", "void", "void" },
		};
		static readonly Dictionary<string, int> coupons = new Dictionary<string, int> { { "123-456-789", 100 }, { "987-654-321", 500 } };
		// normal awards, two a day for days 1 to 7; VIP awards, three for the day
		static readonly object[][] normalAwards =
		{
			new object[] { "Diamond", 10 }, new object[] { "Bread", 5 },
			new object[] { "Bread", 10 }, new object[] { "TNT", 1 },
			new object[] { "Diamond", 20 }, new object[] { "Bread", 5 },
			new object[] { "TNT", 2 }, new object[] { "Bread", 10 },
			new object[] { "Diamond", 30 }, new object[] { "TNT", 1 },
			new object[] { "Bread", 20 }, new object[] { "TNT", 2 },
			new object[] { "Diamond", 50 }, new object[] { "TNT", 3 },
		};
		static readonly object[][] vipAwards = { new object[] { "Diamond", 20 }, new object[] { "Bread", 10 }, new object[] { "TNT", 2 } };

		static readonly object gate = new object();
		static HttpListener listener;
		static readonly HashSet<string> usedGiftCodes = new HashSet<string>();
		static readonly HashSet<string> claimedBatches = new HashSet<string>();
		static readonly HashSet<string> usedCoupons = new HashSet<string>();
		static string recordsFile;
		static readonly Dictionary<string, string> vipOrders = new Dictionary<string, string>();
		static readonly Dictionary<string, DateTime> vipSince = new Dictionary<string, DateTime>();
		static readonly Dictionary<string, string> nickNames = new Dictionary<string, string>();
		static int orderCount;

		/// <summary>
		/// Action-log entries received, in order.
		/// </summary>
		public static readonly List<Dictionary<string, string>> ActionLog = new List<Dictionary<string, string>>();

		/// <summary>
		/// Starts with fresh state (the records read again from their file) on the given port (0: a free one) and returns the base URL, e.g. http://127.0.0.1:5123.
		/// </summary>
		public static string Start(int port = 0)
		{
			Stop();
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			lock (gate)
			{
				recordsFile = null;
				vipOrders.Clear();
				vipSince.Clear();
				nickNames.Clear();
				ActionLog.Clear();
				orderCount = 0;
			}
			string url = "http://127.0.0.1:" + port;
			listener = new HttpListener();
			listener.Prefixes.Add(url + "/");
			listener.Start();
			HttpListener started = listener;
			// Off the caller's synchronization context, so a test runner does not wait on the loop.
			System.Threading.Tasks.Task.Run(() => Listen(started));
			return url;
		}

		public static void Stop()
		{
			if (listener != null)
			{
				listener.Close();
				listener = null;
			}
		}

		static async System.Threading.Tasks.Task Listen(HttpListener l)
		{
			while (l.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await l.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Console.WriteLine("GameServer: " + e.Message);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		static void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			NameValueCollection form = ReadForm(request);
			object reply;
			lock (gate)
			{
				Match coupon = Regex.Match(path, "^/api/diamond/([^/]+)/redeem$");
				if (coupon.Success)
					reply = Coupon(Uri.UnescapeDataString(coupon.Groups[1].Value));
				else if (path == "/giftcode/exchange")
					reply = GiftCode(request.QueryString);
				else if (path == "/vip/setpay")
					reply = VipSetPay(form["orderId"]);
				else if (path == "/action/log")
				{
					Dictionary<string, string> entry = new Dictionary<string, string>();
					foreach (string key in form.AllKeys)
						entry[key] = form[key];
					ActionLog.Add(entry);
					reply = new { result = 1 };
				}
				else if (path == "/vip/order")
					reply = VipOrder(form["uid"]);
				else if (path == "/vip/info")
					reply = VipInfo(form["uid"]);
				else if (path == "/time")
					reply = new { result = 1, time = Now().ToString(TimeFormat), timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
				else if (path == "/user/nickname")
					reply = NickName(form["uid"], form["nickName"]);
				else
					reply = null;
			}
			HttpListenerResponse response = context.Response;
			if (reply == null)
			{
				response.StatusCode = 404;
				response.Close();
				return;
			}
			byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
			response.ContentType = "application/json; charset=utf-8";
			response.Close(body, false);
		}

		static NameValueCollection ReadForm(HttpListenerRequest request)
		{
			NameValueCollection form = new NameValueCollection();
			if (!request.HasEntityBody)
				return form;
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			string type = request.ContentType ?? string.Empty;
			if (type.StartsWith("multipart/form-data"))
			{
				foreach (Match m in Regex.Matches(body, "name=\"?([^\"\\r\\n;]*)\"?[^\\r\\n]*\\r\\n(?:[^\\r\\n]+\\r\\n)*\\r\\n(.*?)\\r\\n--", RegexOptions.Singleline))
					form[m.Groups[1].Value] = m.Groups[2].Value;
			}
			else if (type.StartsWith("application/x-www-form-urlencoded"))
				form = HttpUtility.ParseQueryString(body);
			return form;
		}

		/// <summary>Used gift codes, batches claimed per role and used coupons are kept in game-server.json in the folder GAME_SERVER_DATA (default the game's data folder), read when that folder changes.</summary>
		static void LoadRecords()
		{
			string folder = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
			if (string.IsNullOrEmpty(folder)) folder = UnityEngine.Application.persistentDataPath;
			string file = Path.Combine(Directory.CreateDirectory(folder).FullName, "game-server.json");
			if (file == recordsFile) return;
			recordsFile = file;
			usedGiftCodes.Clear();
			claimedBatches.Clear();
			usedCoupons.Clear();
			if (!File.Exists(file)) return;
			var saved = JsonConvert.DeserializeAnonymousType(File.ReadAllText(file), new { usedGiftCodes, claimedBatches, usedCoupons });
			usedGiftCodes.UnionWith(saved.usedGiftCodes);
			claimedBatches.UnionWith(saved.claimedBatches);
			usedCoupons.UnionWith(saved.usedCoupons);
		}

		static void SaveRecords() { File.WriteAllText(recordsFile, JsonConvert.SerializeObject(new { usedGiftCodes, claimedBatches, usedCoupons })); }

		static object GiftCode(NameValueCollection q)
		{
			string role = q["RoleId"], code = q["GiftCode"] ?? string.Empty;
			LoadRecords();
			string data = GameKey + q["GameId"] + role + q["ServerId"] + q["ChannelId"] + code + q["Time"];
			string sign = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(data)));
			if (q["GameId"] != "0" || q["Sign"] != sign)
				return new { Code = 2 };
			string[] entry = Array.Find(giftCodes, g => g[0] == code.ToUpperInvariant());
			if (entry == null)
				return new { Code = 3 };
			if (entry[2] == "void")
				return new { Code = 6 };
			if (entry[2] == "expired")
				return new { Code = 5 };
			if (usedGiftCodes.Contains(entry[0]))
				return new { Code = 4 };
			if (!claimedBatches.Add(role + "/" + entry[1]))
				return new { Code = 7 };
			usedGiftCodes.Add(entry[0]);
			SaveRecords();
			List<object> awards = new List<object>();
			for (int i = 3; i < entry.Length; i++)
				awards.Add(new { Award = entry[i] });
			return new { Code = 1, Awards = awards };
		}

		static object Coupon(string code)
		{
			int amount;
			LoadRecords();
			if (!coupons.TryGetValue(code, out amount))
				return null;
			if (!usedCoupons.Add(code))
				return new { amount = 0 };
			SaveRecords();
			return new { amount = amount };
		}

		static object VipOrder(string uid)
		{
			if (string.IsNullOrEmpty(uid))
				return new { result = 0 };
			string orderId = "VIP" + (++orderCount);
			vipOrders[orderId] = uid;
			return new { result = 1, orderId = orderId };
		}

		static object VipSetPay(string orderId)
		{
			string uid;
			if (orderId == null || !vipOrders.Remove(orderId, out uid))
				return new { result = 0 };
			vipSince[uid] = Now().Date;
			return new { result = 1 };
		}

		static object VipInfo(string uid)
		{
			DateTime since;
			int vipDay = uid != null && vipSince.TryGetValue(uid, out since) ? (Now().Date - since).Days + 1 : 0;
			bool vip = vipDay > 0 && vipDay <= 30;
			// the normal calendar is the week: Monday is day 1, Sunday day 7
			int normalDay = ((int)Now().DayOfWeek + 6) % 7 + 1;
			List<object> normal = new List<object>();
			for (int i = 0; i < normalAwards.Length; i++)
				normal.Add(new { name = normalAwards[i][0], count = normalAwards[i][1], day = i / 2 + 1, today = i / 2 + 1 == normalDay });
			List<object> special = new List<object>();
			foreach (object[] a in vipAwards)
				special.Add(new { name = a[0], count = a[1], day = vip ? vipDay : 0, today = vip });
			return new { result = 1, time = Now().ToString(TimeFormat), vip = vip ? 1 : 0, vipDay = vip ? vipDay : 0, normalDay = normalDay, normalAwards = normal, vipAwards = special };
		}

		/// <summary>The server's clock: GAME_SERVER_TIME ("yyyy-MM-dd HH:mm:ss" or "HH:mm") when set, else the machine's.</summary>
		static DateTime Now()
		{
			string time = Environment.GetEnvironmentVariable("GAME_SERVER_TIME");
			return string.IsNullOrEmpty(time) ? DateTime.Now : DateTime.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
		}

		static object NickName(string uid, string nickName)
		{
			if (string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(nickName))
				return new { result = 0 };
			string holder;
			if (nickNames.TryGetValue(nickName, out holder) && holder != uid)
				return new { result = 0 };
			nickNames[nickName] = uid;
			return new { result = 1 };
		}
	}
}

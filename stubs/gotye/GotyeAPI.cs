// Replacement for the gotye chat SDK's GotyeAPI: one in-process chat service shared by every client in the process; its users and friends are kept in a file.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace gotye
{
	/// <summary>
	/// A client of the in-process chat service. Requests act on the service at once; their results (and
	/// messages from others) are queued per client and handed out by MainLoop through DispatchEvents.
	/// GetInstance() is the game's client; NewClient() makes another one (a second player). While a client's
	/// MainLoop delivers, GetInstance() answers that client, so DispatchEvents reaches its listeners.
	/// </summary>
	public class GotyeAPI
	{
		class ServiceRoom
		{
			public long Id;
			public string Name;
			public int Capacity;
			public int Guests;
			public readonly List<GotyeAPI> Members = new List<GotyeAPI>();

			public GotyeRoom Info()
			{
				GotyeRoom room = new GotyeRoom(Id);
				room.Name = Name;
				return room;
			}
		}

		static readonly Dictionary<string, GotyeUser> users = new Dictionary<string, GotyeUser>();
		static readonly Dictionary<string, List<string>> friends = new Dictionary<string, List<string>>();
		static readonly List<GotyeAPI> online = new List<GotyeAPI>();
		static List<ServiceRoom> rooms = NewRooms();
		static long lastMessageId;
		static GotyeAPI instance;
		static GotyeAPI dispatching;
		static string usersFile;

		public GotyeDelegateImp delegateImpl = new GotyeDelegateImp();
		readonly List<KeyValuePair<GotyeEventCode, WorkerUserState>> queue = new List<KeyValuePair<GotyeEventCode, WorkerUserState>>();
		GotyeUser loginUser;
		int state;
		ServiceRoom room;

		static List<ServiceRoom> NewRooms()
		{
			List<ServiceRoom> list = new List<ServiceRoom>();
			list.Add(new ServiceRoom { Id = 204577, Name = "World 1", Capacity = 4 });
			list.Add(new ServiceRoom { Id = 204578, Name = "World 2", Capacity = 4 });
			list.Add(new ServiceRoom { Id = 204579, Name = "World 3", Capacity = 4 });
			return list;
		}

		public static GotyeAPI GetInstance()
		{
			if (dispatching != null) return dispatching;
			if (instance == null) instance = new GotyeAPI();
			return instance;
		}

		/// <summary>Stand-in only: another client of the same service, e.g. a second player.</summary>
		public static GotyeAPI NewClient() { return new GotyeAPI(); }

		/// <summary>Stand-in only: fills the room's free places with guests, so entering it answers CodeRoomIsFull.</summary>
		public static void FillRoom(long roomId)
		{
			ServiceRoom r = FindRoom(roomId);
			r.Guests = System.Math.Max(0, r.Capacity - r.Members.Count);
		}

		/// <summary>Stand-in only: forgets users, friends, room members and guests, and the game's client.</summary>
		public static void ResetService()
		{
			users.Clear();
			friends.Clear();
			online.Clear();
			rooms = NewRooms();
			instance = null;
		}

		/// <summary>Users (nicknames) and friends are kept in gotye.json in the folder GOTYE_DATA (default the game's data folder), read when that folder changes.</summary>
		static void LoadUsers()
		{
			string folder = System.Environment.GetEnvironmentVariable("GOTYE_DATA");
			if (string.IsNullOrEmpty(folder)) folder = UnityEngine.Application.persistentDataPath;
			string file = Path.Combine(Directory.CreateDirectory(folder).FullName, "gotye.json");
			if (file == usersFile) return;
			usersFile = file;
			users.Clear();
			friends.Clear();
			if (!File.Exists(file)) return;
			var saved = JsonConvert.DeserializeAnonymousType(File.ReadAllText(file), new { users, friends });
			foreach (KeyValuePair<string, GotyeUser> u in saved.users) users[u.Key] = u.Value;
			foreach (KeyValuePair<string, List<string>> f in saved.friends) friends[f.Key] = f.Value;
		}

		static void SaveUsers() { File.WriteAllText(usersFile, JsonConvert.SerializeObject(new { users, friends })); }

		static ServiceRoom FindRoom(long id) { return rooms.Find(r => r.Id == id); }

		void Post(GotyeEventCode eventCode, GotyeStatusCode code, params object[] rest)
		{
			object[] args = new object[rest.Length + 1];
			args[0] = (int)code;
			rest.CopyTo(args, 1);
			queue.Add(new KeyValuePair<GotyeEventCode, WorkerUserState>(eventCode, new WorkerUserState().SetArgs(args)));
		}

		GotyeStatusCode LoggedIn() { return state == 1 ? GotyeStatusCode.CodeOK : GotyeStatusCode.CodeNotLoggedIn; }

		void LeaveService()
		{
			if (room != null) room.Members.Remove(this);
			room = null;
			online.Remove(this);
		}

		public GotyeStatusCode Init(string appKey, string packageName) { return GotyeStatusCode.CodeOK; }

		public void AddListener(GotyeListener listener) { delegateImpl.listeners.Add(listener); }

		public void RemoveAllListeners() { delegateImpl.listeners.Clear(); }

		/// <summary>Delivers the events queued so far; those raised while delivering wait for the next call.</summary>
		public void MainLoop()
		{
			KeyValuePair<GotyeEventCode, WorkerUserState>[] events = queue.ToArray();
			queue.Clear();
			GotyeAPI previous = dispatching;
			dispatching = this;
			try
			{
				foreach (KeyValuePair<GotyeEventCode, WorkerUserState> e in events)
					DispatchEvents.onDispatchEvents(e.Key, e.Value);
			}
			finally
			{
				dispatching = previous;
			}
		}

		/// <summary>Any non-empty name logs in; a new name becomes a user whose nickname is the name.</summary>
		public GotyeStatusCode Login(string name, string password)
		{
			if (string.IsNullOrEmpty(name))
			{
				Post(GotyeEventCode.Login, GotyeStatusCode.CodeInvalidArgument, new GotyeUser(name));
				return GotyeStatusCode.CodeInvalidArgument;
			}
			LeaveService();
			LoadUsers();
			GotyeUser record;
			if (!users.TryGetValue(name, out record))
			{
				record = new GotyeUser(name);
				record.NickName = name;
				users[name] = record;
				SaveUsers();
			}
			loginUser = record.Copy();
			state = 1;
			online.Add(this);
			Post(GotyeEventCode.Login, GotyeStatusCode.CodeOK, loginUser);
			return GotyeStatusCode.CodeOK;
		}

		public GotyeStatusCode Logout()
		{
			GotyeStatusCode code = LoggedIn();
			if (state == 1)
			{
				LeaveService();
				state = -1;
			}
			Post(GotyeEventCode.Logout, code);
			return code;
		}

		/// <summary>1 online, -1 logged out, 0 never logged in.</summary>
		public int IsOnLine() { return state; }

		public GotyeUser GetLoginUser() { return loginUser; }

		/// <summary>Every room is on page 0.</summary>
		public GotyeStatusCode ReqRoomList(int pageIndex)
		{
			GotyeStatusCode code = LoggedIn();
			List<GotyeRoom> all = new List<GotyeRoom>();
			if (code == GotyeStatusCode.CodeOK)
				foreach (ServiceRoom r in rooms) all.Add(r.Info());
			Post(GotyeEventCode.GetRoomList, code, pageIndex, pageIndex == 0 ? all : new List<GotyeRoom>(), all);
			return code;
		}

		/// <summary>A client is in one room at a time: entering another leaves the one it was in.</summary>
		public GotyeStatusCode EnterRoom(GotyeRoom target)
		{
			ServiceRoom r = target == null ? null : FindRoom(target.Id);
			GotyeStatusCode code = LoggedIn();
			if (code == GotyeStatusCode.CodeOK && r == null)
				code = GotyeStatusCode.CodeRoomNotFound;
			else if (code == GotyeStatusCode.CodeOK && r != room && r.Members.Count + r.Guests >= r.Capacity)
				code = GotyeStatusCode.CodeRoomIsFull;
			if (code == GotyeStatusCode.CodeOK && r != room)
			{
				if (room != null) room.Members.Remove(this);
				room = r;
				r.Members.Add(this);
			}
			Post(GotyeEventCode.EnterRoom, code, r != null ? r.Info() : target);
			return code;
		}

		/// <summary>
		/// A room message reaches every other member of the room, a user message every client logged in as that
		/// user; the sender gets onSendMessage with its own message, its Id and Sender filled.
		/// </summary>
		public int SendMessage(GotyeMessage message)
		{
			GotyeStatusCode code = LoggedIn();
			List<GotyeAPI> to = new List<GotyeAPI>();
			GotyeChatTarget receiver = null;
			if (code != GotyeStatusCode.CodeOK)
			{
			}
			else if (message.Receiver == null || message.Receiver.Type == GotyeChatTargetType.GotyeChatTargetTypeGroup)
			{
				code = GotyeStatusCode.CodeInvalidArgument;
			}
			else if (message.Receiver.Type == GotyeChatTargetType.GotyeChatTargetTypeRoom)
			{
				ServiceRoom r = FindRoom(message.Receiver.Id);
				if (r == null)
					code = GotyeStatusCode.CodeRoomNotFound;
				else if (r != room)
					code = GotyeStatusCode.CodeNotInRoom;
				else
				{
					to.AddRange(r.Members);
					receiver = r.Info();
				}
			}
			else if (message.Receiver.Name == null || !users.ContainsKey(message.Receiver.Name))
			{
				code = GotyeStatusCode.CodeUserNotFound;
			}
			else
			{
				to = online.FindAll(c => c.loginUser.Name == message.Receiver.Name);
				receiver = users[message.Receiver.Name].Copy();
			}
			if (code == GotyeStatusCode.CodeOK)
			{
				message.Id = ++lastMessageId;
				message.Sender = users[loginUser.Name].Copy();
				foreach (GotyeAPI client in to)
				{
					if (client == this) continue;
					GotyeMessage copy = GotyeMessage.CreateTextMessage(receiver, message.Text);
					copy.Id = message.Id;
					copy.Sender = users[loginUser.Name].Copy();
					client.Post(GotyeEventCode.ReceiveMessage, GotyeStatusCode.CodeOK, copy);
				}
			}
			Post(GotyeEventCode.SendMessage, code, message);
			return (int)code;
		}

		/// <summary>Changes the logged-in user's own nickname (and icon path if given); an empty nickname or one another user has is refused.</summary>
		public GotyeStatusCode ReqModifyUserInfo(GotyeUser user, string iconPath)
		{
			GotyeStatusCode code = LoggedIn();
			if (code == GotyeStatusCode.CodeOK && (user == null || user.Name != loginUser.Name || string.IsNullOrEmpty(user.NickName)))
				code = GotyeStatusCode.CodeInvalidArgument;
			if (code == GotyeStatusCode.CodeOK)
				foreach (GotyeUser u in users.Values)
					if (u.Name != user.Name && u.NickName == user.NickName)
						code = GotyeStatusCode.CodeInvalidArgument;
			if (code == GotyeStatusCode.CodeOK)
			{
				GotyeUser record = users[user.Name];
				record.NickName = user.NickName;
				if (!string.IsNullOrEmpty(iconPath)) record.Icon.Path = iconPath;
				loginUser.NickName = record.NickName;
				loginUser.Icon.Path = record.Icon.Path;
				user = record.Copy();
				SaveUsers();
			}
			Post(GotyeEventCode.ModifyUserInfo, code, user);
			return code;
		}

		/// <summary>Adds a known user (one who has logged in) to the logged-in user's friends.</summary>
		public GotyeStatusCode ReqAddFriend(GotyeUser user)
		{
			GotyeStatusCode code = LoggedIn();
			if (code == GotyeStatusCode.CodeOK && (user == null || user.Name == null || !users.ContainsKey(user.Name)))
				code = GotyeStatusCode.CodeUserNotFound;
			else if (code == GotyeStatusCode.CodeOK && user.Name == loginUser.Name)
				code = GotyeStatusCode.CodeInvalidArgument;
			if (code == GotyeStatusCode.CodeOK)
			{
				List<string> mine;
				if (!friends.TryGetValue(loginUser.Name, out mine)) friends[loginUser.Name] = mine = new List<string>();
				if (!mine.Contains(user.Name)) mine.Add(user.Name);
				user = users[user.Name].Copy();
				SaveUsers();
			}
			Post(GotyeEventCode.AddFriend, code, user);
			return code;
		}

		public GotyeStatusCode ReqFriendList()
		{
			GotyeStatusCode code = LoggedIn();
			List<GotyeUser> list = new List<GotyeUser>();
			List<string> mine;
			if (code == GotyeStatusCode.CodeOK && friends.TryGetValue(loginUser.Name, out mine))
				foreach (string name in mine) list.Add(users[name].Copy());
			Post(GotyeEventCode.GetFriendList, code, list);
			return code;
		}

		/// <summary>Users whose name equals name (if given) and whose nickname contains nickName (if given); all on page 0.</summary>
		public GotyeStatusCode ReqSearchUserList(int pageIndex, string name, string nickName, GotyeUserGender gender)
		{
			GotyeStatusCode code = LoggedIn();
			List<GotyeUser> all = new List<GotyeUser>();
			if (code == GotyeStatusCode.CodeOK)
				foreach (GotyeUser u in users.Values)
					if ((string.IsNullOrEmpty(name) || u.Name == name) && (string.IsNullOrEmpty(nickName) || u.NickName.Contains(nickName)))
						all.Add(u.Copy());
			Post(GotyeEventCode.SearchUserList, code, pageIndex, pageIndex == 0 ? all : new List<GotyeUser>(), all);
			return code;
		}
	}
}

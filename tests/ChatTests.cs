/*
 * Drives the chat room in the PlayingMobile scene through Play.Do command scripts (click, text,
 * press, wait, send, show) and checks what they print and what PlayerPrefs saved. Chat resets
 * GotyeAPI's service before it creates the scene, so each test starts with empty rooms. Nick opens
 * the nickname dialog through Speak and submits a name. A second user, Steve, is driven by "send
 * ChatHost ..." commands. List prints the room's message lines, which tests split on newlines to
 * match whole lines.
 */
using System;
using System.Linq;
using gotye;
using UnityEngine;
using Xunit;

public class ChatTests
{
	/// <summary>
	/// Without a saved nickname, clicking Speak brings up the Chat Nick dialog, as the first test
	/// shows. Once a name is set, Speak is clicked before typing on the KeyBoard.
	/// </summary>
	const string Speak = "click UI Root/ChatRoom/Room/Speak";
	const string List = "show UI Root/ChatRoom/Room/List";

	/// <summary>
	/// ResetService runs before the scene is built, so rooms and users from an earlier test do not
	/// reach this one.
	/// </summary>
	static Play Chat()
	{
		GotyeAPI.ResetService();
		Play play = new Play("PlayingMobile");
		play.Do("wait 1");
		return play;
	}

	/// <summary>
	/// Returns all that the steps printed. The half-second wait lets the nickname check answer with
	/// its notification.
	/// </summary>
	static string Nick(Play play, string name)
	{
		return play.Do(Speak, "text UI Root/Chat Nick/Input " + name, "click UI Root/Chat Nick/OK", "wait 0.5");
	}

	[Fact]
	public void PlayerNamesHimselfSpeaksAndSeesTheSecondPlayer()
	{
		using (Play play = Chat())
		{
			string shown = play.Do(Speak, "show UI Root/Chat Nick");
			Assert.Matches("UI Root/Chat Nick/Input: .+", shown);
			Assert.Contains("欢迎加入,Alex", play.Do("text UI Root/Chat Nick/Input Alex", "click UI Root/Chat Nick/OK", "wait 0.5"));
			Assert.Equal("Alex", PlayerPrefs.GetString("nNickName"));
			// The second Speak comes two seconds after "hello", inside the three-second gap
			// between messages. That is why List holds the please-wait line checked below.
			play.Do("click UI Root/Chat Nick/Cancel", Speak, "text UI Root/ChatRoom/KeyBoard hello", "press Return", "wait 2", Speak, "send ChatHost Say hi Alex", "wait 0.5");
			string[] lines = play.Do(List).Split('\n');
			// Each line is NGUI colour tags: the name in [ADD8E6] and the text in [D1D1D1], each
			// closed by [-].
			Assert.Contains("UI Root/ChatRoom/Room/List: [ADD8E6]Alex[-][D1D1D1]:hello[-]", lines);
			Assert.Contains("UI Root/ChatRoom/Room/List: [FF4500]请等待3秒[-]", lines);
			Assert.Contains("UI Root/ChatRoom/Room/List: [ADD8E6]Steve[-][D1D1D1]:hi Alex[-]", lines);
			// Four more seconds take the clock past the three-second gap, so "again" is posted.
			play.Do("wait 4", Speak, "text UI Root/ChatRoom/KeyBoard again", "press Return", "wait 0.5");
			Assert.Contains("[ADD8E6]Alex[-][D1D1D1]:again[-]", play.Do(List));
		}
	}

	/// <summary>
	/// A CJK character counts as two and any other as one. "ab星星星星" is 2 + 4×2 = 10 and is
	/// accepted. "星星星星星a" is 5×2 + 1 = 11 and is refused. The empty name gets its own prompt.
	/// </summary>
	[Theory]
	[InlineData("", "请输入昵称")]
	[InlineData("星星星星星a", "请少于5个汉字或者10个非汉字")]
	[InlineData("ab星星星星", "欢迎加入,ab星星星星")]
	public void NicknameWidthCountsACjkCharacterAsTwo(string name, string told)
	{
		using (Play play = Chat())
		{
			Assert.Contains("Notification: " + told, Nick(play, name));
			// Only an accepted name reaches nNickName; a refused one leaves the key empty.
			Assert.Equal(told.StartsWith("欢迎") ? name : "", PlayerPrefs.GetString("nNickName"));
		}
	}

	[Fact]
	public void AnotherUsersNicknameIsRefusedAndARandomOneOffered()
	{
		using (Play play = Chat())
		{
			// Steve speaks first, so his name is in the room before Alex's dialog tries to take
			// it.
			play.Do("send ChatHost Say hi", "wait 0.5");
			Assert.Contains("昵称不合法", Nick(play, "Steve"));
			Assert.Equal("", PlayerPrefs.GetString("nNickName"));
			// The Input label is refilled with another name instead of keeping "Steve".
			Assert.NotEqual("Steve", GameObject.Find("UI Root/Chat Nick/Input").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void ANameTheGameServerGaveAnotherPlayerIsNotSaved()
	{
		// Zed is registered in the first session. It is still refused after the second Chat call's
		// ResetService, and nothing is saved.
		using (Play play = Chat())
			Nick(play, "Zed");
		using (Play play = Chat())
		{
			Assert.DoesNotContain("欢迎加入", Nick(play, "Zed"));
			Assert.Equal("", PlayerPrefs.GetString("nNickName"));
			Assert.NotEqual("Zed", GameObject.Find("UI Root/Chat Nick/Input").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void FullRoomsArePassedOverUntilAllAreFull()
	{
		// Rooms are filled before the scene loads. With 204577 and 204578 full, the client still
		// joins a room where Steve's message shows and no full notice appears.
		GotyeAPI.ResetService();
		GotyeAPI.FillRoom(204577);
		GotyeAPI.FillRoom(204578);
		using (Play play = new Play("PlayingMobile"))
		{
			string shown = play.Do("wait 1", "send ChatHost Say hi", "wait 0.5", List);
			Assert.DoesNotContain("已满", shown);
			Assert.Contains("[ADD8E6]Steve[-][D1D1D1]:hi[-]", shown);
		}
		// With 204579 full as well, the full-room notification appears within the first second.
		GotyeAPI.ResetService();
		foreach (long room in new long[] { 204577, 204578, 204579 })
			GotyeAPI.FillRoom(room);
		using (Play play = new Play("PlayingMobile"))
			Assert.Contains("Notification: 聊天室人数已满,请稍后再试", play.Do("wait 1"));
	}

	[Theory]
	[InlineData(30, 1)]
	[InlineData(40, 2)]
	[InlineData(41, 3)]
	public void ATipEvery300SecondsComesFromTheLevelBand(int level, int band)
	{
		using (Play play = Chat())
		{
			// The level goes into the current character's prefs, and finally puts the old value
			// back so later tests keep it.
			CharPrefs prefs = CharPrefs.Current();
			int was = prefs.GetInt("Current Level");
			try
			{
				prefs.SetInt("Current Level", level);
				// Engine.Step advances 290 seconds at once, and one tip is listed by then. Ten
				// more seconds reach 300, where the second tip is added.
				Engine.Step(290f);
				Assert.Single(Tips(play));
				play.Do("wait 10");
				string[] tips = Tips(play);
				Assert.Equal(2, tips.Length);
				DictionaryManager lists = new DictionaryManager();
				// The tip text follows the last ']' of its colour tag. Level 30 draws from s1, 40
				// from s2 and 41 from s3, so 40 and 41 sit on either side of a band edge.
				Assert.Contains(tips[1].Substring(tips[1].LastIndexOf(']') + 1), new[] { lists.s1, lists.s2, lists.s3 }[band - 1]);
			}
			finally
			{
				prefs.SetInt("Current Level", was);
			}
		}
	}

	static string[] Tips(Play play)
	{
		return play.Do(List).Split('\n').Where(l => l.Contains("小提示")).ToArray();
	}

	[Fact]
	public void SwitchSlidesThePanelAndChatNeedsTheNetwork()
	{
		using (Play play = Chat())
		{
			Transform panel = GameObject.Find("UI Root/ChatRoom/Room").transform;
			Vector3 start = panel.localPosition;
			play.Do("click UI Root/ChatRoom/Switch", "wait 2");
			// Each Switch click slides the Room panel 275 units right, then back. The two-second
			// waits let each slide finish, and positions are compared to three decimals.
			Assert.Equal(start.x + 275f, panel.localPosition.x, 3);
			play.Do("click UI Root/ChatRoom/Switch", "wait 2");
			Assert.Equal(start.x, panel.localPosition.x, 3);
			try
			{
				// With the network off, Switch gives the needs-network notice. After Logout, Speak
				// does the same. Turning the network on makes Speak reconnect, so IsOnLine returns
				// 1.
				Assert.Contains("Notification: 聊天室需要连接网络", play.Do("send ChatHost Network off", "click UI Root/ChatRoom/Switch"));
				GotyeAPI.GetInstance().Logout();
				Assert.Contains("Notification: 聊天室需要连接网络", play.Do("wait 0.5", Speak));
				Assert.Contains("正在连接服务器", play.Do("send ChatHost Network on", Speak));
				Assert.Equal(1, GotyeAPI.GetInstance().IsOnLine());
			}
			finally
			{
				// Reachability is restored here so that a failure before "Network on" cannot leave
				// later tests offline.
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}
	}

	[Fact]
	public void BulletCommentsCrossTheScreenWhileSwitchedOn()
	{
		using (Play play = Chat())
		{
			play.Do("send ChatHost Say one", "wait 0.5");
			// Bullet comments start switched off, so the first message spawns no Comment(Clone).
			Assert.Null(GameObject.Find("UI Root/ChatRoom/Comments/Comment(Clone)"));
			play.Do("click UI Root/ChatRoom/Room/Comments", "send ChatHost Say two", "wait 0.2");
			GameObject comment = GameObject.Find("UI Root/ChatRoom/Comments/Comment(Clone)");
			Assert.Matches(@"^\[[0-9A-F]{6}\]two\[-\]$", comment.GetComponent<DM>().label.text);
			// danmu1 is the button's sprite while comments are on.
			Assert.Equal("danmu1", GameObject.Find("UI Root/ChatRoom/Room/Comments").GetComponent<UISprite>().spriteName);
			play.Do("wait 20");
			// Unity's == treats a destroyed object as null, so this shows the comment was
			// destroyed within 20 seconds.
			Assert.True(comment == null);
		}
	}

	[Fact]
	public void AddingAFriendAsksForTheListAndSearchFindsByNickname()
	{
		using (Play play = Chat())
		{
			Nick(play, "Alan");
			// Steve speaks before AddFriend, so the friend request names a user already in the
			// room.
			string shown = play.Do("send ChatHost Say hi", "wait 0.5", "send ChatHost AddFriend Steve", "wait 0.5");
			Assert.Contains("Notification: 添加好友", shown);
			Assert.Contains("Friends: Steve", shown);
			// The partial text "Al" is enough for search to find Alan by nickname.
			Assert.Contains("Found: Alan", play.Do("send ChatHost SearchFriend Al", "wait 0.5"));
		}
	}
}

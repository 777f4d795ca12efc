using System.Collections.Generic;
using System.Reflection;
using gotye;
using UnityEngine;

// The part of the scene for issue 6 (the chat room).
public static partial class Scenes
{
	static void Chat(SceneBuilder scene)
	{
		// NGUI's UI Root scales a 720-pixel-high screen into the world, so a bullet comment's world speed
		// crosses the screen in seconds.
		GameObject chat = scene.Add("UI Root/ChatRoom", "SYDAVELInit");
		chat.transform.localScale = Vector3.one * (2f / 720f);
		ChatRoom room = scene.Add<ChatRoom>("UI Root/ChatRoom");
		room.switchBtn = scene.Object("UI Root/ChatRoom/Switch");
		room.switchBtnTr = scene.Add<TweenRotation>("UI Root/ChatRoom/Switch");
		room.switchBtnCollider = scene.Add<Collider>("UI Root/ChatRoom/Switch");
		room.chatRoom = scene.Object("UI Root/ChatRoom/Room");
		room.chatRoomTp = scene.Add<TweenPosition>("UI Root/ChatRoom/Room");
		room.textList = scene.Add<UITextList>("UI Root/ChatRoom/Room/List");
		room.inputParent = scene.Object("UI Root/ChatRoom/Room/Input");
		room.uiInputLabel = scene.Add<UIInput>("UI Root/ChatRoom/Room/Input/Field");
		room.submitBtn = scene.Object("UI Root/ChatRoom/Room/Input/Submit");
		room.fayanBtn = scene.Object("UI Root/ChatRoom/Room/Speak");
		room.danmuBtn = scene.Object("UI Root/ChatRoom/Room/Comments");
		room.dmSprite = scene.Add<UISprite>("UI Root/ChatRoom/Room/Comments");
		room.dmSprite.spriteName = "danmu2";
		room.keyBoard = scene.Add<MyKeyBoard>("UI Root/ChatRoom/KeyBoard");
		room.keyBoard.input = scene.Add<UIInput>("UI Root/ChatRoom/KeyBoard");
		// The nickname panel is the inventory's chatNick window (issue 5 builds it, closed).
		room.changeNamePanel = scene.Hide("UI Root/Chat Nick");
		room.nickNameOKBtn = scene.Object("UI Root/Chat Nick/OK");
		room.nickNameCancelBtn = scene.Object("UI Root/Chat Nick/Cancel");
		room.randomNameBtn = scene.Object("UI Root/Chat Nick/Random");
		room.nickNameInput = scene.Add<UILabel>("UI Root/Chat Nick/Input");
		room.dmParent = scene.Object("UI Root/ChatRoom/Comments").transform;
		scene.Add<UIPanel>("UI Root/ChatRoom/Comments").enabled = false;
		room.dmObject = scene.Prefab("Comment");
		scene.Add<DMMove>("Comment");
		scene.Add<DM>("Comment").label = scene.Add<UILabel>("Comment/Label");
		room.switchBtnTr.enabled = false;
		room.switchBtnTr.to = new Vector3(0f, 0f, 180f);
		room.chatRoomTp.enabled = false;
		scene.Object("ChatHost").AddComponent<ChatHost>();
	}
}

/// <summary>
/// The start's handle on the chat service for what the scene has no button for: a second player in
/// the room (Say), the player's friend requests through the game's FriendsManage (AddFriend, SearchFriend)
/// with the friend list and matches printed, the device's network (Network off|on), and full rooms (Fill N).
/// </summary>
public class ChatHost : MonoBehaviour, UserListener
{
	GotyeAPI second;
	GotyeAPI listened;

	/// <summary>The second player "Steve" logs in, enters the player's room and says the text.</summary>
	void Say(string text)
	{
		if (second == null)
		{
			second = GotyeAPI.NewClient();
			second.Login("Steve", string.Empty);
		}
		second.EnterRoom(new GotyeRoom(Room().Id));
		second.SendMessage(GotyeMessage.CreateTextMessage(new GotyeRoom(Room().Id), second.GetLoginUser().NickName + ":" + text));
	}

	void AddFriend(string name)
	{
		Friends("AddFirend", new GotyeUser(name));
	}

	void SearchFriend(string nickName)
	{
		Friends("SearchFriend", nickName);
	}

	void Network(string state)
	{
		Application.internetReachability = state == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	/// <summary>The service drops the player, and the first n rooms fill up with others.</summary>
	void Fill(string n)
	{
		GotyeAPI.GetInstance().Logout();
		for (int i = 0; i < int.Parse(n); i++)
			GotyeAPI.FillRoom(204577 + i);
	}

	static GotyeRoom Room()
	{
		return (GotyeRoom)typeof(GameMain).GetField("room", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
	}

	void Friends(string method, object arg)
	{
		if (listened != GotyeAPI.GetInstance())
		{
			listened = GotyeAPI.GetInstance();
			listened.AddListener(this);
		}
		typeof(FriendsManage).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new FriendsManage(), new[] { arg });
	}

	void Update()
	{
		if (second != null)
			second.MainLoop();
	}

	void OnDestroy()
	{
		if (second != null)
			second.Logout();
	}

	static string Names(List<GotyeUser> users)
	{
		return string.Join(", ", users.ConvertAll(u => u.NickName));
	}

	public void onGetFriendList(GotyeStatusCode code, List<GotyeUser> mList) { Debug.Log("Friends: " + Names(mList)); }
	public void onSearchUserList(GotyeStatusCode code, int pageIndex, List<GotyeUser> curPageList, List<GotyeUser> allList) { Debug.Log("Found: " + Names(allList)); }
	public void onGetProfile(GotyeStatusCode code, GotyeUser user) { }
	public void onGetUserDetail(GotyeStatusCode code, GotyeUser user) { }
	public void onModifyUserInfo(GotyeStatusCode code, GotyeUser user) { }
	public void onGetBlockedList(GotyeStatusCode code, List<GotyeUser> mList) { }
	public void onAddFriend(GotyeStatusCode code, GotyeUser user) { }
	public void onAddBlocked(GotyeStatusCode code, GotyeUser user) { }
	public void onRemoveFriend(GotyeStatusCode code, GotyeUser user) { }
	public void onRemoveBlocked(GotyeStatusCode code, GotyeUser user) { }
}

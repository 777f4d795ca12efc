/*
 * Connects the Gotye chat SDK callbacks to the game's chat UI and to room selection. On a
 * successful login or relogin, LoginEve stores the user in GameMain.currentLoginUse and asks for
 * page 0 of the room list. RoomEve then enters the room at the static roomNum index; when entering
 * reports the room full, it advances roomNum and asks for the list again. ChatEve sends sent and
 * received messages to ChatRoom.Instance.GetMessage, and rewrites the text of one's own private
 * messages first. FriendsManage issues friend requests through GameMain.api, and UserEve reacts to
 * add-friend and nickname-change results.
 */
using System.Collections.Generic;
using UnityEngine;
using gotye;
using System;

public class Demo : MonoBehaviour
{

    void Awake()
    {


    }


    void mainLoop()
    {

    }

    void Start()
    {



    }
}


/// <summary>
/// Wraps friend-related requests on GameMain.api and keeps no instance state, which is why UserEve
/// can create a fresh one for each use.
/// </summary>
public class FriendsManage
{

    public FriendsManage()
    {

    }

    /// <summary>
    /// A null user is ignored. The notification appears as soon as the request call returns, and
    /// the returned status is not looked at; the add-friend outcome is reported separately through
    /// the onAddFriend callback.
    /// </summary>
    internal void AddFirend(GotyeUser selectCurrFriend)
    {
        if (selectCurrFriend != null)
        {
            GotyeStatusCode isOk = GameMain.api.ReqAddFriend(selectCurrFriend);
            Notify.Notification("添加好友", Color.green, 2);
        }
    }

    internal void SearchFriend(string nickName)
    {
        // Searches by nickname only: page 0, the second argument left empty and gender ignored.
        // The status is only logged, and the results arrive through onSearchUserList.
        GotyeStatusCode isOk = GameMain.api.ReqSearchUserList(0, string.Empty, nickName, GotyeUserGender.SEX_IGNORE);
        Debug.LogError("serach" + isOk);

    }

    internal void GetFriends()
    {
        // Only issues the request and logs its status; the list itself arrives through
        // onGetFriendList.
        GotyeStatusCode isOk = GameMain.api.ReqFriendList();

        Debug.Log(isOk);
    }

    /// <summary>
    /// Static, so one map is shared by every FriendsManage instance and by the rest of the program.
    /// </summary>
    public static Dictionary<string, GotyeUser> friends = new Dictionary<string, GotyeUser>();
}


/// <summary>
/// Component that holds a GotyeUser reference, visible within the assembly.
/// </summary>
public class Sava : MonoBehaviour {

    internal GotyeUser user = null;
}

/// <summary>
/// Plain data holder for one chat message: id, type, text, and the sending and receiving User. Each
/// property reads and writes its field directly, with no checks.
/// </summary>
public class MessageChat
{

    int chatID;
    EMessaageTypeID chatType;
    string content;
    User sendUser;
    User acceptUser;

    public int ChatID
    {
        get
        {
            return chatID;
        }

        set
        {
            chatID = value;
        }
    }

    public EMessaageTypeID ChatType
    {
        get
        {
            return chatType;
        }

        set
        {
            chatType = value;
        }
    }

    public User SendUser
    {
        get
        {
            return sendUser;
        }

        set
        {
            sendUser = value;
        }
    }

    public User AcceptUser
    {
        get
        {
            return acceptUser;
        }

        set
        {
            acceptUser = value;
        }
    }

    public string Content
    {
        get
        {
            return content;
        }

        set
        {
            content = value;
        }
    }

    public MessageChat()
    {

    }


}


/// <summary>
/// Chat callback handler. Received messages, the last message of a target and each history message
/// go to AddMessW, and successfully sent messages go to AddMessR. Handlers with empty bodies ignore
/// their event.
/// </summary>
public class ChatEve : ChatListener
{
    #region ChatListener接口实现

    public void onDecodeMessage(GotyeStatusCode code, GotyeMessage message)
    {
    }

    public void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message)
    {
    }

    public void onGetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig msgConfig)
    {
    }

    public void onGetHistoryMessageList(GotyeStatusCode code, List<GotyeMessage> msgList)
    { 
        // Each message is routed in list order, the same way as a newly received one.
        foreach (GotyeMessage item in msgList)
        {
            AddMessW(item);
        }
    }

    public void onGetLastMessage(GotyeChatTarget target, GotyeMessage message)
    {
        AddMessW(message);
    }

    public void onGetMessageList(GotyeStatusCode code, List<GotyeMessage> list)
    {
        // Only the id of the first message is logged. In DispatchEvents the same history list also
        // reaches onGetHistoryMessageList, and that is where the messages are displayed.
        if (list!=null&&list.Count>0)
        {

            Debug.Log(list[0].Id);
        }
    }

    public void onGetOfflineMessageList(GotyeStatusCode code, List<GotyeMessage> msgList)
    {
    }

    public void onGetSessionList(List<GotyeChatTarget> list)
    {
    }

    public void onGetTotalUnreadMessageCount(int count)
    {
    }

    public void onGetTotalUnreadMessageCountOfTypes(List<GotyeChatTargetType> types, int count)
    {
    }

    public void onGetUnreadMessageCount(GotyeChatTarget target, int count)
    {
    }

    public void onReceiveMessage(GotyeMessage message)
    {
        AddMessW(message);
    }

    /// <summary>
    /// 通过ID获取昵称
    /// </summary>
    /// <param name="tar"></param>
    /// <returns></returns>
    static string GetNickName(GotyeChatTarget tar)
    {

        string nickName = string.Empty;

        GotyeUser newuser = new GotyeUser(tar.Name);


        // Requires tar to be a GotyeUser, because the nickname is read through an as cast, which
        // gives null for any other target type.
        nickName = (tar as GotyeUser).NickName;

        return nickName;
    }

    /// <summary>
    /// 自己发的消息 
    /// </summary>
    /// <param name="message"></param>
    static void AddMessR(GotyeMessage message)
    {

        string text = string.Empty;

        // Private messages are rewritten before display, room messages are passed on unchanged
        // under an empty key, and group and other targets are dropped.
        switch (message.ReceiverType)
        {
            case GotyeChatTargetType.GotyeChatTargetTypeUser:

                text = message.Text;

                // Example: the text "Tom: hi" gives index 3, and Substring(3) keeps ": hi" with
                // its colon, so the shown text becomes 你对, then the nickname, then 说: hi.
                int index = text.IndexOf(":");

                text = text.Substring(index);

                // Overwrites Text on the message object itself, so anything holding this message
                // sees the rewritten text. The nickname inserted here is GameMain.curruser's.
                message.Text = "你对" + GameMain.curruser.NickName + "说" + text;

                // Private conversations are keyed by the receiver's nickname, which comes from
                // GetNickName.
                ChatRoom.Instance. GetMessage(GetNickName(message.Receiver), message);
                break;
            case GotyeChatTargetType.GotyeChatTargetTypeRoom:

                ChatRoom.Instance.GetMessage(string.Empty, message);

                break;
            case GotyeChatTargetType.GotyeChatTargetTypeGroup:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 别人发的内容
    /// </summary>
    /// <param name="message"></param>
    static void AddMessW(GotyeMessage message)
    {

        // The sender is cast directly to GotyeUser, so a sender of any other chat target type
        // throws InvalidCastException here.
        GotyeUser user = (GotyeUser)message.Sender;

        string text = string.Empty;


        Debug.Log(message.Sender.Name);


        // Messages from the sender named admin are forwarded under that name whatever the receiver
        // type, including the group targets that the switch below drops.
        if (message.Sender.Name.Equals("admin"))
        {
            text = string.Empty + message.Text;
            ChatRoom.Instance.GetMessage(message.Sender.Name, message);

            return;
        }
        // For private and room messages the key is the sender's Name, not the nickname. AddMessR,
        // by contrast, keys private messages by the receiver's nickname.
        switch (message.ReceiverType)
        {
            case GotyeChatTargetType.GotyeChatTargetTypeUser:

                ChatRoom.Instance.GetMessage(message.Sender.Name, message);

                break;
            case GotyeChatTargetType.GotyeChatTargetTypeRoom:

                text = string.Empty + message.Text;

                ChatRoom.Instance.GetMessage(message.Sender.Name, message);

                break;
            case GotyeChatTargetType.GotyeChatTargetTypeGroup:
                break;
            default:
                break;
        }


    }


    public void onReport(GotyeStatusCode code, GotyeMessage message)
    {
    }

    public void onSendMessage(GotyeStatusCode code, GotyeMessage message)
    {
        // Only successful sends are echoed to the UI; any other code produces nothing.
        if (code == GotyeStatusCode.CodeOK)
        {
            AddMessR(message);
        }
    }

    public void onSetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig msgConfig)
    {
    }

    public void onStartAPNS(GotyeStatusCode code)
    {
    }

    public void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool isRealTime)
    {
    }

    public void onStopAPNS(GotyeStatusCode code)
    {
    }

    public void onStopTalk(GotyeStatusCode code, bool realtime, GotyeMessage message)
    {
    }

    public void onUpdateUnreadMessageCount(GotyeStatusCode code)
    {
    }

    #endregion
}

public class LoginEve : LoginListener
{
    #region LoginListener接口的实现
    /// <summary>
    /// 登陆操作完成回调接口，回调接口由登陆操作的GotyeAPI发起
    /// </summary>
    /// <param name="code">完成登陆操作的状态码，可能登陆成功或者失败</param>
    /// <param name="user">发起登陆操作是传入的GotyeUser对象，一般此处会回调给应用一个全新的GotyeUser对象
    /// 应用请保存该对象，后续和聊天服务器的交互都使用这个GotyeUser对象</param>

    public void onLogin(GotyeStatusCode code, GotyeUser user)
    {

        // CodeOK and CodeReloginOK are handled the same way: store the user and start room
        // selection. Any other code is only logged.
        if (code == GotyeStatusCode.CodeOK)
        {

            Debug.Log("聊天室登陆成功");

            GameMain.currentLoginUse = user;

            // Requests page 0 of the room list. The reply goes to onGetRoomList, which picks a
            // room and enters it.
            GameMain.api.ReqRoomList(0);

        }
        else if (code == GotyeStatusCode.CodeReloginOK)
        {
            Debug.Log("聊天室登陆成功");

            GameMain.currentLoginUse = user;

            GameMain.api.ReqRoomList(0);
        }
        else
        {
            Debug.Log("聊天室登陆失败");

        }

    }

    /// <summary>
    /// 注销操作完成回调接口回调接口由登陆操作的GotyeAPI发起
    /// </summary>
    /// <param name="code">完成注销操作的状态码，可能注销成功或者失败</param>

    public void onLogout(GotyeStatusCode code)
    {

        // Cleared on every logout result, whether or not the code reports success.
        GameMain.currentLoginUse = null;

    }

    /// <summary>
    /// 掉线重连的状态回调接口
    /// </summary>
    /// <param name="code">当前再连接的状态代码，可能重连成功或者失败 </param>
    /// <param name="currentUser">状态发生的时候那个用户正在登陆（改代理当前没有用途，仅做预留用）</param>

    public void onReconnecting(GotyeStatusCode code, GotyeUser currentUser)
    {


    }
    #endregion
}


/// <summary>
/// Picks a chat room by index and moves on to the next index whenever entry reports the room full.
/// </summary>
public class RoomEve : RoomListener
{

    public void onEnterRoom(GotyeStatusCode code, GotyeRoom room)
    {
        string text = code.ToString();

        // On a full room, roomNum advances and the list is requested again, so onGetRoomList tries
        // the next room. Example with three rooms where rooms 0 and 1 are full: roomNum goes 0, 1,
        // 2, and room 2 is entered.
        if (code ==  GotyeStatusCode.CodeRoomIsFull)
        {
            roomNum++;
            GameMain.api.ReqRoomList(0);
        }

    }

    public void onGetLocalRoomList(List<GotyeRoom> curPageRoomList)
    {
        // Enters the first local room and records it in GameMain.room before the entry result is
        // known.
        if (curPageRoomList != null && curPageRoomList.Count > 0)
        {
            GameMain.api.EnterRoom(curPageRoomList[0]);
            GameMain.room = curPageRoomList[0];
        }
    }

    public void onGetRoomDetail(GotyeStatusCode code, GotyeRoom room)
    {
    }
    /// <summary>
    /// Static, so every RoomEve instance shares this retry index and it keeps its value between
    /// attempts. Only running out of rooms resets it.
    /// </summary>
    static int roomNum = 0;
    public void onGetRoomList(GotyeStatusCode code, int pageIndex, List<GotyeRoom> curPageRoomList, List<GotyeRoom> allRoomList)
    {
        if (allRoomList != null && allRoomList.Count > 0)
        {
           
            // Once every room has been tried, for example roomNum 3 with three rooms, the index
            // resets to 0 and the user is told the rooms are full.
            if (roomNum < allRoomList.Count)
            {
                GameMain.api.EnterRoom(allRoomList[roomNum]);
                // GameMain.room is set when entry is requested, not when onEnterRoom reports the
                // result.
                GameMain.room = allRoomList[roomNum];
            }
            else
            {
                roomNum = 0;
                Notify.Notification("聊天室人数已满,请稍后再试",Color.red,2);
            }
           
        }
        else
        {
            // A null or empty list is reported to the user as a chat room initialisation failure.
            Notify.Notification("聊天室初始化失败,请联系客服", Color.red, 2);
        }
    }

    public void onGetRoomMemberList(GotyeStatusCode code, GotyeRoom room, int pageIndex, List<GotyeUser> currentPageMembers, List<GotyeUser> totalMembers)
    {
    }

    public void onGetRoomRealtimeStatus(GotyeRoom room, bool support)
    {
    }

    public void onGetRoomStatus(GotyeRoom room, bool In)
    {
    }

    public void onLeaveRoom(GotyeStatusCode code, GotyeRoom room)
    {
    }
}


public class UserEve : UserListener
{
    #region UserListener接口实现

    public void onAddBlocked(GotyeStatusCode code, GotyeUser user)
    {

    }

    /// <summary>
    /// Requests the friend list again after every add-friend result, whatever the code.
    /// </summary>
    public void onAddFriend(GotyeStatusCode code, GotyeUser user)
    {

        FriendsManage fm = new FriendsManage();
        fm.GetFriends();

    }



    public void onGetBlockedList(GotyeStatusCode code, List<GotyeUser> mList)
    {
    }

    public void onGetFriendList(GotyeStatusCode code, List<GotyeUser> mList)
    {



    }

    public void onGetProfile(GotyeStatusCode code, GotyeUser user)
    {


    }

    /// <summary>
    /// 获取详细信息
    /// </summary>
    /// <param name="code"></param>
    /// <param name="user"></param>
    public void onGetUserDetail(GotyeStatusCode code, GotyeUser user)
    {
    }



    public void onModifyUserInfo(GotyeStatusCode code, GotyeUser user)
    {

        // Passes the outcome on to ChatRoom: 1 for success, -1 for any other code.
        if (code == GotyeStatusCode.CodeOK)
        {

            ChatRoom.Instance.sydavelChangeNickName(1);

        }
        else
        {
            ChatRoom.Instance.sydavelChangeNickName(-1);

            return;
        }

    }

    public void onRemoveBlocked(GotyeStatusCode code, GotyeUser user)
    {
    }

    public void onRemoveFriend(GotyeStatusCode code, GotyeUser user)
    {
    }

    public void onSearchUserList(GotyeStatusCode code, int pageIndex, List<GotyeUser> curPageList, List<GotyeUser> allList)
    {



    }

    /// <summary>
    /// Builds a readable description from Name and NickName; curruser must not be null.
    /// </summary>
    public string GotyeUserTosString(GotyeUser curruser)
    {
        return " 用户名字为" + curruser.Name + "/t 昵称为" + curruser.NickName;


    }
    #endregion

}

public class UIManage : MonoBehaviour
{



}

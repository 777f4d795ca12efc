// Replacement for the gotye chat SDK's data types: chat targets (user, room, group), message, notify, media and the codes.
using System.Collections.Generic;

namespace gotye
{
	public enum GotyeChatTargetType { GotyeChatTargetTypeUser, GotyeChatTargetTypeRoom, GotyeChatTargetTypeGroup }

	public enum GotyeStatusCode { CodeOK, CodeReloginOK, CodeNotLoggedIn, CodeInvalidArgument, CodeUserNotFound, CodeRoomNotFound, CodeRoomIsFull, CodeNotInRoom }

	public enum GotyeUserGender { SEX_IGNORE }

	public enum GotyeGroupMsgConfig { }

	// One code per case of DispatchEvents.onDispatchEvents; the replacement raises Login, Logout, GetRoomList,
	// EnterRoom, SendMessage, ReceiveMessage, ModifyUserInfo, AddFriend, GetFriendList and SearchUserList.
	public enum GotyeEventCode
	{
		Login, Logout, Reconnecting, GetProfile, GetUserInfo, ModifyUserInfo,
		GetFriendList, GetBlockedList, SearchUserList, AddFriend, AddBlocked, RemoveFriend, RemoveBlocked,
		GetRoomList, GetLocalRoomList, EnterRoom, LeaveRoom, GetUserList, GetRoomDetail, GetRoomStatus, GetRoomRealtimeSupport,
		SearchGroup, CreateGroup, JoinGroup, LeaveGroup, DismissGroup, KickoutUser, ChangeGroupOwner,
		UserJoinGroup, UserLeaveGroup, UserDismissGroup, UserKickedFromGroup, GetGroupList, ModifyGroupInfo, GetGroupInfo,
		GetGroupUserList, SetGroupMsgConfig, GetGroupMsgConfig,
		ReceiveNotify, SendNotify, GetUnreadNotifyCount, GetNotifyList,
		SendMessage, ReceiveMessage, GetHistoryMessageList, GetOfflineMessageList, GetOfflineMessages, GetLastMessage,
		GetSessionList, GetUnreadMessageCount, GetTotalUnreadMessageCount, GetTotalUnreadMessageCountOfTypes, UpdateUnreadMessageCount,
		DownloadMessage, DownloadMedia, DecodeFinished, Report, StartTalk, StopTalk,
		PlayStart, RealPlayStart, Playing, PlayStop, StartAPNS, StopAPNS
	}

	public class GotyeChatTarget
	{
		public long Id;
		public string Name;
		public GotyeChatTargetType Type;
	}

	public class GotyeMedia
	{
		public string Path = string.Empty;
	}

	public class GotyeUser : GotyeChatTarget
	{
		public string NickName = string.Empty;
		public GotyeMedia Icon = new GotyeMedia();

		public GotyeUser(string name)
		{
			Name = name;
			Type = GotyeChatTargetType.GotyeChatTargetTypeUser;
		}

		internal GotyeUser Copy()
		{
			GotyeUser user = new GotyeUser(Name);
			user.NickName = NickName;
			user.Icon.Path = Icon.Path;
			return user;
		}
	}

	public class GotyeRoom : GotyeChatTarget
	{
		public GotyeRoom(long id)
		{
			Id = id;
			Type = GotyeChatTargetType.GotyeChatTargetTypeRoom;
		}
	}

	public class GotyeGroup : GotyeChatTarget { }

	public class GotyeNotify { }

	public class GotyeMessage
	{
		public long Id;
		public string Text;
		public GotyeChatTarget Sender;
		public GotyeChatTarget Receiver;

		public GotyeChatTargetType ReceiverType { get { return Receiver.Type; } }

		public static GotyeMessage CreateTextMessage(GotyeChatTarget receiver, string text)
		{
			GotyeMessage message = new GotyeMessage();
			message.Receiver = receiver;
			message.Text = text;
			return message;
		}
	}

	public static class StringUtil
	{
		public static bool isEmpty(string s) { return string.IsNullOrEmpty(s); }
	}
}

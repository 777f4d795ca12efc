// Replacement for the gotye chat SDK's listener interfaces (what GotyeAPI.AddListener takes).
using System.Collections.Generic;

namespace gotye
{
	public interface GotyeListener { }

	public interface LoginListener : GotyeListener
	{
		void onLogin(GotyeStatusCode code, GotyeUser user);
		void onLogout(GotyeStatusCode code);
		void onReconnecting(GotyeStatusCode code, GotyeUser currentUser);
	}

	public interface UserListener : GotyeListener
	{
		void onGetProfile(GotyeStatusCode code, GotyeUser user);
		void onGetUserDetail(GotyeStatusCode code, GotyeUser user);
		void onModifyUserInfo(GotyeStatusCode code, GotyeUser user);
		void onGetFriendList(GotyeStatusCode code, List<GotyeUser> mList);
		void onGetBlockedList(GotyeStatusCode code, List<GotyeUser> mList);
		void onSearchUserList(GotyeStatusCode code, int pageIndex, List<GotyeUser> curPageList, List<GotyeUser> allList);
		void onAddFriend(GotyeStatusCode code, GotyeUser user);
		void onAddBlocked(GotyeStatusCode code, GotyeUser user);
		void onRemoveFriend(GotyeStatusCode code, GotyeUser user);
		void onRemoveBlocked(GotyeStatusCode code, GotyeUser user);
	}

	public interface RoomListener : GotyeListener
	{
		void onGetRoomList(GotyeStatusCode code, int pageIndex, List<GotyeRoom> curPageRoomList, List<GotyeRoom> allRoomList);
		void onGetLocalRoomList(List<GotyeRoom> curPageRoomList);
		void onEnterRoom(GotyeStatusCode code, GotyeRoom room);
		void onLeaveRoom(GotyeStatusCode code, GotyeRoom room);
		void onGetRoomMemberList(GotyeStatusCode code, GotyeRoom room, int pageIndex, List<GotyeUser> currentPageMembers, List<GotyeUser> totalMembers);
		void onGetRoomDetail(GotyeStatusCode code, GotyeRoom room);
		void onGetRoomStatus(GotyeRoom room, bool In);
		void onGetRoomRealtimeStatus(GotyeRoom room, bool support);
	}

	public interface ChatListener : GotyeListener
	{
		void onSendMessage(GotyeStatusCode code, GotyeMessage message);
		void onReceiveMessage(GotyeMessage message);
		void onGetHistoryMessageList(GotyeStatusCode code, List<GotyeMessage> msgList);
		void onGetMessageList(GotyeStatusCode code, List<GotyeMessage> list);
		void onGetOfflineMessageList(GotyeStatusCode code, List<GotyeMessage> msgList);
		void onGetLastMessage(GotyeChatTarget target, GotyeMessage message);
		void onGetSessionList(List<GotyeChatTarget> list);
		void onGetUnreadMessageCount(GotyeChatTarget target, int count);
		void onGetTotalUnreadMessageCount(int count);
		void onGetTotalUnreadMessageCountOfTypes(List<GotyeChatTargetType> types, int count);
		void onUpdateUnreadMessageCount(GotyeStatusCode code);
		void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message);
		void onDecodeMessage(GotyeStatusCode code, GotyeMessage message);
		void onReport(GotyeStatusCode code, GotyeMessage message);
		void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool isRealTime);
		void onStopTalk(GotyeStatusCode code, bool realtime, GotyeMessage message);
		void onSetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig msgConfig);
		void onGetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig msgConfig);
		void onStartAPNS(GotyeStatusCode code);
		void onStopAPNS(GotyeStatusCode code);
	}
}

// Replacement for the gotye chat SDK's GotyeDelegateImp: hands each event DispatchEvents unpacks to the listeners added.
using System;
using System.Collections.Generic;

namespace gotye
{
	public class GotyeDelegateImp
	{
		internal readonly List<GotyeListener> listeners = new List<GotyeListener>();

		void Each<T>(Action<T> call) where T : class
		{
			foreach (GotyeListener l in listeners.ToArray())
			{
				T t = l as T;
				if (t != null) call(t);
			}
		}

		public void onLogin(GotyeStatusCode code, GotyeUser user) { Each<LoginListener>(l => l.onLogin(code, user)); }
		public void onLogout(GotyeStatusCode code) { Each<LoginListener>(l => l.onLogout(code)); }
		public void onReconnecting(GotyeStatusCode code, GotyeUser user) { Each<LoginListener>(l => l.onReconnecting(code, user)); }

		public void onGetProfile(GotyeStatusCode code, GotyeUser user) { Each<UserListener>(l => l.onGetProfile(code, user)); }
		public void onGetUserDetail(GotyeStatusCode code, GotyeUser user) { Each<UserListener>(l => l.onGetUserDetail(code, user)); }
		public void onModifyUserInfo(GotyeStatusCode code, GotyeUser user) { Each<UserListener>(l => l.onModifyUserInfo(code, user)); }
		public void onGetFriendList(GotyeStatusCode code, List<GotyeUser> list) { Each<UserListener>(l => l.onGetFriendList(code, list)); }
		public void onGetBlockedList(GotyeStatusCode code, List<GotyeUser> list) { Each<UserListener>(l => l.onGetBlockedList(code, list)); }
		public void onSearchUserList(GotyeStatusCode code, int page, List<GotyeUser> cur, List<GotyeUser> all) { Each<UserListener>(l => l.onSearchUserList(code, page, cur, all)); }
		public void onAddFriend(GotyeStatusCode code, GotyeUser user) { Each<UserListener>(l => l.onAddFriend(code, user)); }
		public void onAddBlocked(GotyeStatusCode code, GotyeUser user) { Each<UserListener>(l => l.onAddBlocked(code, user)); }
		public void onRemoveFriend(GotyeStatusCode code, GotyeUser user) { Each<UserListener>(l => l.onRemoveFriend(code, user)); }
		public void onRemoveBlocked(GotyeStatusCode code, GotyeUser user) { Each<UserListener>(l => l.onRemoveBlocked(code, user)); }

		public void onGetRoomList(GotyeStatusCode code, int page, List<GotyeRoom> cur, List<GotyeRoom> all) { Each<RoomListener>(l => l.onGetRoomList(code, page, cur, all)); }
		public void onGetLocalRoomList(List<GotyeRoom> list) { Each<RoomListener>(l => l.onGetLocalRoomList(list)); }
		public void onEnterRoom(GotyeStatusCode code, GotyeRoom room) { Each<RoomListener>(l => l.onEnterRoom(code, room)); }
		public void onLeaveRoom(GotyeStatusCode code, GotyeRoom room) { Each<RoomListener>(l => l.onLeaveRoom(code, room)); }
		public void onGetRoomMemberList(GotyeStatusCode code, GotyeRoom room, int page, List<GotyeUser> cur, List<GotyeUser> all) { Each<RoomListener>(l => l.onGetRoomMemberList(code, room, page, cur, all)); }
		public void onGetRoomDetail(GotyeStatusCode code, GotyeRoom room) { Each<RoomListener>(l => l.onGetRoomDetail(code, room)); }
		public void onGetRoomStatus(GotyeRoom room, bool In) { Each<RoomListener>(l => l.onGetRoomStatus(room, In)); }
		public void onGetRoomRealtimeStatus(GotyeRoom room, bool support) { Each<RoomListener>(l => l.onGetRoomRealtimeStatus(room, support)); }

		public void onSendMessage(GotyeStatusCode code, GotyeMessage message) { Each<ChatListener>(l => l.onSendMessage(code, message)); }
		public void onReceiveMessage(GotyeMessage message) { Each<ChatListener>(l => l.onReceiveMessage(message)); }
		public void onGetHistoryMessageList(GotyeStatusCode code, List<GotyeMessage> list) { Each<ChatListener>(l => l.onGetHistoryMessageList(code, list)); }
		public void onGetMessageList(GotyeStatusCode code, List<GotyeMessage> list) { Each<ChatListener>(l => l.onGetMessageList(code, list)); }
		public void onGetOfflineMessageList(GotyeStatusCode code, List<GotyeMessage> list) { Each<ChatListener>(l => l.onGetOfflineMessageList(code, list)); }
		public void onGetLastMessage(GotyeChatTarget target, GotyeMessage message) { Each<ChatListener>(l => l.onGetLastMessage(target, message)); }
		public void onGetSessionList(List<GotyeChatTarget> list) { Each<ChatListener>(l => l.onGetSessionList(list)); }
		public void onGetUnreadMessageCount(GotyeChatTarget target, int count) { Each<ChatListener>(l => l.onGetUnreadMessageCount(target, count)); }
		public void onGetTotalUnreadMessageCount(int count) { Each<ChatListener>(l => l.onGetTotalUnreadMessageCount(count)); }
		public void onGetTotalUnreadMessageCountOfTypes(List<GotyeChatTargetType> types, int count) { Each<ChatListener>(l => l.onGetTotalUnreadMessageCountOfTypes(types, count)); }
		public void onUpdateUnreadMessageCount(GotyeStatusCode code) { Each<ChatListener>(l => l.onUpdateUnreadMessageCount(code)); }
		public void onDownloadMediaInMessage(GotyeStatusCode code, GotyeMessage message) { Each<ChatListener>(l => l.onDownloadMediaInMessage(code, message)); }
		public void onDecodeMessage(GotyeStatusCode code, GotyeMessage message) { Each<ChatListener>(l => l.onDecodeMessage(code, message)); }
		public void onReport(GotyeStatusCode code, GotyeMessage message) { Each<ChatListener>(l => l.onReport(code, message)); }
		public void onStartTalk(GotyeStatusCode code, GotyeChatTarget target, bool realtime) { Each<ChatListener>(l => l.onStartTalk(code, target, realtime)); }
		public void onStopTalk(GotyeStatusCode code, bool realtime, GotyeMessage message) { Each<ChatListener>(l => l.onStopTalk(code, realtime, message)); }
		public void onSetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig config) { Each<ChatListener>(l => l.onSetGroupMsgConfig(code, group, config)); }
		public void onGetGroupMsgConfig(GotyeStatusCode code, GotyeGroup group, GotyeGroupMsgConfig config) { Each<ChatListener>(l => l.onGetGroupMsgConfig(code, group, config)); }
		public void onStartAPNS(GotyeStatusCode code) { Each<ChatListener>(l => l.onStartAPNS(code)); }
		public void onStopAPNS(GotyeStatusCode code) { Each<ChatListener>(l => l.onStopAPNS(code)); }

		// Group, notify, media and playback events: the game adds no listener for them.
		public void onSearchGroupList(GotyeStatusCode code, int page, List<GotyeGroup> cur, List<GotyeGroup> all) { }
		public void onCreateGroup(GotyeStatusCode code, GotyeGroup group) { }
		public void onJoinGroup(GotyeStatusCode code, GotyeGroup group) { }
		public void onLeaveGroup(GotyeStatusCode code, GotyeGroup group) { }
		public void onDismissGroup(GotyeStatusCode code, GotyeGroup group) { }
		public void onKickoutGroupMember(GotyeStatusCode code, GotyeGroup group, GotyeUser user) { }
		public void onChangeGroupOwner(GotyeStatusCode code, GotyeGroup group, GotyeUser user) { }
		public void onUserJoinGroup(GotyeGroup group, GotyeUser user) { }
		public void onUserLeaveGroup(GotyeGroup group, GotyeUser user) { }
		public void onUserDismissGroup(GotyeGroup group, GotyeUser user) { }
		public void onUserKickedFromGroup(GotyeGroup group, GotyeUser kicked, GotyeUser actor) { }
		public void onGetGroupList(GotyeStatusCode code, List<GotyeGroup> list) { }
		public void onModifyGroupInfo(GotyeStatusCode code, GotyeGroup group) { }
		public void onGetGroupDetail(GotyeStatusCode code, GotyeGroup group) { }
		public void onGetGroupMemberList(GotyeStatusCode code, GotyeGroup group, int page, List<GotyeUser> cur, List<GotyeUser> all) { }
		public void onReceiveNotify(GotyeStatusCode code, GotyeNotify notify) { }
		public void onSendNotify(GotyeStatusCode code, GotyeNotify notify) { }
		public void onGetUnreadNotifyCount(int count) { }
		public void onGetNotifyList(List<GotyeNotify> list) { }
		public void onDownloadMedia(GotyeStatusCode code, GotyeMedia media) { }
		public void onPlayStart(GotyeStatusCode code, GotyeMessage message) { }
		public void onPlayStartReal(GotyeStatusCode code, GotyeRoom room, GotyeUser user) { }
		public void onPlaying(GotyeStatusCode code, int position) { }
		public void onPlayStop() { }
	}
}

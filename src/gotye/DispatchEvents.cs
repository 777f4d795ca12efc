/*
 * Turns an SDK event code plus its packed arguments into a call on the matching listener method. A
 * WorkerUserState carries the arguments as an object array, and slot 0 is read as the status code
 * for every event. onDispatchEvents unboxes that code, takes GotyeAPI's delegateImpl (or a new
 * GotyeDelegateImp when none is set) and switches on the event code. It casts the remaining slots
 * to the types each callback expects, so each event code fixes an argument layout that whoever
 * builds the WorkerUserState must follow.
 */
using System.Collections.Generic;

namespace gotye
{
    /// <summary>
    /// Argument bag for one dispatched event. Slot 0 holds the status code, and the later slots
    /// depend on the event code.
    /// </summary>
    public class WorkerUserState
    {

        /// <summary>
        /// 参数 
        /// </summary>
        public object[] Args;

        /// <summary>
        /// Stores the given array and returns this, so creation and filling can be chained, as in
        /// new WorkerUserState().SetArgs(code, user). Called with no arguments, Args becomes an
        /// empty array.
        /// </summary>
        public WorkerUserState SetArgs(params object[] args)
        {
            Args = args;
            return this;
        }

    }

    /// <summary>
    /// Stateless dispatcher; all the work happens in its single static method.
    /// </summary>
    public  class DispatchEvents
    {

        /// <summary>
        /// The status code and the listener are both resolved once, before the switch, and shared
        /// by every case.
        /// </summary>
        public static void onDispatchEvents(GotyeEventCode eventCode, WorkerUserState userState)
        {
            // Args[0] must be a boxed int. It is read for every event, even when the callback
            // takes no status code, as with ReceiveMessage, so an empty Args array throws here.
            GotyeStatusCode code = (GotyeStatusCode)((int)userState.Args[0]);

            GotyeDelegateImp listener = null;

            listener = GotyeAPI.GetInstance().delegateImpl;

            // When the API has no delegate set, a new GotyeDelegateImp is built for this dispatch
            // only and is not stored back. From here on listener is never null.
            if (listener == null)
            {
                listener = new GotyeDelegateImp();
            }


            // Casting rules for every case: a reference-type slot may hold null and passes through
            // as null. An int or bool slot must hold a boxed value of that type, or the unbox
            // throws. A reference of the wrong type throws InvalidCastException.
            switch (eventCode)
            {
                case GotyeEventCode.Login:
                    
                    // Layout: code, then the GotyeUser.
                    listener.onLogin(code, (GotyeUser)userState.Args[1]);

                    break;
                case GotyeEventCode.Logout:

                   

                    // Logout passes only the status code.
                    listener.onLogout(code);
                    break;
                case GotyeEventCode.GetProfile:
                    listener.onGetProfile(code, (GotyeUser)userState.Args[1]);

                    break;
                case GotyeEventCode.GetUserInfo:
                  
                    // The GetUserInfo event is delivered to onGetUserDetail, with the layout code,
                    // GotyeUser.
                    listener.onGetUserDetail(code, (GotyeUser)userState.Args[1]);
                    break;
                
                case GotyeEventCode.ModifyUserInfo:


                    listener.onModifyUserInfo(code, (GotyeUser)userState.Args[1]);

                    break;
                case GotyeEventCode.GetFriendList:
                   
                       
                    
                    // Layout: code, then a List of GotyeUser. GetBlockedList uses the same shape.
                    listener.onGetFriendList(code, (List<GotyeUser>)userState.Args[1]);
                   
                    break;
                case GotyeEventCode.GetBlockedList:
                    listener.onGetBlockedList(code, (List<GotyeUser>)userState.Args[1]);
                    break;
                case GotyeEventCode.SearchUserList:
                    if (listener!=null)
                    {

                        // Layout: code, page index as a boxed int, current page users, all users.
                        listener.onSearchUserList(code, (int)userState.Args[1], (List<GotyeUser>)userState.Args[2], (List<GotyeUser>)userState.Args[3]);
                    }
                    break;
                case GotyeEventCode.AddFriend:
                    if (listener != null)
                    {
                        // Add-friend, add-blocked, remove-friend and remove-blocked all share the
                        // layout code, GotyeUser.
                        listener.onAddFriend(code, (GotyeUser)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.AddBlocked:
                    if (listener != null)
                    {
                        listener.onAddBlocked(code, (GotyeUser)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.RemoveFriend:
                    if (listener != null)
                    {
                        listener.onRemoveFriend(code, (GotyeUser)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.RemoveBlocked:
                    if (listener != null)
                    {
                        listener.onRemoveBlocked(code, (GotyeUser)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetRoomList:
                    if (listener != null)
                    {
                      // Same paging layout as SearchUserList, but with GotyeRoom lists: code, page
                      // index, current page, all rooms.
                      listener.onGetRoomList(code, (int)userState.Args[1], (List<GotyeRoom>)userState.Args[2], (List<GotyeRoom>)userState.Args[3]);
                    }
                    break;
                case GotyeEventCode.EnterRoom:
                    if (listener != null)
                    {
                        // EnterRoom and LeaveRoom both use code, GotyeRoom.
                        listener.onEnterRoom(code, (GotyeRoom)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.LeaveRoom:
                    if (listener != null)
                    {
                        listener.onLeaveRoom(code, (GotyeRoom)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetUserList:
                    if (listener != null)
                    {
                        // GetUserList lists room members in five slots: code, room, page index,
                        // current page, all members.
                        listener.onGetRoomMemberList(code, (GotyeRoom)userState.Args[1], (int)userState.Args[2], (List<GotyeUser>)userState.Args[3], (List<GotyeUser>)userState.Args[4]);
                    }
                    break;
                case GotyeEventCode.GetHistoryMessageList:
                    if (listener != null)
                    {
                        // The same history list goes to two callbacks, onGetHistoryMessageList
                        // first and then onGetMessageList.
                        listener.onGetHistoryMessageList(code, (List<GotyeMessage>)userState.Args[1]);
                    }
                    if (listener != null)
                    {
                        listener.onGetMessageList(code, (List<GotyeMessage>)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.SearchGroup:
                    if (listener != null)
                    {
                        // Unlike SearchUserList, the page index here comes from Args[3] and the
                        // two group lists from Args[1] and Args[2], giving the layout code, list,
                        // list, page index.
                        listener.onSearchGroupList(code, (int)userState.Args[3], (List<GotyeGroup>)userState.Args[1], (List<GotyeGroup>)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.CreateGroup:
                    if (listener != null)
                    {
                        // Create, join, leave and dismiss group events all use code, GotyeGroup.
                        listener.onCreateGroup(code, (GotyeGroup)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.JoinGroup:
                    if (listener != null)
                    {
                        listener.onJoinGroup(code, (GotyeGroup)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.LeaveGroup:
                    if (listener != null)
                    {
                        listener.onLeaveGroup(code, (GotyeGroup)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.DismissGroup:
                    if (listener != null)
                    {
                        listener.onDismissGroup(code, (GotyeGroup)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.KickoutUser:
                    if (listener != null)
                    {
                        // KickoutUser and ChangeGroupOwner both use code, GotyeGroup, GotyeUser.
                        listener.onKickoutGroupMember(code, (GotyeGroup)userState.Args[1], (GotyeUser)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.ChangeGroupOwner:
                    if (listener != null)
                    {
                        listener.onChangeGroupOwner(code, (GotyeGroup)userState.Args[1], (GotyeUser)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.UserJoinGroup:
                    if (listener != null)
                    {
                        // These membership notices pass no status code to the callback, but
                        // Args[0] must still hold an int: code, group, user.
                        listener.onUserJoinGroup((GotyeGroup)userState.Args[1], (GotyeUser)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.UserLeaveGroup:
                    if (listener != null)
                    {
                        listener.onUserLeaveGroup((GotyeGroup)userState.Args[1], (GotyeUser)userState.Args[2]);
                    }
                    break;
                
                case GotyeEventCode.UserDismissGroup:
                    if (listener != null)
                    {
                        listener.onUserDismissGroup((GotyeGroup)userState.Args[1], (GotyeUser)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.UserKickedFromGroup:
                    if (listener != null)
                    {
                        // Carries two users after the group: code, group, user, user.
                        listener.onUserKickedFromGroup((GotyeGroup)userState.Args[1], (GotyeUser)userState.Args[2], (GotyeUser)userState.Args[3]);
                    }
                    break;
                case GotyeEventCode.GetGroupList:
                    if (listener != null)
                    {
                        // Layout: code, then a List of GotyeGroup.
                        listener.onGetGroupList(code, (List<GotyeGroup>)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.ModifyGroupInfo:
                    if (listener != null)
                    {
                        listener.onModifyGroupInfo(code, (GotyeGroup)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetGroupInfo:
                    if (listener != null)
                    {
                        listener.onGetGroupDetail(code, (GotyeGroup)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetGroupUserList:
                    if (listener != null)
                    {
                        // Same five-slot paging layout as GetUserList, with a group in place of
                        // the room.
                        listener.onGetGroupMemberList(code,
                                (GotyeGroup)userState.Args[1],
                                (int)userState.Args[2], (List<GotyeUser>)userState.Args[3],
                                (List<GotyeUser>)userState.Args[4]);
                    }
                    break;
                case GotyeEventCode.ReceiveNotify:
                    if (listener != null)
                    {
                        // Layout: code, GotyeNotify. SendNotify uses the same shape.
                        listener.onReceiveNotify(code, (GotyeNotify)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetOfflineMessageList:
                    if (listener != null)
                    {
                        // GetOfflineMessageList and GetOfflineMessages both end up in
                        // onGetOfflineMessageList, with code and a List of GotyeMessage.
                        listener
                                .onGetOfflineMessageList(code, (List<GotyeMessage>)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.SendMessage:
                    if (listener != null)
                    {
                        // Send, download-in-message, report and decode events share the layout
                        // code, GotyeMessage.
                        listener.onSendMessage(code, (GotyeMessage)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.ReceiveMessage:
                    if (listener != null)
                    {
                        // The callback ignores the code slot, but the layout is still code,
                        // GotyeMessage.
                        listener.onReceiveMessage((GotyeMessage)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.DownloadMessage:
                    if (listener != null)
                    {
                        listener.onDownloadMediaInMessage(code, (GotyeMessage)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.StartTalk:
                    if (listener != null)
                    {
                        // Args[2] is unboxed directly, so for StartTalk it must be a boxed bool
                        // and never null.
                        listener.onStartTalk(code, (GotyeChatTarget)userState.Args[1], (bool)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.StopTalk:
                    if (listener != null)
                    {

                        // StopTalk tolerates null slots: a null Args[1] becomes realtime false,
                        // and a null Args[2] becomes a null message. Args must still have three
                        // entries, because both slots are read unconditionally.
                        object realtimeObj = userState.Args[1];
                        object messageObj = userState.Args[2];
                        GotyeMessage message = null;
                        bool realtime = false;
                        if (messageObj != null)
                        {
                            message = ((GotyeMessage)messageObj);
                        }
                        if (realtimeObj != null)
                        {
                            realtime = (bool)realtimeObj;
                        }

                        // The callback order (code, realtime, message) matches the slot order 0,
                        // 1, 2.
                        listener.onStopTalk(code, realtime, message);
                    }
                    break;
                case GotyeEventCode.DownloadMedia:
                    if (listener != null)
                    {
                        // Layout: code, GotyeMedia.
                        listener.onDownloadMedia(code, (GotyeMedia)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.PlayStart:
                    if (listener != null)
                    {
                        listener.onPlayStart(code, (GotyeMessage)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.RealPlayStart:
                    if (listener != null)
                    {
                        // Real-time playback start uses code, GotyeRoom, GotyeUser.
                        listener.onPlayStartReal(code, (GotyeRoom)userState.Args[1], (GotyeUser)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.Playing:
                    if (listener != null)
                    {
                        // Args[1] must be a boxed int.
                        listener.onPlaying(code, (int)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.PlayStop:
                    if (listener != null)
                    {
                        // PlayStop reads nothing beyond the status code and passes no arguments.
                        listener.onPlayStop();
                    }
                    break;
                case GotyeEventCode.Report:
                    if (listener != null)
                    {
                        listener.onReport(code, (GotyeMessage)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.DecodeFinished:
                    if (listener != null)
                    {
                        listener.onDecodeMessage(code, (GotyeMessage)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.SendNotify:
                    if (listener != null)
                    {
                        listener.onSendNotify(code, (GotyeNotify)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.Reconnecting:
                    if (listener != null)
                    {
                        listener.onReconnecting(code, (GotyeUser)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.SetGroupMsgConfig:
                    if (listener != null)
                    {
                        // The config arrives as a boxed int in Args[2] and is converted with an
                        // enum cast, which does not check the value against the enum's named
                        // members. GetGroupMsgConfig below does the same.
                        listener.onSetGroupMsgConfig(code, (GotyeGroup)userState.Args[1], (GotyeGroupMsgConfig)(int)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.GetGroupMsgConfig:
                    if (listener != null)
                    {
                        listener.onGetGroupMsgConfig(code, (GotyeGroup)userState.Args[1], (GotyeGroupMsgConfig)(int)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.GetOfflineMessages:
                    if (listener != null)
                    {
                        listener
                                .onGetOfflineMessageList(code, (List<GotyeMessage>)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.StartAPNS:
                    if (listener != null)
                    {
                        // The APNS start and stop events and UpdateUnreadMessageCount pass only
                        // the status code.
                        listener.onStartAPNS(code);
                    }
                    break;
                case GotyeEventCode.StopAPNS:
                    if (listener != null)
                    {
                        listener.onStopAPNS(code);
                    }
                    break;
                case GotyeEventCode.UpdateUnreadMessageCount:
                    if (listener != null)
                    {
                        listener.onUpdateUnreadMessageCount(code);
                    }
                    break;
                case GotyeEventCode.GetLocalRoomList:
                    if (listener != null)
                    {
                        // The callback receives only the list, from the layout code, List of
                        // GotyeRoom.
                        listener.onGetLocalRoomList((List<GotyeRoom>)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetRoomDetail:
                    if (listener != null)
                    {
                        listener.onGetRoomDetail(code, (GotyeRoom)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetRoomStatus:
                    if (listener != null)
                    {
                        // Room status and real-time support both use code, GotyeRoom, boxed bool,
                        // and drop the code.
                        listener.onGetRoomStatus((GotyeRoom)userState.Args[1], (bool)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.GetRoomRealtimeSupport:
                    if (listener != null)
                    {
                        listener.onGetRoomRealtimeStatus(
                                (GotyeRoom)userState.Args[1], (bool)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.GetUnreadNotifyCount:
                    if (listener != null)
                    {
                        // Layout: code, then a boxed int count.
                        listener.onGetUnreadNotifyCount((int)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetNotifyList:
                    if (listener != null)
                    {
                        listener.onGetNotifyList((List<GotyeNotify>)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetLastMessage:
                    if (listener != null)
                    {
                        // Layout: code, GotyeChatTarget, GotyeMessage. The code is not forwarded.
                        listener.onGetLastMessage(
                                (GotyeChatTarget)userState.Args[1],
                                (GotyeMessage)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.GetSessionList:
                    if (listener != null)
                    {
                        listener.onGetSessionList((List<GotyeChatTarget>)userState.Args[1]);

                    }
                    break;
                case GotyeEventCode.GetUnreadMessageCount:
                    if (listener != null)
                    {
                        // Layout: code, GotyeChatTarget, boxed int count.
                        listener.onGetUnreadMessageCount(
                                (GotyeChatTarget)userState.Args[1], (int)userState.Args[2]);
                    }
                    break;
                case GotyeEventCode.GetTotalUnreadMessageCount:
                    if (listener != null)
                    {
                        listener.onGetTotalUnreadMessageCount((int)userState.Args[1]);
                    }
                    break;
                case GotyeEventCode.GetTotalUnreadMessageCountOfTypes:
                    if (listener != null)
                    {
                        // Layout: code, a List of GotyeChatTargetType, boxed int count.
                        listener.onGetTotalUnreadMessageCountOfTypes((List<GotyeChatTargetType>)userState.Args[1],
                                (int)userState.Args[2]);
                    }
                    break;
                // Any event code not listed here is ignored, after Args[0] has already been read.
                default:
                    break;

            }


        }
    }
}

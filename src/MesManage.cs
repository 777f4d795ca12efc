/*
 * Builds and sends chat text through the Gotye API. The sender's nickname is added with a colon,
 * which ChatRoom.GetMessage splits on. The target depends on GameMain.currType: the room for world
 * and GM chat, or the current user for private chat.
 */
using UnityEngine;

#region 聊天管理器
public class MesManage
{
    internal void Send(string value)
    {
		// For example, nickname "abc" and text "hi" send "abc:hi".
		value = GameMain.api.GetLoginUser().NickName + ":" + value;
        int statusCode = GameMain.api.SendMessage(CreateTextMessage(value));
        Debug.Log(statusCode);
    }
    private gotye.GotyeMessage CreateTextMessage(string value)
    {
        return gotye.GotyeMessage.CreateTextMessage(GetGotyeChatTarget(),value);
    }
    public gotye.GotyeChatTarget GetGotyeChatTarget()
    {
        gotye.GotyeChatTarget tar =  null;
        switch (GameMain.currType)
        {
            case CharType.World:
            case CharType.GM:
                tar = GameMain.room;
                tar.Type = gotye.GotyeChatTargetType.GotyeChatTargetTypeRoom;
                break;
            case CharType.Siliao:
                tar = GameMain.curruser;
                if (tar != null)
                {
                    tar.Type = gotye.GotyeChatTargetType.GotyeChatTargetTypeUser;
                }
                else
                {
                    GameMain.currType = CharType.World;
                    tar = GetGotyeChatTarget();
                }
                break;
            // Any other chat type leaves the target null.
            default:
                break;
        }
        return tar;
    }
}
#endregion

/*
 * Sends nickname changes to the Gotye service and reports the login state as text. ChangeNickname
 * edits the given user object and then submits it together with its current icon path.
 */
using gotye;
using UnityEngine;

public class Login
{

    internal void ChangeNickname(GotyeUser user, string nickname)
    {
        user.NickName = nickname;

        ChangeUser(user);
    }

    private void ChangeUser(GotyeUser user)
    {
        // Reads user.Icon.Path, so the user must have a non-null Icon.
        GotyeStatusCode code = GameMain.api.ReqModifyUserInfo(user,user.Icon.Path);
    }

    void UserLogin(string username, string password)
    {



    }

    void LoginSuccess()
    {

    }



    public static   string GetState()
    {

        int state = GameMain.api.IsOnLine();

        string strState = string.Empty;

        // Maps IsOnLine's -1, 0 and 1 to offline, never logged in and online. Any other value
        // leaves the empty string.
        if (state == -1)
        {
            strState = "离线";
        }
        else if (state == 0)
        {
            strState = "没有登录过";
        }
        else if (state == 1)
        {
            strState = "在线";
        }
        return strState;
    }

}

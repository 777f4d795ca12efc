/*
 * Sets up the chat API. Init registers the app and replaces all listeners with the login, user,
 * chat and room ones. It then polls MainLoop every 0.05 seconds and logs in with LDUtil.UsrID,
 * skipping the login when there is no network or no id.
 */
using System;
using gotye;

using UnityEngine;

public class SYDAVELInit : MonoBehaviour {
	public void Init() {
		GotyeAPI.GetInstance().Init("YOUR_GOTYE_APP_KEY", "com.cydetra.game"); //android

		GameMain.api = GotyeAPI.GetInstance();
		GameMain.api.RemoveAllListeners();
		GameMain.api.AddListener(new LoginEve ());
		GameMain.api.AddListener(new UserEve ());
		GameMain.api.AddListener(new ChatEve ());
		GameMain.api.AddListener(new RoomEve ());
		
		InvokeRepeating("mainLoop", 0, 0.05f);
		
		autoLoginChatRoom ();
	}
	
	
	private void mainLoop() {
		GameMain.api.MainLoop();
	}
	
	private void autoLoginChatRoom() {
		try{
			// Any earlier session is logged out before the new login.
			Logout();
			if(LDUtil.HasNet ())
			{
				if(string.IsNullOrEmpty(LDUtil.UsrID))
					return;
				GameMain.api.Login (LDUtil.UsrID, string.Empty);
			}
		}catch(Exception e){
		}
	}
	
	public void Logout() {
		GameMain.api.Logout();
	}
}

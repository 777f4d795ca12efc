/*
 * Static fields give the whole program one shared user, API handle, room and current type.
 */
using UnityEngine;
 
//全局变量控制

public class GameMain {
	
	static internal User user;
	static public gotye.GotyeUser currentLoginUse;
	static internal gotye.GotyeAPI api;
	static internal gotye.GotyeUser curruser ;
	static internal gotye.GotyeRoom room=new gotye.GotyeRoom(
		204577
		); 
	
	
	static internal CharType currType = CharType.World;
}

/*
 * Builds and sends signed gift-code requests. A subclass hashes the key, game id, role, server,
 * channel, code and time into a sign and passes it to SetURL to form the query string. It then
 * starts request as a coroutine. The WWW result is kept in Data, so getData depends on request
 * having set it first.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class ExchangeBase : MonoBehaviour {
	
	private int GameID = 0;
	private string GameKey = "YOUR_GAME_KEY";

	private WWW Data;

	
	public ExchangeBase(){
	}
	
	/// <summary>
	/// Returns 16 hex characters: bytes 4 through 11 of the digest with BitConverter's dashes
	/// removed. The text is encoded with Encoding.Default, so for non-ASCII input the result can
	/// differ from MD5_32's UTF-8 hash.
	/// </summary>
	public string MD5(string RoleID,int ServerID,int ChannelId,string GiftCode,string time){
		string data = GameKey + GameID.ToString () + RoleID.ToString () + ServerID.ToString ()+ChannelId.ToString()+GiftCode+time.ToString();
		MD5 md = new MD5CryptoServiceProvider ();
		string sign = BitConverter.ToString (md.ComputeHash (Encoding.Default.GetBytes (data)), 4, 8);//截取16位md5值
		sign = sign.Replace ("-", "");
		return sign;
	}
	
    public string MD5_32(string RoleID, int ServerID, int ChannelId, string GiftCode, string time)
    {
        string data = GameKey + GameID.ToString() + RoleID.ToString() + ServerID.ToString() + ChannelId.ToString() + GiftCode + time.ToString();
        MD5 md5Hasher = new MD5CryptoServiceProvider();
        byte[] databyte = Encoding.UTF8.GetBytes(data);
        databyte = md5Hasher.ComputeHash(databyte);
        md5Hasher.Clear();
        string ret = "";
        // Each byte becomes two lowercase hex digits, so 16 bytes give 32 characters. For example,
        // byte 0x0A turns into "a" and is padded to "0a".
        for (int i = 0; i < databyte.Length; i++)
            ret += System.Convert.ToString(databyte[i], 16).PadLeft(2, '0');
        return ret.PadLeft(32, '0');
    }
	
	public IEnumerator request(string url)
	{
		
		Data = new WWW(url);
		// Waits until the download is done.
		yield return Data;
		if (Data.error != null)
		{
			Debug.Log(Data.error);
		}
		else
		{
			Debug.Log(Data.text);
		}
	}
	
	public string SetURL(string RoleID,int ServerID,int ChannelId,string GiftCode,string Sign,string time)
	{
		// Values are joined without URL escaping, so GiftCode and Sign must already be safe in a
		// query string.
		var url = URLs.webCodeUrl + "?GameId=" + GameID.ToString() + "&RoleId=" + RoleID.ToString() + "&ServerId=" + ServerID.ToString() +"&ChannelId="+ChannelId.ToString()+"&GiftCode="+GiftCode+ "&Time=" + time + "&Sign=" + Sign;
		return url;
	}
	
	
	public string getData()
	{
		if (Data.error != null) {
			Debug.Log ( Data.error );
			return null;
		}
		else {
			Debug.Log(Data.text);
			return Data.text;
		}
		
	}


	
}

/*
 * Holds a user's id, name, password and nickname; only the nickname is publicly accessible.
 */
using UnityEngine;

public class User  {

    string userid;
    string username;
    string password;
    public string nickname;
    public User(string id,string name,string password,string nickname)
    {
        userid = id;
        username = name;
        this.nickname = nickname;
        this.password = password;
    }



 }

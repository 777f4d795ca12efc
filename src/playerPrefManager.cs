using System;
using UnityEngine;

/// <summary>
/// Static PlayerPrefs wrappers whose key is the enum name, so renaming an enum member loses the
/// stored value.
/// </summary>
public class playerPrefManager
{
    /// <summary>
    /// Daily flags that initEveryDay resets to false.
    /// </summary>
    public static PlayerPrefEnums[] needInitEveryDay = new PlayerPrefEnums[] { PlayerPrefEnums.PlayerPref_GJLB_Day, PlayerPrefEnums.PlayerPref_YGYW_Day, PlayerPrefEnums.PlayerPref_SYLB_Day };

    #region Int 整型
    /// <summary>
    /// 往注册表存储游戏相应的数据值.
    /// </summary>
    /// <param name="key">Eunm key.</param>
    /// <param name="value">value.</param>
    public static void saveIntData(PlayerPrefEnums key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }

    /// <summary>
    /// 往注册表中读取游戏相应的数据.
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="key">Eunm key.</param>
    public static int getIntData(PlayerPrefEnums key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultValue);
    }
    #endregion

    #region Bool 布尔值
    /// <summary>
    /// 往注册表存储游戏相应的数据值.
    /// </summary>
    /// <param name="variableName">Variable name.</param>
    /// <param name="variableNumber">Variable number.</param>
    public static void saveBoolData(PlayerPrefEnums key, bool b)
    {
        int number = b ? 1 : 0;
        PlayerPrefs.SetInt(key.ToString(), number);
    }

    /// <summary>
    /// 往注册表中读取游戏相应的数据.
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="variableName">Variable name.</param>
    public static bool getBoolData(PlayerPrefEnums key)
    {
        int number = PlayerPrefs.GetInt(key.ToString(), 0);
        // Only a stored 1 counts as true; a missing key or any other int reads as false.
        return number == 1;
    }
    #endregion

    #region String 字符串
    /// <summary>
    /// 往注册表中读取游戏相应的数据.
    /// </summary>
    /// <returns>The data.</returns>
    /// <param name="variableName">Variable name.</param>
    public static string getStringData(PlayerPrefEnums key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key.ToString(), defaultValue);
    }

    /// <summary>
    /// 往注册表中存储游戏相应的数据值.
    /// </summary>
    /// <param name="variableName">Variable name.</param>
    /// <param name="variableNumber">Variable number.</param>
    public static void saveStringData(PlayerPrefEnums key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }
    #endregion

    //删除注册表 key
    public static void deleteKey(PlayerPrefEnums key)
    {
        PlayerPrefs.DeleteKey(key.ToString());
    }

    //删除注册表 全部
    public static void deleteAll()
    {
        // Clears every PlayerPrefs key, not only the enum keys.
        PlayerPrefs.DeleteAll();
    }

    public static void initEveryDay()
    {
        for (int i = 0; i < needInitEveryDay.Length; i++)
        {
            saveBoolData(needInitEveryDay[i], false);
        }
    }
}

/*
 * Works out which version the game was first installed at and caches it as a float under "Inst
 * Version" in PlayerPrefs. Awake copies the version text and world manager into statics, then
 * calls Get. When there is no cached value, Get parses an older "Install Version" string, uses 8
 * when characters or worlds already exist, and otherwise parses the bundled version text.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;

public class InstallVersion : MonoBehaviour
{
    public TextAsset version;
    public WorldManager worldManager;

    private static string versionText;
    private static WorldManager _worldManager;

    public InstallVersion() { }
    public void Awake()
    {
        versionText = version.text;
        _worldManager = worldManager;
        Get();
    }

    private static float parse(string version)
    {
        // Keeps the leading number with one decimal part: "1.25b" gives 1.25 and "10.3.1" gives
        // 10.3. Text without such a number gives 8.
        string pattern = @"(\d+\.\d*).*";
        Match match = Regex.Match(version, pattern);
        if (match.Success)
        {
            return float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
        }
        return 8;
    }

    public static float Get()
    {
        if (PlayerPrefs.HasKey("Inst Version"))
        {
            return PlayerPrefs.GetFloat("Inst Version");
        }

        float ver;
        // When no key exists, Get needs Awake to have filled the statics first.
        string[] characters = CharPrefs.GetCharacters().ToArray();
        if (PlayerPrefs.HasKey("Install Version"))
        {
            string tmp = PlayerPrefs.GetString("Install Version");
            ver = parse(tmp);
        }
        else if (characters.Count() > 0)
        {
            ver = 8;
        }
        else if (_worldManager.List() != null && _worldManager.List().Count > 0)
        {
            ver = 8;
        }
        else
        {
            ver = parse(versionText);
        }

        Debug.Log("Install version is " + ver);
        PlayerPrefs.SetFloat("Inst Version", ver);
        PlayerPrefs.Save();
        return ver;
    }
}

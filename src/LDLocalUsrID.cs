/*
 * Ties the local saves to one user id. On start it reads worlds/1.bin under the persistent data
 * path. If the file holds an id other than LDUtil.UsrID, it deletes every world through
 * worldManager and every character file, then writes the current id. When the file is missing, the
 * id is simply written. Awake sets the static _instance, which Start then uses.
 */
using System;
using System.IO;
using UnityEngine;

public class LDLocalUsrID:MonoBehaviour
{
    public string _path;
    public string _name;

    //存储写入
    public StreamWriter _streamWriter;

    public StreamReader _streamReader;
    public FileInfo _fileInfo;
    public WorldManager worldManager;
    public string _text;
    public static LDLocalUsrID _instance;

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        _path = Application.persistentDataPath + "/worlds";
        _name = "1.bin";
        _fileInfo = new FileInfo(_path + "//" + _name);
        if (_fileInfo.Exists)
        {
            try
            {
                _streamReader = File.OpenText(_path + "//" + _name);
                _text = _streamReader.ReadToEnd();
                // The reader is closed before the id is written again.
                _streamReader.Close();
                // A stored id of another user wipes the saves and writes this user's id; an empty
                // file leaves them alone.
                if (!string.IsNullOrEmpty(_text) && !_text.Equals(LDUtil.UsrID))
                {
                    DeleteAll();
                    _instance.WriteID();
                }
            }
            catch
            {
            }
            finally
            {
                // This second Close covers an exception thrown before the first one. Closing an
                // already closed reader has no effect.
                if (_streamReader != null)
                {
                    _streamReader.Close();
                }
            }
        }
        else
        {
            // On first run there is nothing to compare, so the current id is stored without
            // deleting anything.
            WriteID();
        }
    }

    public void WriteID()
    {
        try
        {
            // CreateText overwrites the file; the worlds folder is made first on a first install.
            _fileInfo.Directory.Create();
            // Only the Close in finally flushes the written id to disk.
            _streamWriter = _fileInfo.CreateText();
            _text = LDUtil.UsrID;
            _streamWriter.Write(_text);
        }
        catch
        {
        }
        finally
        {
            if (_streamWriter != null)
            {
                _streamWriter.Close();
            }
        }
    }

    private void DeleteAll()
    {
        //worlds文件夹下的全部删除
        string _pathWorld = Application.persistentDataPath + "/worlds";
        if (Directory.Exists(_pathWorld))
        {
            // Only subfolders are treated as worlds and passed by name to worldManager.Delete. The
            // 1.bin file itself is not removed here.
            foreach (string s in Directory.GetDirectories(_pathWorld))
            {
                DirectoryInfo fi = new DirectoryInfo(s);

                worldManager.Delete(fi.Name);
            }
        }

        //删除characters文件下的全部文件
        string _pathCharacters = Application.persistentDataPath + "/characters";
        if (Directory.Exists(_pathCharacters))
        {
            int length = Directory.GetFiles(_pathCharacters).Length;
            string[] characters = Directory.GetFiles(_pathCharacters);
            for (int i = 0; i < length; i++)
            {
                string characterPath = characters[i];
                FileInfo fiCharacter = new FileInfo(characterPath);
                // Only files directly inside characters are deleted. Subfolders stay.
                File.Delete(fiCharacter.FullName);
            }
        }
    }
}

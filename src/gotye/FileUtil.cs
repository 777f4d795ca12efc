/*
 * Reads a whole file into a new byte array sized to its length. Returns null when
 * StringUtil.isEmpty accepts the path or when the file does not exist.
 */
using System;
using System.IO;

namespace gotye
{
	public class FileUtil
	{
        public FileUtil() { }

        public static byte[] getBytes(string path)
        {
            if (StringUtil.isEmpty(path))
                return null;
            if (!File.Exists(path))
                return null;
            FileStream fs = new FileInfo(path).OpenRead();
            byte[] buffur = new byte[fs.Length];
            fs.Read(buffur, 0, Convert.ToInt32(fs.Length));
            fs.Close();
            return buffur;
        }
    }
}

/*
 * Two-way sync of local worlds (folders, stored remotely as zips) and characters (.chr files) with
 * remote storage through BoxitClient, followed by zip helpers. LinkSuccess starts UpdateAndSync,
 * which pages through the remote delta, applies deletions and folder creations at once and queues
 * changed files. A pool of `concurrency` coroutines drains that shared queue, choosing upload or
 * download by comparing timestamps. Worlds and characters that never appeared in the delta are
 * then uploaded by further pools. Coroutines share the queues, name sets and `count` safely
 * because Unity runs them all on the main thread. The progress bar steps through 0.10, 0.50 and
 * 1.00.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Boxit;

public class SynchronizeZip : MonoBehaviour
{
    /// <summary>
    /// Supplies the delta listing, downloads and uploads used throughout a sync pass.
    /// </summary>
    public BoxitClient client;

    /// <summary>
    /// Progress bar, filled from 0 to 1 across the three sync phases.
    /// </summary>
    public UIFilledSprite fillLevel;

    /// <summary>
    /// Hidden when a pass finishes or the link fails.
    /// </summary>
    public GameObject indicator;

    void Start ()
    {
        fillLevel.fillAmount = 0;
    }

    void Sync()
    {
        // Only shows a message with an empty callback; no sync starts from here.
        actions.Confirm(T.UI("If you purchase the full version you will be able to save your worlds and profiles in the cloud and synchronize with other devices"),delegate {});
    }

    void LinkSuccess(oAuthToken token)
    {
        // The token is not used; it just starts a full pass.
        StartCoroutine(UpdateAndSync());
    }

    void LinkFailure(string error)
    {
        actions.Confirm(error, delegate { });
        // Stops every coroutine on this component, including UpdateAndSync and all workers, so a
        // failed listing ends the whole pass.
        StopAllCoroutines();
        fillLevel.fillAmount = 0; 
        indicator.SetActiveRecursively(false);
        
    }
    IEnumerator UpdateAndSync()
    {
        Debug.Log("Starting to synchronize");
        // Starting from null makes the loop request at least one page.
        Delta delta = null;
        // Name sets and queues are cleared so state left from an earlier pass cannot hide items or
        // repeat work.
        synchedWorlds.Clear();
        synchedChars.Clear();
        deltaQ.Clear();
        // Replaced after each page with that page's Cursor, so the next request continues from
        // there while Has_More is true.
        string cursor = string.Empty;
        bool success;
        while (delta == null || delta.Has_More)
        {
            success = true;
            // The callbacks set `delta` and `success`; pumping `e` by hand and yielding its
            // Current lets its nested waits run inside this coroutine.
            IEnumerator e = client.GetDelta(cursor, d => { delta = d; success = true; }, error => { LinkFailure(error); success = false; });
            while (e.MoveNext())
                yield return e.Current;
            if (!success)
                break;
            // Deletions and directories are applied inside SuccessGetDelta; only file entries come
            // back to be queued.
            foreach(var md in SuccessGetDelta(delta))
                deltaQ.Enqueue(md);
            cursor = delta.Cursor;
        }
        fillLevel.fillAmount = 0.10f;
        // Snapshot of the queue size, used by SyncDeltas as the denominator for progress.
        count = deltaQ.Count;
        Coroutine[] corout = new Coroutine[concurrency];
        for (int i = 0; i < corout.Length; i++)
            corout[i] = StartCoroutine(SyncDeltas());

        // Yielding a Coroutine waits for it to finish, so every worker is done before the upload
        // phase starts.
        foreach (Coroutine c in corout)
            yield return c;

        fillLevel.fillAmount = 0.50f;

        var characters = CharPrefs.GetCharacters().ToList();
        dq.Clear();
        cq.Clear();
        // Any local world or character not touched by the delta is uploaded unconditionally; for
        // example a local world missing remotely is uploaded here.
        foreach (var worldName in GetWorldList())
            if (!synchedWorlds.Contains(worldName))
                dq.Enqueue(worldName);
        foreach (var charName in characters)
            if (!synchedChars.Contains(charName))
                cq.Enqueue(charName);
        // One total for both queues, so progress spans worlds and characters together.
        count = dq.Count + cq.Count;
        //Upload worlds
        for (int i = 0; i < corout.Length; i++)
            corout[i] = StartCoroutine(SyncWorld());

        foreach (Coroutine c in corout)
            yield return c;

        for (int i = 0; i < corout.Length; i++)
            corout[i] = StartCoroutine(SyncChar());

        foreach (Coroutine c in corout)
            yield return c;
        fillLevel.fillAmount = 1.00f;
        // Each target receives targetMethod by name via SendMessage once everything is done.
        if (target != null)
        {
            foreach (var t in target)
            {
                t.SendMessage(targetMethod);
            }
        }
        indicator.SetActiveRecursively(false);
    }

    /// <summary>
    /// Local world folder, e.g. "forest" → persistentDataPath/worlds/forest.
    /// </summary>
    string GetWorldPath(string worldName)
    {
        string worldDir = Path.Combine(Application.persistentDataPath, "worlds");
        return Path.Combine(worldDir, worldName);
    }

    /// <summary>
    /// Local character file, e.g. "hero" → persistentDataPath/characters/hero.chr.
    /// </summary>
    string GetCharPath(string worldName)
    {
        string charDir = Path.Combine(Application.persistentDataPath, "characters");
        return Path.Combine(charDir, worldName + ".chr");
    }

    /// <summary>
    /// Takes a world name, e.g. "forest" → "/worlds/forest.zip".
    /// </summary>
    string GetRemoteWorldPath(string worldPath)
    {
        return "/worlds/" + worldPath + ".zip";
    }

    string GetRemoteCharPath(string worldPath)
    {
        return "/characters/" + worldPath + ".chr";
    }

    /// <summary>
    /// The folder's own timestamp, which the download and upload paths set explicitly after each
    /// transfer so it matches the remote date.
    /// </summary>
    DateTime GetWorldModifiedDate(string worldName)
    {
        string worldPath = GetWorldPath(worldName);
        DirectoryInfo info = new DirectoryInfo(worldPath);
        return info.LastWriteTimeUtc;
    }

    DateTime GetCharModifiedDate(string worldName)
    {
        string charPath = GetCharPath(worldName);
        return File.GetLastWriteTimeUtc(charPath);
    }

    /// <summary>
    /// Downloads the remote zip into the tmp folder, unpacks it over the world folder, then stamps
    /// the folder with the remote date. The dummy folder is created and removed before
    /// SetLastWriteTime, so the final timestamp is the remote one.
    /// </summary>
    IEnumerator DownloadWorld(string worldName,DateTime modifiedTime)
    {
        Debug.Log("Downloading world "+worldName);
        string worldPath = GetWorldPath(worldName);
        string remoteWorldPath = GetRemoteWorldPath(worldName);
        string tmpPath = Path.Combine(Application.persistentDataPath, "tmp");
        Directory.CreateDirectory(tmpPath);
        string zipPath = Path.Combine(tmpPath, worldName + ".zip");
        bool failed = false;

        IEnumerator syncYield = client.DownloadFile(ROOT.auto, remoteWorldPath, zipPath,
            m => { },
            error => { Debug.Log(error); failed = true; },
            null, null,
            true);
        while (syncYield.MoveNext())
            yield return syncYield.Current;
        // On failure nothing is unpacked and the folder keeps its old timestamp.
        if (failed)
            yield break;

        Zipper.UnzipFolder(zipPath, worldPath);
        string dummyPath = GetWorldPath(worldName);
        dummyPath = Path.Combine(dummyPath, "dummy");
        Directory.CreateDirectory(dummyPath);
        Directory.Delete(dummyPath);
        Directory.SetLastWriteTime(worldPath, modifiedTime);
        File.Delete(zipPath);
    }

    IEnumerator DownloadChar(string charName, DateTime modifiedTime)
    {
        Debug.Log("Downloading char " + charName);
        string charPath = GetCharPath(charName);
        string remoteCharPath = GetRemoteCharPath(charName);
        // Creates the characters folder so the download can write straight to the final .chr path.
        string tmpPath = Path.Combine(Application.persistentDataPath, "characters");
        Directory.CreateDirectory(tmpPath);
        bool failed = false;

        IEnumerator syncYield = client.DownloadFile(ROOT.auto, remoteCharPath, charPath,
            m => { },
            error => { Debug.Log(error); failed = true; },
            null, null, true);
        while (syncYield.MoveNext())
            yield return syncYield.Current;
        if (failed)
            yield break;
        // Stamping the remote date makes the next comparison equal, so the file is not synced
        // again.
        File.SetLastWriteTime(charPath, modifiedTime);
    }

    /// <summary>
    /// Not an iterator: zipping runs as soon as this is called, not on first MoveNext. A
    /// NotSupportedException yields an empty enumerator so the caller's loop ends at once; other
    /// exceptions reach the caller.
    /// </summary>
    IEnumerator UploadWorld(string worldName)
    {
        Debug.Log("Uploading world "+worldName);
        string worldPath = GetWorldPath(worldName);
        string remoteWorldPath = GetRemoteWorldPath(worldName);

        string tmpPath = Path.Combine(Application.persistentDataPath, "tmp");
        Directory.CreateDirectory(tmpPath);
        string zipPath = Path.Combine(tmpPath, worldName + ".zip");
        //Zip world
        Debug.Log("Compressing directory " + zipPath, this);

        try
        {
            Zipper.ZipFolder(zipPath, worldPath);
        }
        catch (NotSupportedException e)
        {
            Debug.LogError(e, this);
            return new ArrayList().GetEnumerator();
        }

        // On success the folder takes the remote modified date, so later passes see equal times
        // and skip it; the temporary zip is deleted only then.
        return client.UploadFile(ROOT.auto, zipPath, remoteWorldPath,
            m =>
            {
                Directory.SetLastWriteTime(worldPath, m.ModifiedDate); 
                File.Delete(zipPath);
            },
            error => { Debug.Log(error); },
            null, true);
    }

    IEnumerator UploadChar(string charName)
    {
        Debug.Log("Uploading world " + charName);
        string charPath = GetCharPath(charName);
        string remoteCharPath = GetRemoteCharPath(charName);
        return client.UploadFile(ROOT.auto, charPath, remoteCharPath,
            m =>
            {
                // Matches the local time to the remote one so the next pass sees no change.
                File.SetLastWriteTime(charPath, m.ModifiedDate);
            },
            error => { Debug.Log(error); },
            null, true);
    }

    /// <summary>
    /// Not an iterator, so the name is marked synced at call time, even if the transfer later
    /// fails. Example: "/worlds/forest.zip" → "forest"; local 10:00 vs remote 09:00 uploads, local
    /// 09:00 vs remote 10:00 downloads, equal times do nothing.
    /// </summary>
    IEnumerator SyncWorld(MetaData metadata)
    {
        string worldName = Path.GetFileNameWithoutExtension(metadata.Path);
        string worldPath = GetWorldPath(worldName);
        synchedWorlds.Add(worldName);
        if (!Directory.Exists(worldPath))
            return DownloadWorld(worldName,metadata.ModifiedDate);
        else
        {
            DateTime currentDate = GetWorldModifiedDate(worldName);
            if (currentDate > metadata.UTCDateModified)
                return UploadWorld(worldName);
            if (currentDate < metadata.UTCDateModified)
                return DownloadWorld(worldName,metadata.ModifiedDate);
        }
        return new ArrayList().GetEnumerator();
    }
    /// <summary>
    /// Same decision as for worlds, keyed on the .chr file's own write time.
    /// </summary>
    IEnumerator SyncChar(MetaData metadata)
    {
        string charName = Path.GetFileNameWithoutExtension(metadata.Path);
        string charPath = GetCharPath(charName);
        synchedChars.Add(charName);
        if (!File.Exists(charPath))
            return DownloadChar(charName, metadata.ModifiedDate);
        else
        {
            DateTime currentDate = GetCharModifiedDate(charName);
            if (currentDate > metadata.UTCDateModified)
                return UploadChar(charName);
            if (currentDate < metadata.UTCDateModified)
                return DownloadChar(charName, metadata.ModifiedDate);
        }
        return new ArrayList().GetEnumerator();
    }

    /// <summary>
    /// Names seen in the delta, excluded from the later upload-only phase.
    /// </summary>
    HashSet<string> synchedWorlds = new HashSet<string>();
    HashSet<string> synchedChars = new HashSet<string>();
    /// <summary>
    /// Shared by all SyncDeltas workers, which dequeue from it in turn.
    /// </summary>
    Queue<MetaData> deltaQ = new Queue<MetaData>();
    int count = 0;
    /// <summary>
    /// Number of worker coroutines started in each phase.
    /// </summary>
    public int concurrency = 10;
    /// <summary>
    /// Worker that pulls entries until the shared queue is empty. Entries that are neither .zip nor
    /// .chr are skipped but still advance progress, e.g. count 20 with 5 left gives 15×0.4/20+0.1 =
    /// 0.40. With count 0 the loop never runs, so there is no division by zero.
    /// </summary>
    IEnumerator SyncDeltas()
    {
        while (deltaQ.Count > 0)
        {
            MetaData metadata = deltaQ.Dequeue();
            IEnumerator syncYield = null;
            if (Path.GetExtension(metadata.Path) == ".zip")
            {
                syncYield = SyncWorld(metadata);
            }
            else if (Path.GetExtension(metadata.Path) == ".chr")
            {
                syncYield = SyncChar(metadata);
            }
            if (syncYield != null)
                while (syncYield.MoveNext())
                    yield return syncYield.Current;
            fillLevel.fillAmount = (((count - deltaQ.Count) * 0.40f) / count) + 0.10f;
        }
    }

    /// <summary>
    /// Maps each remote path onto local storage: "/worlds/forest.zip" drops its leading separator
    /// (otherwise Path.Combine would treat it as rooted), becoming
    /// persistentDataPath/worlds/forest.zip and then .../worlds/forest. Deleted or metadata-less
    /// entries remove the local folder or file; directories are created; the rest are returned.
    /// </summary>
    List<MetaData> SuccessGetDelta(Delta delta)
    {
        List<MetaData> deltas = new List<MetaData>();
        foreach (var de in delta.Entries)
        {
            string entryPath = Path.Combine(Application.persistentDataPath, de.Path.Remove(0, 1));
            if (Path.GetExtension(entryPath) == ".zip")
                entryPath = Path.ChangeExtension(entryPath, null); // a world is kept zipped remotely, as a folder here
            if (de.MetaData == null || de.MetaData.Is_Deleted)
            {
                if (Directory.Exists(entryPath))
                    Directory.Delete(entryPath, true);
                if (File.Exists(entryPath))
                    File.Delete(entryPath);
                continue;
            }
            if (de.MetaData.Is_Dir)
            {
                Directory.CreateDirectory(entryPath);
                continue;
            }
            deltas.Add(de.MetaData);
        }
        return deltas;
    }

    /// <summary>
    /// Folder names under worlds; empty when that folder doesn't exist.
    /// </summary>
    IEnumerable<string> GetWorldList()
    {
        string worldDir = Path.Combine(Application.persistentDataPath, "worlds");
        if (!Directory.Exists(worldDir))
            return new string[0];
        string[] dirs = Directory.GetDirectories(worldDir);
        return dirs.Select(d => Path.GetFileName(d) );
    }

    /// <summary>
    /// Names of worlds and characters still to upload, shared by the SyncWorld and SyncChar
    /// workers.
    /// </summary>
    Queue<string> dq = new Queue<string>();
    Queue<string> cq = new Queue<string>();
    /// <summary>
    /// Upload worker for worlds. Progress moves only while an upload yields, e.g. count 8 (3
    /// worlds, 5 characters) with one world dequeued gives (8−2−5)×0.5/8+0.5 ≈ 0.56.
    /// </summary>
    IEnumerator SyncWorld()
    {
        while (dq.Count > 0)
        {
            string worldName = dq.Dequeue();
            IEnumerator yieldUpload = UploadWorld(worldName);
            while (yieldUpload.MoveNext())
            {
                fillLevel.fillAmount = (((count - dq.Count - cq.Count) * 0.5f) / count) + 0.5f;
                yield return yieldUpload.Current;
            }
        }
    }

    /// <summary>
    /// Same as the world worker; dq is already empty, so only cq drives progress.
    /// </summary>
    IEnumerator SyncChar()
    {
        while (cq.Count > 0)
        {
            string charName = cq.Dequeue();
            IEnumerator yieldUpload = UploadChar(charName);
            while (yieldUpload.MoveNext())
            {
                fillLevel.fillAmount = (((count - dq.Count - cq.Count) * 0.5f) / count) + 0.5f;
                yield return yieldUpload.Current;
            }
        }
    }

    /// <summary>
    /// Shows confirmation dialogs for messages and errors.
    /// </summary>
    public MenuActions actions;
    public string targetMethod;

    public GameObject[] target;
}
public class Zipper
{
    /// <summary>
    /// Writes every file under folderName into one zip, with entry names relative to it; empty
    /// folders add no entries. Example: "C:\w\forest" gives offset 12, so "C:\w\forest\a.dat"
    /// becomes "a.dat".
    /// </summary>
    public static void ZipFolder(string outPathname, string folderName)
    {

        FileStream fsOut = File.Create(outPathname);
        ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(fsOut);

        zipStream.SetLevel(9); // 0-9, 9 being the highest level of compression

        int folderOffset = folderName.Length + (folderName.EndsWith("\\") ? 0 : 1);

         CompressFolder(folderName, zipStream, folderOffset);

        // Set just before Close so closing the zip also closes the file stream.
        zipStream.IsStreamOwner = true;
        // Makes the Close also Close the underlying stream
        zipStream.Close();
    }

    /// <summary>
    /// Depth-first: the folder's own files first, then each subfolder with the same offset, so
    /// names keep their relative paths.
    /// </summary>
    private static void CompressFolder(string path, ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipStream, int folderOffset)
    {

        string[] files = Directory.GetFiles(path);

        foreach (string filename in files)
        {
            FileInfo fi = new FileInfo(filename);

            string entryName = filename.Substring(folderOffset); // Makes the name in zip based on the folder
            entryName = ICSharpCode.SharpZipLib.Zip.ZipEntry.CleanName(entryName); // Removes drive from name and fixes slash direction

            Debug.Log("Compressing entry " + entryName);

            ICSharpCode.SharpZipLib.Zip.ZipEntry newEntry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(entryName);
            newEntry.DateTime = fi.LastWriteTime; // Note the zip format stores 2 second granularity

            // To permit the zip to be unpacked by built-in extractor in WinXP and Server2003, WinZip 8, Java, and other older code,
            // you need to do one of the following: Specify UseZip64.Off, or set the Size.
            // If the file may be bigger than 4GB, or you do not need WinXP built-in compatibility, you do not need either,
            // but the zip will be in Zip64 format which not all utilities can understand.
            newEntry.Size = fi.Length;

            zipStream.PutNextEntry(newEntry);

            // Zip the file in buffered chunks
            // the "using" will close the stream even if an exception occurs
            byte[] buffer = new byte[4096];
            using (FileStream streamReader = File.OpenRead(filename))
            {
                ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(streamReader, zipStream, buffer);
            }
            zipStream.CloseEntry();
        }

        string[] folders = Directory.GetDirectories(path);
        foreach (string folder in folders)
        {
            CompressFolder(folder, zipStream, folderOffset);
        }
    }

    /// <summary>
    /// The separator is appended so a sibling like ".../forest2" is not counted as inside
    /// ".../forest".
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
        string root = Path.GetFullPath(folder);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            root += Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// Extracts file entries only, creating parent folders and overwriting existing files. Entries
    /// that resolve outside outFolder (e.g. names with "..") are skipped. Files already in
    /// outFolder but absent from the archive are left in place.
    /// </summary>
    public static void UnzipFolder(String archiveFilenameIn, String outFolder)
    {

        ICSharpCode.SharpZipLib.Zip.ZipFile zf = null;
        try
        {
            FileStream fs = File.OpenRead(archiveFilenameIn);
            zf = new ICSharpCode.SharpZipLib.Zip.ZipFile(fs);
            foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry zipEntry in zf)
            {
                if (!zipEntry.IsFile)
                {
                    continue;           // Ignore directories
                }
                String entryFileName = zipEntry.Name;

                String fullZipToPath = Path.Combine(outFolder, entryFileName);
                if (!IsInsideFolder(fullZipToPath, outFolder))
                {
                    continue;           // Ignore entries outside the output folder
                }

                byte[] buffer = new byte[4096];     // 4K is optimum
                Stream zipStream = zf.GetInputStream(zipEntry);

                string directoryName = Path.GetDirectoryName(fullZipToPath);
                if (directoryName.Length > 0)
                {
                    Directory.CreateDirectory(directoryName);
                }

                // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                // of the file, but does not waste memory.
                // The "using" will close the stream even if an exception occurs.
                using (FileStream streamWriter = File.Create(fullZipToPath))
                {
                    ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
                }
            }
        }
        finally
        {
            // Runs even when extraction throws, closing the archive and its file stream.
            if (zf != null)
            {
                zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                zf.Close(); // Ensure we release resources
            }
        }
    }
}

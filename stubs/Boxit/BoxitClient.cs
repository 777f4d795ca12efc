// Replacement for the Boxit cloud-storage client: the remote files live in a local folder
// (env var BOXIT_ROOT, default <persistentDataPath>/boxit-remote); paths are "/dir/file".
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Boxit
{
	public class BoxitClient : MonoBehaviour
	{
		const int PageSize = 25;

		static string RemoteFolder
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("BOXIT_ROOT");
				if (string.IsNullOrEmpty(root))
					root = Path.Combine(Application.persistentDataPath, "boxit-remote");
				Directory.CreateDirectory(root);
				return root;
			}
		}

		static string Local(string remotePath)
		{
			return Path.Combine(RemoteFolder, remotePath.TrimStart('/'));
		}

		static MetaData Meta(string remotePath)
		{
			string file = Local(remotePath);
			return new MetaData { Path = remotePath, Is_Dir = Directory.Exists(file), UTCDateModified = File.GetLastWriteTimeUtc(file) };
		}

		static string Key(MetaData m)
		{
			return m.UTCDateModified.Ticks.ToString("D20") + "|" + m.Path;
		}

		// The paths the remote held at the last delta or upload since (a file beside the remote folder);
		// one of them gone now was deleted remotely, and is listed once.
		static string IndexFile
		{
			get { return RemoteFolder.TrimEnd('/', '\\') + ".index"; }
		}

		/// Every file and folder changed after the cursor, oldest first, PageSize a page;
		/// the cursor is the last entry's time and path (empty means from the start, which
		/// also lists the remotely deleted paths, without metadata).
		public IEnumerator GetDelta(string cursor, Action<Delta> onSuccess, Action<string> onError)
		{
			yield return null;
			string root = RemoteFolder;
			var present = Directory.GetFileSystemEntries(root, "*", SearchOption.AllDirectories)
				.Select(p => "/" + Path.GetRelativePath(root, p).Replace('\\', '/')).ToArray();
			var all = present.Select(Meta)
				.Where(m => string.CompareOrdinal(Key(m), cursor ?? string.Empty) > 0)
				.OrderBy(m => Key(m), StringComparer.Ordinal).ToList();
			var delta = new Delta { Cursor = cursor, Has_More = all.Count > PageSize };
			if (string.IsNullOrEmpty(cursor) && File.Exists(IndexFile))
				foreach (string gone in File.ReadAllLines(IndexFile).Except(present))
					delta.Entries.Add(new DeltaEntry { Path = gone });
			File.WriteAllLines(IndexFile, present);
			foreach (var m in all.Take(PageSize))
			{
				delta.Entries.Add(new DeltaEntry { Path = m.Path, MetaData = m });
				delta.Cursor = Key(m);
			}
			onSuccess(delta);
		}

		/// Copies the remote file to localPath and gives it the remote modified date.
		public IEnumerator DownloadFile(ROOT root, string remotePath, string localPath, Action<MetaData> onSuccess, Action<string> onError, Action<float> onProgress, string rev, bool overwrite)
		{
			yield return null;
			if (!File.Exists(Local(remotePath)))
			{
				onError("Not found: " + remotePath);
				yield break;
			}
			if (File.Exists(localPath) && !overwrite)
			{
				onError("Already exists: " + localPath);
				yield break;
			}
			MetaData meta = Meta(remotePath);
			File.Copy(Local(remotePath), localPath, true);
			File.SetLastWriteTimeUtc(localPath, meta.UTCDateModified);
			if (onProgress != null)
				onProgress(1f);
			onSuccess(meta);
		}

		/// Copies localPath to the remote path; the remote modified date is the upload time (whole seconds).
		public IEnumerator UploadFile(ROOT root, string localPath, string remotePath, Action<MetaData> onSuccess, Action<string> onError, Action<float> onProgress, bool overwrite)
		{
			yield return null;
			if (!File.Exists(localPath))
			{
				onError("Not found: " + localPath);
				yield break;
			}
			string target = Local(remotePath);
			if (File.Exists(target) && !overwrite)
			{
				onError("Already exists: " + remotePath);
				yield break;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(localPath, target, true);
			DateTime now = DateTime.UtcNow;
			File.SetLastWriteTimeUtc(target, new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc));
			File.AppendAllLines(IndexFile, new[] { remotePath });
			if (onProgress != null)
				onProgress(1f);
			onSuccess(Meta(remotePath));
		}
	}
}

// Replacement for the Boxit cloud-storage SDK's data types: the root, the token, a delta page and a file's metadata.
using System;
using System.Collections.Generic;

namespace Boxit
{
	public enum ROOT
	{
		auto
	}

	public class oAuthToken
	{
	}

	public class MetaData
	{
		public string Path;
		public bool Is_Dir;
		public bool Is_Deleted;
		public DateTime UTCDateModified;

		public DateTime ModifiedDate
		{
			get { return UTCDateModified.ToLocalTime(); }
		}
	}

	public class DeltaEntry
	{
		public string Path;
		public MetaData MetaData;
	}

	public class Delta
	{
		public List<DeltaEntry> Entries = new List<DeltaEntry>();
		public string Cursor;
		public bool Has_More;
	}
}

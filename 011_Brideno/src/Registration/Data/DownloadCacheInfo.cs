/*
 * Serializable data holder for one cached download entry: a numeric name, a size, a core-update
 * flag, a file name, a hash and a description. Each property reads and writes its field directly,
 * with no checks.
 */
using System;

namespace Brideno.Registration.Data
{
	[Serializable()]
	public class DownloadCacheInfo
	{
		/// <summary>
		/// Name is an int, not text; when never set it stays 0, as Size does.
		/// </summary>
		private int name;

		private int size;

		private bool isCoreUpdate;

		private string fileName;

		private string hash;

		private string description;

		public int Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
			}
		}

		public bool IsCoreUpdate
		{
			get
			{
				return this.isCoreUpdate;
			}
			set
			{
				this.isCoreUpdate = value;
			}
		}

		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				this.fileName = value;
			}
		}

		public string Hash
		{
			get
			{
				return this.hash;
			}
			set
			{
				this.hash = value;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}
	}
}

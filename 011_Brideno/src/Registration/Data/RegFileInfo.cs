/*
 * Serializable record of one file's name, modification time and size (as a long); each property
 * passes its value straight to its field without validation.
 */
using System;

namespace Brideno.Registration.Data
{
	[Serializable()]
	public class RegFileInfo
	{
		private string fileName;

		private DateTime modTime;

		private long size;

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

		public DateTime ModTime
		{
			get
			{
				return this.modTime;
			}
			set
			{
				this.modTime = value;
			}
		}

		public long Size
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
	}
}

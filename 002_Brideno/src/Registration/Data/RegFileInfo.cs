/*
 * Serializable record of a file's name, modification time and size.
 */
using System;

namespace Brideno.Registration.Data
{
	[Serializable]
	public class RegFileInfo
	{
		public string FileName { get; set; }

		public DateTime ModTime { get; set; }

		public long Size { get; set; }

	}
}

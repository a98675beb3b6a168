/*
 * Serializable record of a cached download: integer name and size, a core-update flag, file name,
 * hash and description.
 */
using System;

namespace Brideno.Registration.Data
{
	[Serializable]
	public class DownloadCacheInfo
	{
		public int Name { get; set; }
		public int Size { get; set; }

		public bool IsCoreUpdate {get; set;}
		public string FileName {get; set;}
		public string Hash {get; set;}
		
		public string Description {get; set;}

	}
}

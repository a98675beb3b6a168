/*
 * A named list of INI records that writes itself as a bracketed header line followed by one line
 * per record.
 */
using System.Collections.Generic;
using System.IO;

namespace Brideno
{
	public class INIGroup
	{
		private string name;
		private List<INIRecord> records;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public List<INIRecord> Records
		{
			get { return records; }
			set { records = value; }
		}

		public INIGroup(string name)
		{
			this.name = name;
			this.records = new List<INIRecord>();
		}

		public override string ToString()
		{
			return name;
		}

	
		/// <summary>
		/// Counts key records only and skips comment records.
		/// </summary>
		public int NotRemRecsCount
		{
			get
			{
				int count = 0;
				foreach (INIRecord record in records)
				{
					if (!record.Remark)
						count++;
				}
				return count;
			}
		}

		public void Write(StreamWriter sw)
		{
			sw.WriteLine("[" + name + "]");

			// Comments are written as their raw text, and key records as name=value through
			// INIRecord.ToString.
			foreach (INIRecord record in records)
			{
				if (record.Remark)
					sw.WriteLine( record.Value );
				else
					sw.WriteLine( record );
			}
		}
	}
}

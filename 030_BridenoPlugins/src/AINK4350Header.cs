/*
 * Holds the header settings for an AINK4350 device as a PluginConfig: integer numbers for the
 * device, pipe block and power block, text fields for well, row, block, region, deposit and
 * operator, and a starting time interval index. Each property passes straight through to its
 * backing field, with no checks, and carries a Russian display label.
 */
using Brideno;

namespace Brideno.Plugins
{
	public class AINK4350Header : PluginConfig
	{
		private int number;

		private int pipeNumber;

		private int powerBlockNumber;

		private string wellNumber;

		private string rowNumber;

		private string blockNumber;

		private string regionNumber;

		private string zalNumber;

		private string operName;

		/// <summary>
		/// Index of the first time interval. Like the other int fields, it stays 0 until it is set.
		/// </summary>
		private int startTime;

		[GDisplayName("Номер прибора")]
		public int Number
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}

		[GDisplayName("Номер блока трубки")]
		public int PipeNumber
		{
			get
			{
				return pipeNumber;
			}
			set
			{
				pipeNumber = value;
			}
		}

		[GDisplayName("Номер блока питания и управления")]
		public int PowerBlockNumber
		{
			get
			{
				return powerBlockNumber;
			}
			set
			{
				powerBlockNumber = value;
			}
		}

		[GDisplayName("Имя скважины ")]
		public string WellNumber
		{
			get
			{
				return wellNumber;
			}
			set
			{
				wellNumber = value;
			}
		}

		[GDisplayName("Номер ряда ")]
		public string RowNumber
		{
			get
			{
				return rowNumber;
			}
			set
			{
				rowNumber = value;
			}
		}

		[GDisplayName("Номер блока ")]
		public string BlockNumber
		{
			get
			{
				return blockNumber;
			}
			set
			{
				blockNumber = value;
			}
		}

		[GDisplayName("Номер участка ")]
		public string RegionNumber
		{
			get
			{
				return regionNumber;
			}
			set
			{
				regionNumber = value;
			}
		}

		[GDisplayName("Номер залежи ")]
		public string ZalNumber
		{
			get
			{
				return zalNumber;
			}
			set
			{
				zalNumber = value;
			}
		}

		[GDisplayName("Фамилия оператора ")]
		public string OperName
		{
			get
			{
				return operName;
			}
			set
			{
				operName = value;
			}
		}

		/// <summary>
		/// The 0..60 range appears only in this label; the setter stores any int as given.
		/// </summary>
		[GDisplayName("Номер начального временного интервала (0..60)")]
		public int StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				startTime = value;
			}
		}

		/// <summary>
		/// Sets all six string fields to empty, so their properties return "" rather than null
		/// until assigned.
		/// </summary>
		public AINK4350Header()
		{
			wellNumber = "";
			rowNumber = "";
			blockNumber = "";
			regionNumber = "";
			zalNumber = "";
			operName = "";
		}
	}
}

/*
 * Holds one drilling record: depth, drill size, start and end time; ToString tab-joins size and
 * times, leaving out depth.
 */
using System;

namespace Brideno.Plugins
{
	public class DrilResult
	{
		public decimal Depth { get; set; }

		public decimal DrilSize { get; set; }

		public DateTime StartTime { get; set; }

		public DateTime EndTime { get; set; }

		public override string ToString()
		{
			return this.DrilSize + "\t" + this.StartTime + "\t" + this.EndTime;
		}
	}
}

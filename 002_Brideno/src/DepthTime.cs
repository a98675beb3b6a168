/*
 * Holds a depth and the time it was recorded for one file position.
 */
using System;

namespace Brideno
{
	public class DepthTime
	{
		public DateTime Time { get; set; }

		public int Depth { get; set; }
	}
}

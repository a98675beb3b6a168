/*
 * Holds one log interval as a start and end time plus the depths looked up for those times, with
 * read-only views for display. The constructor fills all four values from a time-to-depth
 * dictionary. The date properties reinterpret the stored times, and the text properties build
 * strings from the depths using constant format and label strings.
 */
using uWyskQaT3MIGRL5jSNO;

namespace Brideno
{
    public class LasDepthTimeInterval
    {
        private double beginDepth;
        private double endDepth;
        private double beginTime;
        private double endTime;

        /// <summary>
        /// Both times must be exact keys in times, since double keys match only on equal values; a
        /// missing key makes the indexer throw KeyNotFoundException and no instance is produced.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LasDepthTimeInterval(double startTime, double endTime, System.Collections.Generic.Dictionary<double, double> times)
		{
			BeginTime = startTime;
			EndTime = endTime;
			BeginDepth = times[startTime];
			EndDepth = times[endTime];
		}

		public double BeginDepth
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return beginDepth;
			}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				beginDepth = value;
			}
        }

		public double EndDepth
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return endDepth;
			}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				endDepth = value;
			}
        }

		public double BeginTime
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return beginTime;
			}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				beginTime = value;
			}
        }

		public double EndTime
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return endTime;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				endTime = value;
			}
        }

		public System.DateTime Begin_Time
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// FromOADate reads the double as days from the OLE Automation base date, so 1.5
				// becomes 31 December 1899 12:00; values outside its range throw
				// ArgumentException.
				return System.DateTime.FromOADate(BeginTime);
			}
        }

		public System.DateTime End_Time
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return System.DateTime.FromOADate(EndTime);
			}
        }

		public string DepthDiap
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				double depth = BeginDepth;
				// The same format string is used for both depths so that the two ends of the range
				// look alike.
				string beginText = depth.ToString(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(1624));
				string text2 = M5aHxJa7DbvSMdG9heo.dNlAltMPGF(13296);
				depth = EndDepth;
				return beginText + text2 + depth.ToString(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(1624)) + M5aHxJa7DbvSMdG9heo.dNlAltMPGF(7238);
			}
        }

		public string Direction
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Equal depths take the second branch together with decreasing ones, so begin 1200
				// and end 1200 give the same result as begin 1200 and end 1150.
				if (BeginDepth < EndDepth)
				{
					return M5aHxJa7DbvSMdG9heo.dNlAltMPGF(13326);
				}
				return M5aHxJa7DbvSMdG9heo.dNlAltMPGF(13310);
			}
		}
	}
}

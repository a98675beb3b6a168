/*
 * Holds one depth reading with its recording zone and time, and renders it as a depth element
 * whose text is the depth value.
 */
using System;
using System.Runtime.CompilerServices;

namespace Brideno
{
    public struct DepthMT
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DepthMT(int recZone, int depth, DateTime dt)
        {
            this.RecZone = recZone;
            this.Depth = depth;
            this.Time = dt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // A RecZone of -1 leaves out the recZone attribute. For example, RecZone 3 and Depth
            // 40 give <depth recZone="3" time="...">40</depth>, with the time in current-culture
            // format.
            string result = "<depth" + ((this.RecZone == -1) ? "" : (" recZone=\"" + this.RecZone.ToString() + "\"")) + " time=\"" + this.Time.ToString() + "\">" + this.Depth.ToString() + "</depth>";
            return result;
        }

        public int RecZone;

        public int Depth;

        public DateTime Time;
    }
}

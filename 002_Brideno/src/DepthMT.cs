/*
 * Holds one zone record: zone number, depth and time. ToString shows only the depth, for example
 * "[120 см]".
 */
namespace Brideno
{
    using System;

    public struct DepthMT
    {
        public int RecZone;
        public int Depth;
        public DateTime Time;

        public DepthMT(int recZone, int depth, DateTime dt)
        {
            RecZone = recZone;
            Depth = depth;
            Time = dt;
        }

        public override string ToString()
        {
            return "[" + Depth + " см]";
        }
    }
}

/*
 * Holds one sample of named curve values with its depth and time for exchange over TCP, and
 * declares conversion to and from OneStepRecord plus stream serialization. The list of curve names
 * is static, so every instance sees the same list. As written, Deserrialize and GetRecord return
 * null.
 */
namespace Brideno.TCPExchange
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class TCPCurvesData
    {
        private long depth;
        private DateTime time;
        private Dictionary<string, double> curvesData;
        /// <summary>
        /// The static constructor starts this as an empty list, but the _CurveNames setter can
        /// replace it with any value, null included, for all instances at once.
        /// </summary>
        private static List<string> curveNames;

        static TCPCurvesData()
        {
            curveNames = new List<string>();
        }

        public TCPCurvesData()
        {
        }

        public TCPCurvesData(OneStepRecord r)
        {
        }

        public static List<string> _CurveNames
        {
            get
            {
                return curveNames;
            }
            set
            {
                curveNames = value;
            }
        }

        public long Depth
        {
            get
            {
                return this.depth;
            }
            set
            {
                this.depth = value;
            }
        }

        /// <summary>
        /// Neither constructor assigns this field, so it stays null until a caller sets it.
        /// </summary>
        public Dictionary<string, double> CurvesData
        {
            get
            {
                return this.curvesData;
            }
            set
            {
                this.curvesData = value;
            }
        }

        public DateTime Time
        {
            get
            {
                return this.time;
            }
            set
            {
                this.time = value;
            }
        }

        /// <summary>
        /// Returns null for any stream, so callers must null-check the result.
        /// </summary>
        public static TCPCurvesData Deserrialize(Stream s)
        {
            return null;
        }

        public OneStepRecord GetRecord()
        {
            return null;
        }

        public void Serrialize(Stream s)
        {
        }
    }
}

/*
 * Holds a frame's timestamp, a 32-bit counter and a validity flag as plain settable properties.
 */
using System;

namespace Brideno
{
    public class HrzFrameTime
    {
        /// <summary>
        /// Defaults to false, so a frame reads as not valid until Valid is set.
        /// </summary>
        private bool _valid;
        private DateTime dtTime;
        private uint iCounter;

        public HrzFrameTime(byte[] frame)
        {
        }

        public bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        public DateTime Time
        {
            get { return dtTime; }
            set { dtTime = value; }
        }

        public uint Counter
        {
            get { return iCounter; }
            set { iCounter = value; }
        }
    }
}

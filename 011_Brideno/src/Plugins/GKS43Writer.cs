/*
 * Declares frame and header makers returning byte arrays for registration data and well info, plus
 * public start, depth range, step and speed fields.
 */
using System;
using System.Text;
using Brideno.Models;

namespace Brideno.Plugins
{
    public class GKS43Writer
    {
        public Int32 SpecStart;
        public Int32 StartDepth;
        public Int32 EndDepth;
        public Int32 Step;
        public Int32 Speed;

        /// <summary>
        /// Code page 1200 is UTF-16 little-endian, two bytes per basic character.
        /// </summary>
        Encoding encAnsi = Encoding.GetEncoding(1200);

        public byte[] MakeFrame(RegData rd)
        {
            return null;
        }
        

        public byte[] MakeHeader(WellInfo w)
        {
            return null;
        }

        private byte[] GetFixedByteString(string line, int length)
        {
            return null;
        }
    }
}

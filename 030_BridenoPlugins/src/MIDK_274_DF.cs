/*
 * Turns one RegData record into a byte frame. The depth comes first as a float, then elements 0 to
 * 2 of DataB as 16-bit words with the mark flag in bit 15 of the second word, then elements 3
 * through 273.
 */
using System.IO;

namespace Brideno.Plugins
{
    public class MIDK_274_DF : MIDK_Base
    {
        /// <summary>
        /// Five channels of 54 values, 270 in all, beginning at index 3.
        /// </summary>
        public override int ChannelSize
        {
            get { return 54; }
        }

        public override int ChannelCount
        {
            get { return 5; }
        }

        public override int ChannelsStart
        {
            get { return 3; }
        }

        protected override bool Limit16BitNegative
        {
            get { return true; }
        }

        public override byte[] GetFrame(RegData rd)
        {
            var buffer = new MemoryStream();
            var writer = new BinaryWriter(buffer);
            var data = rd.DataB;

            writer.Write((float)rd.Depth_M);
            writer.Write((ushort)data[0]);

            ushort mark = data[1];
            if(rd.Mark.MMPresent)
            {
                mark |= 0x8000;
            }
            writer.Write(mark);
            writer.Write((ushort)data[2]);

            // Writes 271 words, indices 3 to 273.
            for(int i = 3; i < 274; i++)
            {
                writer.Write((ushort)data[i]);
            }
            return buffer.ToArray();
        }
    }
}

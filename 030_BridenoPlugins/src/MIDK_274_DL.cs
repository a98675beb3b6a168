/*
 * Turns one RegData record into a byte frame with the depth written last as a float. Element 0
 * comes first, then the marker word, element 2, and elements 3 through 273.
 */
using System.IO;

namespace Brideno.Plugins
{
    public class MIDK_274_DL : MIDK_Base
    {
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

            // Element 0 and the loop values are written without a cast, so their encoding follows
            // the element type of DataB. The marker and element 2 are always written as 16-bit
            // words.
            writer.Write(rd.DataB[0]);
            ushort mark = rd.DataB[1];
            if(rd.Mark.MMPresent)
            {
                mark |= 0x8000;
            }
            writer.Write(mark);
            writer.Write((ushort)rd.DataB[2]);
            for(int i = 3; i < 274; i++)
            {
                writer.Write(rd.DataB[i]);
            }
            writer.Write((float)rd.Depth_M);
            return buffer.ToArray();
        }
    }
}

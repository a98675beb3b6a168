/*
 * Turns one RegData record into a byte frame. The depth comes first as a float, then elements 0 to
 * 2 of DataB as 16-bit words with the mark flag in the second word, then elements 2 through 255.
 */
using System.IO;

namespace Brideno.Plugins
{
    public class MIDK_256 : MIDK_Base
    {
        public override int ChannelSize
        {
            get { return 42; }
        }

        public override int ChannelCount
        {
            get { return 6; }
        }

        public override int ChannelsStart
        {
            get { return 2; }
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

            ushort marker = data[1];

            // Bit 15 signals a present mark, so data[1] = 5 is written as 0x8005; without a mark
            // the word is written as it is.
            if(rd.Mark.MMPresent)
            {
                marker |= 0x8000;
            }

            writer.Write(marker);
            writer.Write((ushort)data[2]);

            for(int i = 2; i < 256; i++)
            {
                writer.Write((ushort)data[i]);
            }
            return buffer.ToArray();
        }
    }
}

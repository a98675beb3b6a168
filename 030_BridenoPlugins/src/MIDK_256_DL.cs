/*
 * Turns one RegData record into a byte frame with the depth written last as a float. The marker
 * word and element 2 come first, then 252 words from elements 3 to 254; values of 0x2000 or more
 * get their top four bits filled.
 */
using System.IO;

namespace Brideno.Plugins
{
    public class MIDK_256_DL : MIDK_Base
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

            ushort marker = data[1];
            if(rd.Mark.MMPresent)
            {
                marker |= 0x8000;
            }

            writer.Write(marker);
            writer.Write(data[2]);

            for(int i = 0; i < 252; i++)
            {
                ushort value = data[i + 3];
                // A shift that leaves anything means one of bits 13 to 15 is set, so the value is
                // 0x2000 or more. OR-ing 0xF000 then fills the top nibble, so 0x2001 becomes
                // 0xF001 while 0x1FFF passes through.
                if((value >> 13) > 0)
                {
                    value |= 0xF000;
                }
                writer.Write(value);
            }

            writer.Write((float)rd.Depth_M);
            return buffer.ToArray();
        }
    }
}

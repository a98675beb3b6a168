/*
 * Holds three values, DepthCM, Tense and Speed, and GetCmd packs them into a ten-byte frame: two
 * leading bytes, the four-byte depth, then Speed and Tense at two bytes each.
 */
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    public class IndicatorInerfaceState
    {
        private int depthCM;

        private short tense;

        private ushort speed;

        public int DepthCM
        {
            get
            {
                return depthCM;
            }
            set
            {
                depthCM = value;
            }
        }

        public short Tense
        {
            get
            {
                return tense;
            }
            set
            {
                tense = value;
            }
        }

        public ushort Speed
        {
            get
            {
                return speed;
            }
            set
            {
                speed = value;
            }
        }

        public byte[] GetCmd(BurPultConfig cfg)
        {
            // The clamp writes back through the property, so a Tense of -5 is sent as 0 and also
            // stays 0 on this object afterwards.
            if (Tense < 0)
            {
                Tense = 0;
            }
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            int depthCM = DepthCM;
            binaryWriter.Write((byte)8);
            binaryWriter.Write((byte)16);
            // BinaryWriter writes the int as four little-endian bytes.
            binaryWriter.Write(depthCM);
            // Speed and Tense go low byte first, the same order as the int; Speed 0x1234 gives
            // 0x34 then 0x12.
            binaryWriter.Write((byte)(Speed & 0xFF));
            binaryWriter.Write((byte)((Speed >> 8) & 0xFF));
            binaryWriter.Write((byte)(Tense & 0xFF));
            binaryWriter.Write((byte)((Tense >> 8) & 0xFF));
            // The ten bytes are handed to Brideno.CRC.Add_CRC8, whose result is returned.
            return Brideno.CRC.Add_CRC8(memoryStream.ToArray());
        }
    }
}

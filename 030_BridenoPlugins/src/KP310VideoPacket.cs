/*
 * Rebuilds a fixed-size packet from 32 raw bytes, read as 16 big-endian 16-bit words. The first
 * word becomes the header id and the other 15 become the payload. The packet type is decoded from
 * two bits of the id. For service packets, the payload's first word is then mapped to a service
 * subtype. Write emits only the 15 payload words, not the id.
 */
using System;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
    public class KP310VideoPacket
    {
        /// <summary>
        /// Header word; only bits 6–7 are read, by PkType.
        /// </summary>
        private UInt16 _id;
        /// <summary>
        /// Payload of exactly 15 words, filled by the constructor.
        /// </summary>
        private UInt16[] data;

        /// <summary>
        /// Rebuild from byte data
        /// </summary>
        /// <param name="buf"></param>
        public KP310VideoPacket(byte[] buf)
        {
            // Each word is built high byte first, e.g. bytes 0x12, 0x34 give 0x1234. A buffer
            // shorter than 32 bytes throws IndexOutOfRangeException; bytes past 32 are ignored.
            UInt16[] b = new UInt16[16];
            for (int i = 0; i < 16; i++)
            {
                b[i] = (UInt16)(((UInt16)buf[i * 2] << 8) | buf[i * 2 + 1]);
            }
            _id = b[0];
            data = new ushort[15];
            for (int i = 0; i < 15; i++)
            {
                this.data[i] = b[i + 1];
            }
        }

        /// <summary>
        /// Write packet to stream
        /// </summary>
        /// <param name="s"></param>
        public void Write(Stream s)
        {
            // BinaryWriter writes each UInt16 little-endian, so every word's bytes come out in
            // reverse order from how the constructor read them.
            BinaryWriter bw = new BinaryWriter(s);
            for (int i = 0; i < 15; i++)
            {
                bw.Write(data[i]);
            }
        }
        /// <summary>
        /// Packet types
        /// </summary>
        public enum PacketType
        {
            /// <summary>
            /// The four members line up with the values 0–3 of the two-bit field that PkType
            /// extracts.
            /// </summary>
            UNKNOWN_0,
            UNKNOWN_1,
            Service,
            Video
        }

        public enum ServicePacketType
        {
            VIDEO_EOF,
            VIDEO_EMPTY,
            VIDEO_BREAK,
            USER_DAT_PCK,
            UNKNOWN
        }

        public PacketType PkType
        {
            get
            {
                // Shifts bits 6–7 of the id down to the bottom. For example, id 0x0080 gives 2
                // (Service) and 0x00C0 gives 3 (Video).
                return (PacketType)((_id >> 6) & 0x0003);
            }
        }

        public ServicePacketType SrvPacketType
        {
            get
            {
                if (this.PkType == PacketType.Service)
                {
                    if (this.data.Length > 0)
                    {
                        UInt16 code = this.data[0];
                        // Splits the codes at 0x44: 85 and 119 lie above it, 51 and 68 at or
                        // below. Any other code falls through to UNKNOWN.
                        if (code > 0x44)
                        {
                            if (code == 85)
                                return ServicePacketType.VIDEO_BREAK;
                            if (code == 119)
                                return ServicePacketType.USER_DAT_PCK;
                        }
                        else
                        {
                            if (code == 51)
                                return ServicePacketType.VIDEO_EOF;
                            if (code == 68)
                                return ServicePacketType.VIDEO_EMPTY;
                        }
                    }
                }
                return ServicePacketType.UNKNOWN;
            }
        }
    }
}

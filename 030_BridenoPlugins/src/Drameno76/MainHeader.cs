/*
 * Parses a 20-byte header block from a stream into properties and checks it against the two-byte
 * CRC that follows. The outer reader advances 22 bytes, and CRC_OK records whether the checksum
 * matched.
 */
using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins.Drameno76
{
    public class MainHeader
    {

        /// <summary>
        /// Reads the header fields in the order declared, then its CRC16, which covers the 20
        /// bytes before it.
        /// </summary>
        public MainHeader(System.IO.BinaryReader reader)
        {
            // The reads below total exactly 20 bytes (2+1+1+1+1+4+1+1+2+2+1+1+1+1), so resizing a
            // field means changing this count. A short stream yields a smaller array, and the
            // inner reads then throw.
            byte[] bytes = reader.ReadBytes(20);
            var br = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes));
            Length = br.ReadUInt16();
            SegmentsNum = br.ReadByte();
            SegmentCurr = br.ReadByte();
            Counter = br.ReadByte();
            NumModules = br.ReadByte();
            SysTime = br.ReadUInt32();
            Report = br.ReadByte();
            TlmSpeed = br.ReadByte();
            CmdCrc = br.ReadUInt16();
            Reserved1 = br.ReadUInt16();
            nCmd = br.ReadByte();
            Reply = br.ReadByte();
            RsDeepness = br.ReadByte();
            Reserved2 = br.ReadByte();
            // This is read from the outer reader, not the copy, so it is taken after the checked
            // block.
            CRC16 = reader.ReadUInt16();
            CRC_OK = DramenoM76CRC.crc16(bytes, bytes.Length) == CRC16;
        }

        public ushort Length { get; set; }
        public byte SegmentsNum { get; set; }
        public byte SegmentCurr { get; set; }
        public byte Counter { get; set; }
        public byte NumModules { get; set; }
        public uint SysTime { get; set; }
        public byte Report { get; set; }
        public byte TlmSpeed { get; set; }
        public ushort CmdCrc { get; set; }
        public ushort Reserved1 { get; set; }
        public byte nCmd { get; set; }
        public byte Reply { get; set; }
        public byte RsDeepness { get; set; }
        public byte Reserved2 { get; set; }

        public ushort CRC16 { get; set; }
        /// <summary>
        /// Only the constructor sets this; later property changes do not recompute it.
        /// </summary>
        public bool CRC_OK { get; private set; }

    }
}

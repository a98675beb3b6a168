/*
 * Reads one 16-byte partition table entry, either from its own byte array or from a reader
 * positioned inside a larger record such as the MBR.
 */
using System.IO;

namespace Brideno.Registrators.Horiz
{
    public class _PARTITION_TABLE_ENTRY
    {
        public bool BootFlag;
        public byte StartHead;
        public ushort StartCylSect;
        public byte PartitionType;
        public byte EndHead;
        public ushort EndCylSect;
        public uint Partition_LBA_Begin;
        public uint PartitionSecCount;

        public _PARTITION_TABLE_ENTRY(byte[] buf)
        {
            this.ReadData(buf);
        }

        public _PARTITION_TABLE_ENTRY(BinaryReader br)
        {
            this.ReadData(br);
        }

        protected void ReadData(byte[] buf)
        {
            this.ReadData(new BinaryReader(new MemoryStream(buf)));
        }

        protected void ReadData(BinaryReader br)
        {
            // ReadBoolean maps any nonzero byte to true, so the raw flag value is not kept.
            this.BootFlag = br.ReadBoolean();
            this.StartHead = br.ReadByte();
            this.StartCylSect = br.ReadUInt16();
            this.PartitionType = br.ReadByte();
            this.EndHead = br.ReadByte();
            this.EndCylSect = br.ReadUInt16();
            // The start sector and sector count are read as little-endian 32-bit values.
            this.Partition_LBA_Begin = br.ReadUInt32();
            this.PartitionSecCount = br.ReadUInt32();
        }
    }
}

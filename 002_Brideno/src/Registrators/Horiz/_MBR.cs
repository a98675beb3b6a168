/*
 * Parses a 512-byte master boot record: 446 bytes of boot code, four 16-byte partition entries,
 * then a two-byte signature.
 */
using System.IO;

namespace Brideno.Registrators.Horiz
{
    public class _MBR
    {
        public byte[] BootCode;
        public _PARTITION_TABLE_ENTRY Partition1;
        public _PARTITION_TABLE_ENTRY Partition2;
        public _PARTITION_TABLE_ENTRY Partition3;
        public _PARTITION_TABLE_ENTRY Partition4;
        public ushort SIG55AA;

        public _MBR(byte[] buf)
        {
            this.ReadData(buf);
        }

        protected void ReadData(byte[] buf)
        {
            this.ReadData(new BinaryReader(new MemoryStream(buf)));
        }

        protected void ReadData(BinaryReader br)
        {
            // The four entries share this reader and must be built in this order, each taking the
            // next 16 bytes.
            this.BootCode = br.ReadBytes(446);
            this.Partition1 = new _PARTITION_TABLE_ENTRY(br);
            this.Partition2 = new _PARTITION_TABLE_ENTRY(br);
            this.Partition3 = new _PARTITION_TABLE_ENTRY(br);
            this.Partition4 = new _PARTITION_TABLE_ENTRY(br);
            this.SIG55AA = br.ReadUInt16();
        }
    }
}

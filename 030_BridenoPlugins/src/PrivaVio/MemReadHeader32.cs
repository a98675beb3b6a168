using System.IO;

namespace PrivaVio
{
    /// <summary>
    /// Header of a memory read: the 32-bit start address and the byte count; the answer carries the
    /// same header followed by the bytes read.
    /// </summary>
    public class MemReadHeader32
    {
        public MemReadHeader32(uint address, ushort size)
        {
            Address = address;
            Size = size;
            Data = new byte[0];
        }

        public MemReadHeader32(Stream s)
        {
            var r = new BinaryReader(s);
            Address = r.ReadUInt32();
            Size = r.ReadUInt16();
            Data = r.ReadBytes(Size);
        }

        public uint Address { get; }
        public ushort Size { get; }
        public byte[] Data { get; }

        public byte[] ToHeaderData()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Address);
            w.Write(Size);
            return ms.ToArray();
        }
    }
}

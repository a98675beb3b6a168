/*
 * Parses a 512-byte FAT32 boot sector from a byte array into public fields. The constructor reads
 * them in on-disk order with a little-endian BinaryReader. The OEM name and file-system type stay
 * as raw byte arrays. The two string properties decode them on demand through the shared
 * null-terminated-string helper, which the directory entry class also uses.
 */
using System.IO;
using System.Text;

namespace Brideno.Registrators.Horiz
{
    public class _BSFAT32
    {
        public byte[] BS_jmpBoot;
        public byte[] BS_OEMName;
        public ushort BPB_BytsPerSec;
        public byte BPB_SecPerClus;
        public ushort BPB_RsvdSecCnt;
        public byte BPB_NumFATs;
        public ushort BPB_RootEntCnt;
        public ushort BPB_TotSec16;
        public byte BPB_Media;
        public ushort BPB_FATSz16;
        public ushort BPB_SecPerTrk;
        public ushort BPB_NumHeads;
        public uint BPB_HiddSec;
        public uint BPB_TotSec32;
        public uint BPB_FATSz32;
        public ushort BPB_ExtFlags;
        public ushort BPB_FSVer;
        public uint BPB_RootClus;
        public ushort BPB_FSInfo;
        public ushort BPB_BkBootSec;
        public byte[] Reserved1;
        public byte BS_DrvNum32;
        public byte Reserved2;
        public byte BS_BootSig32;
        public uint BS_VolID32;
        public byte[] BS_VolLab32;
        public byte[] BS_FilSysType32;
        public byte[] BootCode;
        public ushort BS_55AA;

        /// <summary>
        /// Decodes the whole buffer with code page 1251, then copies characters up to the first
        /// '\0'. With no '\0' every character is kept, so an 8-byte field "FAT32   " comes back
        /// with its trailing spaces. An empty buffer gives an empty string.
        /// </summary>
        public static string ReadNullTermString(byte[] buf)
        {
            string str = "";
            string text = Encoding.GetEncoding(1251).GetString(buf);
            for (int ind = 0; ind < text.Length; ind++)
            {
                if (text[ind] == '\0')
                    break;
                str += text[ind].ToString();
            }
            return str;
        }

        /// <summary>
        /// The last field is a two-byte read, so any buffer shorter than 512 bytes ends in
        /// EndOfStreamException. Bytes past 512 are ignored.
        /// </summary>
        public _BSFAT32(byte[] buf)
        {
            this.ReadData(new BinaryReader(new MemoryStream(buf)));
        }

        public string OEMName
        {
            get
            {
                return _BSFAT32.ReadNullTermString(this.BS_OEMName);
            }
        }

        public string FilSysType32
        {
            get
            {
                return _BSFAT32.ReadNullTermString(this.BS_FilSysType32);
            }
        }

        /// <summary>
        /// The widths add up to exactly 512 bytes: 90 bytes of header and BPB, 420 of boot code,
        /// then the two-byte signature. Reordering or resizing any read shifts every later field.
        /// </summary>
        private void ReadData(BinaryReader a)
        {
            this.BS_jmpBoot = a.ReadBytes(3);
            this.BS_OEMName = a.ReadBytes(8);
            this.BPB_BytsPerSec = a.ReadUInt16();
            this.BPB_SecPerClus = a.ReadByte();
            this.BPB_RsvdSecCnt = a.ReadUInt16();
            this.BPB_NumFATs = a.ReadByte();
            this.BPB_RootEntCnt = a.ReadUInt16();
            this.BPB_TotSec16 = a.ReadUInt16();
            this.BPB_Media = a.ReadByte();
            this.BPB_FATSz16 = a.ReadUInt16();
            this.BPB_SecPerTrk = a.ReadUInt16();
            this.BPB_NumHeads = a.ReadUInt16();
            this.BPB_HiddSec = a.ReadUInt32();
            this.BPB_TotSec32 = a.ReadUInt32();
            this.BPB_FATSz32 = a.ReadUInt32();
            this.BPB_ExtFlags = a.ReadUInt16();
            this.BPB_FSVer = a.ReadUInt16();
            this.BPB_RootClus = a.ReadUInt32();
            this.BPB_FSInfo = a.ReadUInt16();
            this.BPB_BkBootSec = a.ReadUInt16();
            this.Reserved1 = a.ReadBytes(12);
            this.BS_DrvNum32 = a.ReadByte();
            this.Reserved2 = a.ReadByte();
            this.BS_BootSig32 = a.ReadByte();
            this.BS_VolID32 = a.ReadUInt32();
            this.BS_VolLab32 = a.ReadBytes(11);
            this.BS_FilSysType32 = a.ReadBytes(8);
            this.BootCode = a.ReadBytes(420);
            this.BS_55AA = a.ReadUInt16();
        }
    }
}

/*
 * Parses raw disk sectors into field-by-field views of an MBR partition table, a FAT32 boot sector
 * and 32-byte directory entries. Each type reads its fields in order with a little-endian
 * BinaryReader, so the order of the read calls is the byte layout. _MBR passes its own reader to
 * each partition entry, so each entry takes the next 16 bytes. _FATFS holds geometry values set by
 * its callers and turns cluster numbers into sector addresses.
 */
using System;
using System.IO;
using System.Text;

namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// One 16-byte partition slot: 1+1+2+1+1+2+4+4 bytes, read in field order.
    /// </summary>
    public class _PARTITION_TABLE_ENTRY
    {
        /// <summary>
        /// ReadBoolean makes any nonzero byte true, so the raw flag byte itself is not kept.
        /// </summary>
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
            ReadData(buf);
        }

        /// <summary>
        /// Reads 16 bytes starting at the reader's current position and leaves the reader just past
        /// them. The caller must position the reader first.
        /// </summary>
        public _PARTITION_TABLE_ENTRY(BinaryReader br)
        {
            ReadData(br);
        }

        /// <summary>
        /// Only the first 16 bytes of buf are used. A shorter buffer makes the fixed-width reads
        /// throw EndOfStreamException.
        /// </summary>
        protected void ReadData(byte[] buf)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(buf)))
            {
                ReadData(br);
            }
        }

        protected void ReadData(BinaryReader br)
        {
            BootFlag = br.ReadBoolean();
            StartHead = br.ReadByte();
            StartCylSect = br.ReadUInt16();
            PartitionType = br.ReadByte();
            EndHead = br.ReadByte();
            EndCylSect = br.ReadUInt16();
            Partition_LBA_Begin = br.ReadUInt32();
            PartitionSecCount = br.ReadUInt32();
        }
    }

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
            ReadData(buf);
        }

        protected void ReadData(byte[] buf)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(buf)))
            {
                ReadData(br);
            }
        }

        protected void ReadData(BinaryReader br)
        {
            // 446 bytes of boot code, four 16-byte entries and a 2-byte signature make 512 bytes,
            // one sector. The entries start at offset 446 and the signature at offset 510.
            BootCode = br.ReadBytes(446);
            Partition1 = new _PARTITION_TABLE_ENTRY(br);
            Partition2 = new _PARTITION_TABLE_ENTRY(br);
            Partition3 = new _PARTITION_TABLE_ENTRY(br);
            Partition4 = new _PARTITION_TABLE_ENTRY(br);
            // Read little-endian, so the bytes 55 AA at offset 510 give 0xAA55.
            SIG55AA = br.ReadUInt16();
        }
    }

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
        /// Decodes the bytes as ASCII and keeps the characters up to the first NUL. Trailing spaces
        /// are kept, so eight bytes "FAT32   " with no NUL come back unchanged. A null buffer gives
        /// an empty string.
        /// </summary>
        public static string ReadNullTermString(byte[] buf)
        {
            if (buf == null)
                return string.Empty;
            string text = Encoding.ASCII.GetString(buf);
            string result = string.Empty;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\0')
                    break;
                result += text[i];
            }
            return result;
        }

        public _BSFAT32(byte[] buf)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(buf)))
            {
                ReadData(br);
            }
        }

        public string OEMName
        {
            get { return ReadNullTermString(BS_OEMName); }
        }

        public string FilSysType32
        {
            get { return ReadNullTermString(BS_FilSysType32); }
        }

        /// <summary>
        /// The field widths add up to 512 bytes: 90 bytes of parameters, 420 of boot code and the
        /// 2-byte signature. ReadBytes returns fewer bytes at the end of the stream, but the
        /// integer reads throw instead.
        /// </summary>
        private void ReadData(BinaryReader br)
        {
            BS_jmpBoot = br.ReadBytes(3);
            BS_OEMName = br.ReadBytes(8);
            BPB_BytsPerSec = br.ReadUInt16();
            BPB_SecPerClus = br.ReadByte();
            BPB_RsvdSecCnt = br.ReadUInt16();
            BPB_NumFATs = br.ReadByte();
            BPB_RootEntCnt = br.ReadUInt16();
            BPB_TotSec16 = br.ReadUInt16();
            BPB_Media = br.ReadByte();
            BPB_FATSz16 = br.ReadUInt16();
            BPB_SecPerTrk = br.ReadUInt16();
            BPB_NumHeads = br.ReadUInt16();
            BPB_HiddSec = br.ReadUInt32();
            BPB_TotSec32 = br.ReadUInt32();
            BPB_FATSz32 = br.ReadUInt32();
            BPB_ExtFlags = br.ReadUInt16();
            BPB_FSVer = br.ReadUInt16();
            BPB_RootClus = br.ReadUInt32();
            BPB_FSInfo = br.ReadUInt16();
            BPB_BkBootSec = br.ReadUInt16();
            Reserved1 = br.ReadBytes(12);
            BS_DrvNum32 = br.ReadByte();
            Reserved2 = br.ReadByte();
            BS_BootSig32 = br.ReadByte();
            BS_VolID32 = br.ReadUInt32();
            BS_VolLab32 = br.ReadBytes(11);
            BS_FilSysType32 = br.ReadBytes(8);
            BootCode = br.ReadBytes(420);
            BS_55AA = br.ReadUInt16();
        }
    }

    public class _FATFS
    {
        public ushort s_size;
        public byte c_size;
        public ushort r_size;
        public byte n_fats;
        public uint sects_fat;
        public uint fat_base;
        public uint dirbase;
        public uint database;
        public uint partition_begin;
        public uint total_sectors;

        /// <summary>
        /// Treats dirbase as a cluster number rather than a sector.
        /// </summary>
        public uint GetDirAddress()
        {
            return Get_LBA_Address(dirbase);
        }

        public uint Get_LBA_Address(uint lcluster_number)
        {
            // Data clusters are numbered from 2, so cluster 2 maps to database. With database=8192
            // and c_size=8, cluster 5 gives 8192+3*8=8216. The arithmetic is unsigned, so numbers
            // below 2 wrap around.
            return database + (lcluster_number - 2) * c_size;
        }

        public _FATFS()
        {
        }
    }

    /// <summary>
    /// One 32-byte directory entry: an 11-byte name followed by 21 bytes of attributes, timestamps,
    /// cluster halves and size.
    /// </summary>
    public class _DIR
    {
        public byte[] dir_FileName;
        public byte dir_Attributes;
        public byte dir_Reserved;
        public byte dir_CreateTimeTenth;
        public ushort dir_CreateTime;
        public ushort dir_CreateDate;
        public ushort dir_LastAccessDate;
        public ushort dir_FirstClusterHi;
        public ushort dir_WriteTime;
        public ushort dir_WriteDate;
        public ushort dir_FirstClusterLo;
        public uint dir_FileSize;

        public _DIR(BinaryReader br)
        {
            Read(br);
        }

        public uint FirstCluster
        {
            // Joins the two 16-bit halves. Hi=0x0001 and Lo=0x0002 give 0x00010002, which is
            // 65538.
            get { return ((uint)dir_FirstClusterHi << 16) | dir_FirstClusterLo; }
        }

        public string FileName
        {
            // Trim strips only the ends, so padding spaces between the name and the extension
            // stay. For example, "README  TXT" is returned as it is.
            get { return Encoding.ASCII.GetString(dir_FileName).Trim(); }
        }

        /// <summary>
        /// Overwrites every field, so one instance can be reused for the next entry as the reader
        /// moves forward 32 bytes.
        /// </summary>
        public void Read(BinaryReader br)
        {
            dir_FileName = br.ReadBytes(11);
            dir_Attributes = br.ReadByte();
            dir_Reserved = br.ReadByte();
            dir_CreateTimeTenth = br.ReadByte();
            dir_CreateTime = br.ReadUInt16();
            dir_CreateDate = br.ReadUInt16();
            dir_LastAccessDate = br.ReadUInt16();
            dir_FirstClusterHi = br.ReadUInt16();
            dir_WriteTime = br.ReadUInt16();
            dir_WriteDate = br.ReadUInt16();
            dir_FirstClusterLo = br.ReadUInt16();
            dir_FileSize = br.ReadUInt32();
        }

        public override string ToString()
        {
            return FileName;
        }
    }
}

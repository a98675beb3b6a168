/*
 * Reads one 32-byte FAT directory entry from a reader the caller owns, so building several entries
 * on the same reader walks consecutive entries. It exposes the start cluster rebuilt from its two
 * halves and the name decoded through the boot-sector string helper.
 */
using System;
using System.IO;

namespace Brideno.Registrators.Horiz
{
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
            this.Read(br);
        }

        public uint FirstCluster
        {
            get
            {
                // The high half is worth 65536 per unit, plus the low half: Hi=1 and Lo=2 give
                // 65538.
                return this.dir_FirstClusterHi * 65536u + this.dir_FirstClusterLo;
            }
        }

        public string FileName
        {
            get
            {
                // Trim removes only outer spaces, so an 11-byte padded name keeps the spaces
                // between its base and its extension.
                return _BSFAT32.ReadNullTermString(this.dir_FileName).Trim();
            }
        }

        /// <summary>
        /// Public, so an existing object can be refilled from the reader's current position.
        /// </summary>
        public void Read(BinaryReader br)
        {
            this.dir_FileName = br.ReadBytes(11);
            this.dir_Attributes = br.ReadByte();
            this.dir_Reserved = br.ReadByte();
            this.dir_CreateTimeTenth = br.ReadByte();
            this.dir_CreateTime = br.ReadUInt16();
            this.dir_CreateDate = br.ReadUInt16();
            this.dir_LastAccessDate = br.ReadUInt16();
            this.dir_FirstClusterHi = br.ReadUInt16();
            this.dir_WriteTime = br.ReadUInt16();
            this.dir_WriteDate = br.ReadUInt16();
            this.dir_FirstClusterLo = br.ReadUInt16();
            this.dir_FileSize = br.ReadUInt32();
        }

        public override string ToString()
        {
            return this.FileName;
        }
    }
}

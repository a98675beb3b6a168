/*
 * Assembles one frame from bytes that may arrive across several arrays. AddData first gathers
 * header bytes until a length picked by a flag bit is reached, then builds a DramenoDataHeader. It
 * then gathers payload bytes until the header's size is covered, and finally checks a CRC-16 over
 * header plus payload. State persists between calls, so Data, CrcOK and GetWords are only
 * meaningful once Complited is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DramenoM
{
    public class DramenoHDFrame
    {
        List<byte> HeaderBytes = new List<byte>();
        List<byte> DataBytes = new List<byte>();
        /// <summary>
        /// -1 means the target length is not yet known; since list counts are never negative,
        /// FullHeader and FullData stay false until these are set.
        /// </summary>
        int HeaderCounter = -1;
        int DataCounter = -1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UInt16 crc16(byte[] buf, int nbytes)
        {
            var crc = (ushort)0;
            for (int i = 0; i < nbytes; i++)
            {
                crc ^= (ushort)(buf[i] << 8);
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x8000) != 0)
                        crc = (ushort)((crc << 1) ^ 0x8005);
                    else
                        crc = (ushort)(crc << 1);
                }
            }
            return crc;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AddData(byte[] arr, int pos)
        {
            for (int i = pos; i < arr.Length; i++)
            {
                if (!FullHeader)
                {
                    HeaderBytes.Add(arr[i]);
                    // The byte holding the size flag sits after the address, which takes one or
                    // two bytes.
                    var sizeFlagIndex = DramenoDataHeader.TwoBytesAdress ? 2 : 1;
                    if (this.HeaderCounter == -1 && HeaderBytes.Count >= sizeFlagIndex + 1)
                    {
                        // A clear top bit selects the large header length.
                        var largeHeader = (HeaderBytes[sizeFlagIndex] & 128) == 0;
                        this.HeaderCounter = largeHeader ? DramenoDataHeader.LargeHeaderSize : DramenoDataHeader.SmallHeaderSize;
                    }
                    if (FullHeader)
                    {
                        this.Header = new DramenoDataHeader(HeaderBytes.ToArray());
                        // Header size counts the header too, so the payload is the remainder; e.g.
                        // size 20 with a 6-byte header leaves 14 data bytes.
                        DataCounter = Math.Max(0, Header.size - HeaderBytes.Count);
                    }
                    continue;
                }
                if (!FullData)
                    DataBytes.Add(arr[i]);
                if (FullData)
                {
                    var frameBytes = new List<byte>();
                    frameBytes.AddRange(HeaderBytes);
                    frameBytes.AddRange(DataBytes);
                    var crc = crc16(frameBytes.ToArray(), frameBytes.Count);
                    // The frame passes only when the CRC over header and payload together comes
                    // out zero.
                    CrcOK = crc == 0;
                    Data = DataBytes.ToArray();
                    // Returns the index of the first unconsumed byte, where the caller can start
                    // the next frame.
                    return i + 1; //to the next frame
                }
            }
            // The array ran out first; collected bytes are kept, so a later call continues this
            // frame.
            return arr.Length - 1;
        }

        public DramenoDataHeader Header { get; private set; }
        public byte[] Data { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort[] GetWords()
        {
            var bytes = new List<byte>();
            bytes.AddRange(Data);
            //Если количество байт нечетное добавляем нуль - иначе размер данных не сойдется 
            if (bytes.Count % 2 == 1)
                bytes.Add(0);
            var br = new BinaryReader(new MemoryStream((bytes.ToArray())));
            var words = new List<ushort>();
            // E.g. 3 data bytes are padded to 4 and read as 2 little-endian words.
            for (int i = 0; i < (bytes.Count / 2); i++)
            {
                words.Add(br.ReadUInt16());
            }
            return words.ToArray();
        }


        public bool CrcOK { get; private set; }

        bool FullHeader { get { return HeaderBytes.Count == HeaderCounter; } }
        bool FullData { get { return DataBytes.Count == this.DataCounter; } }

        /// <summary>
        /// These flags read data_state bits and need Header, which exists only once the header is
        /// complete.
        /// </summary>
        public bool IsHardFlash { get { return (this.Header.data_state & 0x07) == 0x02; } }
        public bool IsFakeFrame { get { return (this.Header.data_state & 0x0F) == 0x06; } }
        public bool IsToolData { get { return (this.Header.data_state & 0x07) == 0x00; } }

        public bool Complited
        {
            get { return FullHeader ? FullData : false; } 
        }

        public override string ToString()
        {
            var sb = string.Empty;
            // Returning early avoids reading Header before it has been built.
            if (!Complited)
                return Strings._14_Incomplited;
            sb = string.Format(Strings._15_ModuleAddressAndCounter_0_1, Header.module_address, Header.size);
            if (Header.IsPartial)
            {
                sb += string.Format(Strings._16_PartCountAndAll_0_1, Header.current_part_no, Header.total_parts);
            }
            sb += string.Format(MessageStrings._50_CrcOk_0, CrcOK);
            return sb;
        }
    }
}

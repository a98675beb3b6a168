/*
 * Reassembles one data block that can span several frames. The caller feeds byte arrays to AddData
 * with a start index. AddData first collects the header, whose layout is chosen by bit 7 of its
 * second byte, and parses it into DramenoDataHeader; the header's size field then sets how many
 * body bytes follow. Once the body is complete, AddData checks a CRC over header plus body and
 * returns where the caller should continue. The low bits of data_state classify the block.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace DramenoM
{
    public class DramenoDataHeader
    {
        public DramenoDataHeader(byte[] arr)
        {
            MemoryStream ms = new MemoryStream(arr);
            BinaryReader br = new BinaryReader(ms);
            module_address = br.ReadByte();
            data_state = br.ReadByte();
            size = br.ReadUInt16();
            // Partial blocks add four bytes, giving a 16-byte header instead of 12; multi-byte
            // fields are read little-endian.
            if (IsPartial)
            {
                total_data_size = br.ReadUInt16();
                total_parts = br.ReadByte();
                current_part_no = br.ReadByte();
            }
            last_command_state = br.ReadByte();
            command_counter = br.ReadByte();
            last_command_crc = br.ReadByte();
            last_command_code = br.ReadByte();
            request_time_ms = br.ReadUInt32();            
        }

        /// <summary>
        /// адрес источника
        /// </summary>
        public int module_address { get; private set; }
        
        public int data_state { get; private set; }
            
        /// <summary>
        /// размер поля данных.
        /// </summary>
        public int size { get; private set; }

        /// <summary>
        /// указывает размер всего блока данных признак присутствует при старшем бите data_state == 0
        /// </summary>
        public int total_data_size { get; private set; }

        
        public int total_parts { get; private set; }

        
        public int current_part_no { get; private set; }

        
        public int last_command_state { get; private set; }

        
        public int command_counter { get; private set; }

        
        public int last_command_crc { get; private set; }

        
        public int last_command_code { get; private set; }

        /// <summary>
        /// время поступления блока данных в мс
        /// </summary>
        public UInt32 request_time_ms { get; private set; }

        public bool IsPartial
        {
            get
            {
                // Partial when bit 7 of data_state is clear; for example 0x02 is partial and 0x82
                // is not.
                return (data_state & 0x80) == 0;
            }
        }

    }

    public class DramenoHDFrame
    {
        public static ushort crc16(byte[] buf, int nbytes)
        {
            ushort icrc = 0;
         
            // MSB-first CRC-16 with polynomial 0x8005, a zero start and no final xor; only the
            // first nbytes of buf are used.
            for (int i = 0; i < nbytes; ++i)
            {
                icrc ^= (ushort)(buf[i] << 8);
                for (int j = 0; j < 8; ++j)
                    icrc = (ushort)((icrc & 32768) != 0 ? icrc << 1 ^ 32773 : icrc << 1);
            }
            return icrc;
        }

        List<byte> HeaderData = new List<byte>();
        List<byte> D_Data = new List<byte>();

        /// <summary>
        /// -1 until known; HeaderComplited and DataComplited compare counts against these, so
        /// neither can complete before the sizes are set.
        /// </summary>
        int HeaderSize = -1;
        int DataSize = -1;

        public int AddData(byte[] arr, int pos)
        {
            for (int c = pos; c < arr.Length; c++)
            {
                if (!HeaderComplited)
                {
                    HeaderData.Add(arr[c]);
                    if (HeaderSize == -1 && HeaderData.Count >= 2)
                    {
                        // Only the first two bytes are needed here, since the second one is
                        // data_state.
                        bool partial_data = (HeaderData[1] & 0x80) == 0;
                        HeaderSize = partial_data ? 16 : 12;

                    }
                    if (HeaderComplited)
                    {
                        Header = new DramenoDataHeader(HeaderData.ToArray());
                        // The header's size counts the header too, so a size of 40 with a 12-byte
                        // header leaves 28 body bytes; smaller sizes clamp to zero.
                        DataSize = Math.Max(0, Header.size - HeaderData.Count);
                    }
                }
                else
                {
                    if (!DataComplited)
                        D_Data.Add(arr[c]);

                    if (DataComplited)
                    {
                        List<byte> full_arr = new List<byte>();
                        full_arr.AddRange(HeaderData);
                        full_arr.AddRange(D_Data);
                        // CrcOK is true only when crc16 over header and body together comes out
                        // zero.
                        CrcOK = crc16(full_arr.ToArray(), full_arr.Count) == 0;
                        
                        Data = D_Data.ToArray();
                        // Index of the first byte after this block, where the caller can start
                        // reading the next one.
                        return c+1;
                    }
                }
            }

            // When the array ends before the block completes, the collected bytes stay in this
            // object for the next AddData call.
            return arr.Length - 1;
        }

        public DramenoDataHeader Header { get; private set; }

        public byte[] Data { get; private set; }

        public UInt16[] GetWords()
        {
            List<UInt16> arr = new List<ushort>();
            MemoryStream ms = new MemoryStream(Data);
            BinaryReader br = new BinaryReader(ms);
            // Reads little-endian words and leaves out an odd trailing byte; Data is set only once
            // a block is complete.
            for (int c = 0; c < Data.Length / 2; c++)
                arr.Add(br.ReadUInt16());
            return arr.ToArray();
        }

        public bool CrcOK { get; private set; }

        bool HeaderComplited
        {
            get
            {
                return HeaderData.Count == HeaderSize;
            }
        }
        bool DataComplited
        {
            get
            {
                return D_Data.Count == DataSize;
            }
        }

        public bool IsHardFlash
        {
            get
            {
                // Low three bits of data_state equal to 2; like the other flags, this reads
                // Header, which exists only after the header is complete.
                return (Header.data_state & 7) == 2;

            }
        }

        public bool IsFakeFrame
        {
            get
            {
                // Checks four bits, so a value of 6 here is neither hard flash nor tool data,
                // whose low three bits are 2 and 0.
                return (Header.data_state & 15) == 6;
            }
        }

        public bool IsToolData
        {
            get
            {
                return (Header.data_state & 7) == 0;
            }
        }

        public bool Complited
        {
            get
            {
                return HeaderComplited && DataComplited;
            }
        }

        public override string ToString()
        {
            if (!Complited)
                return "Not complited";

            string tem = string.Format("adr={0} size={1}", Header.module_address, Header.size);
            if (Header.IsPartial)
                tem += string.Format(" part={0}/{1}", Header.current_part_no, Header.total_parts);

            tem += string.Format(" crc_ok={0}", CrcOK);

            return tem;
        }
    }
}

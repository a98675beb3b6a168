using System.Linq;
using System.IO;

namespace DramenoM
{
    public class DramenoInfoFrame
    {
        
            /// <summary>
            /// Reads the fields in order with BinaryReader, which is little-endian. It uses 9
            /// bytes: a 4-byte time, a 2-byte counter, then single bytes for the module count, the
            /// packed telemetry byte and the command count. CrcOK is true only when
            /// DramenoHDFrame.crc16 over the whole buffer returns zero.
            /// </summary>
            public DramenoInfoFrame(byte[] data)
            {
                var reader = new BinaryReader(new MemoryStream(data));
                Time = reader.ReadUInt32();
                Counter = reader.ReadUInt16();
                ModulesCount = reader.ReadByte();
                int tmp = reader.ReadByte();
                // The low nibble is the speed and the high nibble is the resolution, so a byte of
                // 0x35 gives TeleSpeed 5 and TeleRes 3.
                TeleSpeed = tmp & 0x0F;                
                TeleRes = (tmp >> 4) & 0x0F;
                CmdCount = reader.ReadByte();
                if (data.Length == 0 || data.All(x => x == 0)) { CrcOK = false; return; }
                CrcOK = DramenoHDFrame.crc16(data, data.Length) == 0;                   
            }
            public uint Time { get; private set; }
            public ushort Counter { get; private set; }
            public byte ModulesCount { get; private set; }
            public int TeleSpeed { get; private set; }
            public int TeleRes { get; private set; }
            public int CmdCount { get; private set; }
            public bool CrcOK { get; private set; }
    }

    public class DramenoDataHeader
    {
        /// <summary>
        /// This is static, so it switches the address width and both header sizes for every header
        /// parsed after it is set.
        /// </summary>
        public static bool TwoBytesAdress { get; set; } = false;
        /// <summary>
        /// With a one-byte address the header is 1+1+2 bytes, then four command bytes, then a
        /// 4-byte time, which is 12. The large size adds the four partial-transfer bytes to make
        /// 16.
        /// </summary>
        public static int SmallHeaderSize { get { return TwoBytesAdress ? 13 : 12; } }
        public static int LargeHeaderSize { get { return TwoBytesAdress ? 17 : 16; } }
        
        public DramenoDataHeader(byte[] arr)
        {
            var reader = new BinaryReader(new MemoryStream(arr));
            module_address = TwoBytesAdress ? reader.ReadUInt16() : reader.ReadByte();
            data_state = reader.ReadByte();
            size = reader.ReadUInt16();                        
            // A data_state of 0x05 has bit 7 clear and reads the partial fields. A data_state of
            // 0x85 skips them, so they stay zero.
            if (IsPartial)
            {
                total_data_size = reader.ReadUInt16();
                total_parts = reader.ReadByte();
                current_part_no = reader.ReadByte();                
            }
            last_command_state = reader.ReadByte();
            command_counter = reader.ReadByte();
            last_command_crc = reader.ReadByte();
            last_command_code = reader.ReadByte();
            request_time_ms = reader.ReadUInt32();
        }

        public int module_address { get; private set; }
        public int data_state { get; private set; }
        public int size { get; private set; }
        public int total_data_size { get; private set; }
        public int total_parts { get; private set; }
        public int current_part_no { get; private set; }
        public int last_command_state { get; private set; }
        public int command_counter { get; private set; }
        public int last_command_crc { get; private set; }
        public int last_command_code { get; private set; }
        public uint request_time_ms { get; private set; }
        public bool IsPartial { get { return ((data_state & 0x80) == 0); } }
    }

}

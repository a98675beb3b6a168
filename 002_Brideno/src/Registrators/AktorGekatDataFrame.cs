using System;

namespace Brideno.Registrators {
    public class AktorGekatDataFrame : EventArgs {
        public AktorGekatDataFrame(byte[] d) {
            Time = DateTime.Now;
            // The first nine bytes are the checksummed payload, so d must hold at least eleven
            // bytes or indexing throws.
            byte[] bytes = new byte[9];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = d[i];
            ushort crc = AktorGekatControlerBase.CRC(bytes);
            // The two CRC bytes follow the payload low byte first: d[9] must equal the low byte
            // and d[10] the high byte.
            CRC_OK = ((crc & 0xFF) == d[9]) && (crc >> 8) == d[10];
            Mode = (AktorGekatMode)d[0];
            CurStabMode = (AktorGekatStabMode)(byte)(d[4] & 1);
            ManualControling = ((d[4] >> 4) & 1) == 0;
            Stabilizing = ((d[4] >> 5) & 1) == 1;
            // Bits 6–7 of the status byte pick the frequency; note that code 2 maps to F400 and 3
            // to F300.
            AktorFreq = ((d[4] >> 6) & 3) switch {
                0 => AktorFreq.NULL,
                1 => AktorFreq.F200,
                2 => AktorFreq.F400,
                3 => AktorFreq.F300,
                _ => AktorFreq.NULL,
            };
            // Big-endian, high byte first: d[5]=1 and d[6]=0x2C give 300.
            CurrrentU = d[6] + (d[5] << 8);
            CurrrentI = d[8] + (d[7] << 8);
            DataReceived = true;
        }
        /// <summary>
        /// Leaves DataReceived false.
        /// </summary>
        public AktorGekatDataFrame() { }
        public bool CRC_OK { get; set; } = false;
        public DateTime Time { get; set; }
        public AktorFreq AktorFreq { get; set; }
        public AktorGekatMode Mode { get; set; }
        public AktorGekatStabMode CurStabMode { get; set; }
        public int CurrrentI { get; set; }
        public int CurrrentU { get; set; }
        public bool DataReceived { get; set; }
        public bool ManualControling { get; set; }
        public bool Stabilizing { get; set; }
    }
}

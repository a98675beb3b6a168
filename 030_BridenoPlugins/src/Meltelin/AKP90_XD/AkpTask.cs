/*
 * Packs a task into a fixed binary record and reads it back. A task holds two timestamps plus a
 * set of mode, counter and level fields. AkpTime encodes each timestamp as six BCD bytes (seconds
 * first, two-digit year last) followed by a little-endian 16-bit millisecond word. ToByteArray and
 * FromByteArray walk the same field order, so a change to one must be mirrored in the other.
 */
using System;
using System.IO;

namespace Brideno.Plugins.Meltelin.AKP90_XD
{
    public class AkpTask
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public byte StepTime { get; set; } = 1;

        public WorkMode WorkMode { get; set; }

        /// <summary>
        /// Время тестирования
        /// </summary>
        public UInt16 TestSecond { get; set; }

        /// <summary>
        /// Счетчик байт необходимый для тестиирования
        /// </summary>
        public UInt16 TestCounter { get; set; }

        /// <summary>
        /// Использовать низкую энергию
        /// </summary>
        public byte UseLowEnergy { get; set; }

        /// <summary>
        /// Интенсивность подсветки щелчка
        /// </summary>
        public byte AxLevel { get; set; }

        /// <summary>
        /// Время алгоритма отключения
        /// </summary>
        public byte OffTime { get; set; }

        /// <summary>
        /// Счетчик байт не обходимый для каллибровки
        /// </summary>
        public UInt16 CalbCounter { get; set; }

        public override string ToString()
        {
            return String.Format("StartTime: {0}\r\nEndTime:{1}\r\nStep:{2}", StartTime, EndTime,StepTime);
        }

        /// <summary>
        /// The layout is 8 bytes for the start time and 8 for the end time. Then come WorkMode,
        /// TestSecond and TestCounter as 16-bit words, four single bytes, CalbCounter as a word and
        /// 5 zero bytes, 33 bytes in all. BinaryWriter writes the words little-endian.
        /// </summary>
        public byte[] ToByteArray()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);

            w.Write(AkpTime.ToByteArray(StartTime));
            w.Write(AkpTime.ToByteArray(EndTime));
            
            w.Write((UInt16)WorkMode);
            w.Write(TestSecond);
            w.Write(TestCounter);
            w.Write((byte)UseLowEnergy);
            w.Write(StepTime);
            w.Write(AxLevel);
            w.Write(OffTime);
            w.Write(CalbCounter);

            w.Write(new byte[5]); //зарезервирован

            return ms.ToArray();
        }

        /// <summary>
        /// Reads fields in the order ToByteArray writes them. Object-initializer assignments run
        /// top to bottom, which keeps StartTime before EndTime on the shared stream. After both
        /// timestamps are read from ms, r continues from that position. The 5 trailing bytes are
        /// never read, so an array of 28 bytes is enough.
        /// </summary>
        public static AkpTask FromByteArray(byte[] arr)
        {
            MemoryStream ms = new MemoryStream(arr);
            BinaryReader r = new BinaryReader(ms);

            AkpTask res = new AkpTask()
            {
                StartTime = (AkpTime.ToDateTime(ms)),
                EndTime = (AkpTime.ToDateTime(ms)),
                WorkMode = (WorkMode)r.ReadUInt16(),
                TestSecond = r.ReadUInt16(),
                TestCounter = r.ReadUInt16(),
                UseLowEnergy = r.ReadByte(),
                StepTime = r.ReadByte(),
                AxLevel = r.ReadByte(),
                OffTime = r.ReadByte(),
                CalbCounter = r.ReadUInt16()
            };

            return res;
        }
    }
    public static class AkpTime
    {
        public static DateTime ToDateTime(byte[] arr)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(arr));
            byte s = FromBDS(r.ReadByte());
            byte m = FromBDS(r.ReadByte());
            byte h = FromBDS(r.ReadByte());
            byte d = FromBDS(r.ReadByte());
            byte mo = FromBDS(r.ReadByte());
            byte y = FromBDS(r.ReadByte());
            ushort ml = r.ReadUInt16();

            return new DateTime(y + 2000, mo, d, h, m, s, ml);
        }

        /// <summary>
        /// Turns a BCD byte into its value through its hex text: 0x59 becomes "59", which is parsed
        /// as decimal 59.
        /// </summary>
        private static byte FromBDS(byte b)
        {
            return Byte.Parse(Convert.ToString(b, 16));
        }

        /// <summary>
        /// Inverse of FromBDS: 59 becomes "59", which is read as hex 0x59. It yields a valid BCD
        /// byte only for 0 to 99, so years must fall between 2000 and 2099.
        /// </summary>
        private static byte IntToBCD(int b)
        {
            return Convert.ToByte(b.ToString(), 16);
        }

        public static DateTime ToDateTime(Stream s)
        {
            BinaryReader r = new BinaryReader(s);
            return ToDateTime(r.ReadBytes(8));
        }

        public static byte[] ToByteArray(DateTime dt)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);

            w.Write(IntToBCD(dt.Second));
            w.Write(IntToBCD(dt.Minute));
            w.Write(IntToBCD(dt.Hour));
            w.Write(IntToBCD(dt.Day));
            w.Write(IntToBCD(dt.Month));
            w.Write(IntToBCD(dt.Year - 2000));
            w.Write((UInt16)dt.Millisecond);

            return ms.ToArray();
        }
    }

    /// <summary>
    /// Work mode of a task as the tool takes it (a 16-bit word); it answers a stop with zero.
    /// </summary>
    public enum WorkMode : ushort
    {
        /// <summary>
        /// Written as the 16-bit word that follows the two timestamps; this member is 0 and wmWait
        /// is 1.
        /// </summary>
        wmStop,
        wmWait
    }
}

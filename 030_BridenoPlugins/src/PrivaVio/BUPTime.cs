/*
 * Converts a timestamp to and from an eight-byte record: seconds, minutes, hour, day of week, day,
 * month, then a two-byte year. ToArr writes it, or eight 0xFF bytes when no time is given; Read
 * parses it and sets Valid only when the fields form a real date.
 */
using System.Linq;
using System.IO;

namespace PrivaVio
{
    public class BUPTime
    {
        /// <summary>
        /// Время
        /// </summary>
        private System.DateTime m_Time;
        /// <summary>
        /// Достоверность
        /// </summary>
        private bool m_Valid;

        public BUPTime() { }
        /// <summary>
        /// Consumes eight bytes from the stream's current position.
        /// </summary>
        public BUPTime(Stream s)
        {
            Read(s);
        }
        public static byte[] ToArr(System.DateTime? time)
        {
            if (!time.HasValue) return new byte[] { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
            var m = new MemoryStream();
            var bw = new BinaryWriter(m);
            bw.Write((byte)time.Value.Second);//c
            bw.Write((byte)time.Value.Minute);//b
            bw.Write((byte)time.Value.Hour);//A
            // Sunday is written as 0 and Saturday as 6; Read skips this byte.
            bw.Write((byte)time.Value.DayOfWeek);//9
            bw.Write((byte)time.Value.Day);//a
            bw.Write((byte)time.Value.Month);//8
            // BinaryWriter stores the year low byte first, so 2024 becomes 0xE8, 0x07.
            bw.Write((ushort)time.Value.Year);// и 7 байты

            return m.ToArray();
        }

        /// <summary>
        /// Время
        /// </summary>
        public System.DateTime Time
        {
            get
            {
                return this.m_Time;
            }
            set
            {
                this.m_Time = value;
            }
        }

        /// <summary>
        /// Достоверность
        /// </summary>
        public bool Valid
        {
            get
            {
                return this.m_Valid;
            }
            set
            {
                this.m_Valid = value;
            }
        }

        public void Read(Stream s)
        {
            var br = new BinaryReader(s);
            var ss = br.ReadByte(); //c
            var MM = br.ReadByte(); //b
            var hh = br.ReadByte();  //A
            var dd = br.ReadByte(); //9
            var id = br.ReadByte(); //a
            var mm = br.ReadByte(); //8
            ushort yy = br.ReadUInt16(); // и 7 байты
            // An impossible date makes the constructor throw; the catch leaves Time and Valid
            // unchanged, so a new object stays invalid.
            try
            {
                Time = new System.DateTime(yy, mm, id, hh, MM, ss);
                Valid = true;
            }
            catch { }
        }
    }
}

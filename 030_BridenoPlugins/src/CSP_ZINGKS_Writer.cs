/*
 * Serializes recorder data into the Zinger-KS binary layout. MakeHeader builds a fixed-width text
 * header from well info and the public settings fields. MakeFrame turns one RegData packet into a
 * fixed-size binary record. The settings must be set before MakeHeader runs, because it reads
 * them.
 */
using Brideno.Registration;
using System;
using System.IO;
using System.Text;

namespace Brideno.Plugins
{
    /// <summary>
    /// Класс для записи данных в приватный формат Zinger-KS
    /// </summary>
    public class CSP_ZINGKS_Writer
    {
        public int StartDepth;

        public int EndDepth;

        public int Step = 10;

        public int Speed;

        public bool ByTime;

        public byte[] MakeFrame(RegData rd)
        {
            // A frame is the depth as BinaryWriter writes its type, a 2-byte marker flag, then 388
            // two-byte values from DataB (index 32, 34–163, 164 and 165–420), which skips index
            // 33.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(rd.DepthCM);

            w.Write((ushort)(rd.Mark.MMPresent ? 1 : 0));

            w.Write((ushort)rd.DataB[32]);

            for (int a = 34; a < 164; a++)
                w.Write((ushort)rd.DataB[a]);

            w.Write((ushort)rd.DataB[164]);

            for (int a = 165; a < 421; a++)
                w.Write((ushort)rd.DataB[a]);

            return ms.ToArray();
        }

        public byte[] MakeHeader(WellInfo w)
        {
            // The header has seventeen fields totalling 270 bytes. Windows-1251 uses one byte per
            // character, so each field takes exactly its width.
            MemoryStream ms = new MemoryStream();
            BinaryWriter b = new BinaryWriter(ms);
            DateTime time = DateTime.Now;
            b.Write(WriteString("$ZINGER - KS", 10));
            b.Write(WriteString("", 20));
            b.Write(WriteString(w.Fld, 20));
            b.Write(WriteString(w.Well, 10));
            b.Write(WriteString(time.ToShortDateString(), 15));
            b.Write(WriteString(time.ToShortTimeString(), 15));
            b.Write(WriteString("КАВ прм. Зиг.", 20));
            b.Write(WriteString("", 10));
            b.Write(WriteString("", 10));
            b.Write(WriteString(StartDepth.ToString(), 10));
            b.Write(WriteString(ByTime ? "По времени" : "По глубине", 15));
            b.Write(WriteString(Step.ToString(), 5));
            b.Write(WriteString("", 40));
            b.Write(WriteString(Speed.ToString(), 10));
            b.Write(WriteString("", 10));
            b.Write(WriteString(w.Operator, 20));
            b.Write(WriteString(w.Description, 30));
            return ms.ToArray();
        }

        Encoding _win1251 = Encoding.GetEncoding(1251);
        /// <summary>
        /// Cuts the string to length − 1 characters and pads it with NULs, so every field is
        /// exactly length characters and ends with at least one NUL. For example, the 12-character
        /// signature in a 10-wide field keeps 9 characters plus a NUL. A null string throws at
        /// a.Length.
        /// </summary>
        private byte[] WriteString(string a, int length)
        {
            #region Нормализация строки
            if (a.Length > length - 1)
                a = a.Substring(0, length - 1);

            a += "\0";

            while (a.Length < length)
                a += "\0";
            #endregion

            return _win1251.GetBytes(a);
        }
    }
}

/*
 * Builds the bytes of an .mss recording. It makes a text header naming the field, well, date and
 * operator, encoded in code page 866, and fixed-size binary frames that hold a depth, 255 samples
 * and a few flag fields. The header goes first in the file, then one frame per data block.
 */
using System;
using System.IO;
using Brideno;

namespace Brideno.Plugins
{
    public class MGK_S_Format
    {
        protected System.Text.Encoding enc;

        /// <summary>
        /// Each frame is 527 bytes: a 2-byte marker, 4 bytes of depth, 510 sample bytes, three
        /// single bytes and four UInt16 fields. sp needs at least 255 entries, and each float is
        /// cut to UInt16 before LIS.Swap.
        /// </summary>
        public byte[] GetFrame(Int32 depth, float[] sp, bool mm, UInt16 u1u2, UInt16 time, UInt16 kk)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(Convert.ToUInt16(0x9999));
            bw.Write(depth);
            for (int i = 0; i < 255; i++)
            {
                var val = (UInt16)sp[i];
                bw.Write(LIS.Swap(val));
            }
            bw.Write(Convert.ToByte(mm ? 1 : 0));
            bw.Write(Convert.ToByte(0));
            bw.Write((byte)0);
            bw.Write(u1u2);
            bw.Write(time);
            bw.Write((UInt16)0);
            bw.Write(kk);

            return ms.ToArray();
        }
        public byte[] GetHeader()
        {
            // The string ends in CRLF plus a NUL byte, and the date uses the current culture's
            // short format.
            string str = "MGK KASOTES NV host 1.0 well " + Brideno.WellInfo.CurrentWellInfo.Fld + "." + Brideno.WellInfo.CurrentWellInfo.Well + " date: " + DateTime.Now.ToShortDateString() + " operator: " + Brideno.WellInfo.CurrentWellInfo.Operator + " \r\n\0";
            return enc.GetBytes(str);
        }
        public MGK_S_Format()
        {
            enc = System.Text.Encoding.GetEncoding(866);
        }
    }
}

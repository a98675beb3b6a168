/*
 * Builds a fixed-layout header from the current well's field and well names, the current date and
 * time, and the start and end depths, with the remaining fields left blank or zero. GetFrame
 * returns null, so this class supplies no frame bytes.
 */
using System;
using System.Linq;
using System.IO;
using Brideno;
using Brideno.WinForms;

namespace Brideno.Plugins
{
    public class GitasSngk_sh2 : GitasBase
    {
        protected override byte[] GetHeader()
        {
            WellInfo wi = WellInfo.CurrentWellInfo;

            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            var date = DateTime.Now;

            // Each GetStrBytes call fills a fixed width, so the field order and widths set every
            // later offset; changing one field shifts all the fields after it.
            bw.Write(GetStrBytes("FILE_TAG", 8));
            bw.Write(GetStrBytes("FILE_TYPE", 10));
            bw.Write(GetStrBytes("", 30));
            bw.Write(GetStrBytes(wi.Fld, 30));
            bw.Write(GetStrBytes(wi.Well, 10));
            bw.Write(GetStrBytes(date.ToShortDateString(), 12));
            bw.Write(GetStrBytes(date.ToShortTimeString(), 12));

            bw.Write((ushort)0);

            bw.Write(GetStrBytes("", 20));
            bw.Write(GetStrBytes("", 10));
            // Depths are stored as text formatted by the current culture, not as binary numbers.
            bw.Write(GetStrBytes(StartDepth.ToString(), 10));
            bw.Write(GetStrBytes(EndDepth.ToString(), 10));
            bw.Write(GetStrBytes("", 12));
            bw.Write(GetStrBytes("", 8));
            bw.Write(GetStrBytes("", 20));
            bw.Write(GetStrBytes("", 20));
            bw.Write(GetStrBytes("", 20));
            bw.Write(GetStrBytes("", 10));
            bw.Write(GetStrBytes("", 10));
            bw.Write((float)0);
            bw.Write((float)0);
            bw.Write((float)0);

            bw.Write((float)0);
            bw.Write((float)0);

            bw.Write(GetStrBytes("", 14));
            bw.Write(GetStrBytes("", 16));
            bw.Write(GetStrBytes("", 187));
            bw.Write(GetStrBytes("", 7));

            return ms.ToArray();
        }

        protected override byte[] GetFrame(RegData rd) { return null; }

        public GitasSngk_sh2()
        {
        }
    }
}

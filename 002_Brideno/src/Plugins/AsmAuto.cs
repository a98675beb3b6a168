/*
 * Plugin entries for automatic assembly detection. The GKS entry moves the start of each
 * same-named spectrum in the assembled planshet by StartWord. It then rewrites a WordCount-word
 * window of each raw record by byte-shifting it, and sets the record's Counter. The MT entry only
 * makes ReceiveErr return false.
 */
using System.IO;
using System.Linq;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class GksAsmAutoEntry : AsmAutoDetectEntry
    {
        int processCount;
        int resetMark;

        public override void PrepareAsmPlt(Planshet asmPlt)
        {
            if (PltEntry != null && PltEntry.Planshet != null)
            {
                foreach (var x in PltEntry.Planshet.Spectrs)
                {
                    // Spectra are paired by name. Ones absent from asmPlt are skipped.
                    var spectr = asmPlt.Spectrs.FirstOrDefault(a => a.Name == x.Name);
                    if (spectr == null) continue;
                    spectr.SpectrStart += StartWord; // переподключаем массивы
                }
            }
        }

        public override void ProcessData(RegData raw)
        {
            try
            {
                ushort[] bytes = new ushort[WordCount];
                for (var i = 0; i < bytes.Length; i++)
                {
                    // Words past the end of DataB stay zero in the copy.
                    if (i + StartWord >= raw.DataB.Length) continue;
                    bytes[i] = raw.DataB[i + StartWord];
                }

                ushort[] res = new ushort[bytes.Length];

                MemoryStream ms = new MemoryStream();
                BinaryWriter wr = new BinaryWriter(ms);

                for (var i = 0; i < bytes.Length; i++)
                {
                    wr.Write(bytes[i]);
                }

                byte[] rrs = ms.ToArray();

                MemoryStream shifted = new MemoryStream();
                // A zero byte is inserted before byte 9, so later bytes move one place on. The
                // final byte is not copied, so the length is unchanged. For WordCount 6 that is 12
                // bytes in and 11 copied plus 1 inserted, giving 12 bytes and 6 words.
                for (var i = 0; i < rrs.Length - 1; i++)
                {
                    if (i == 9) shifted.WriteByte(0);
                    shifted.WriteByte(rrs[i]);
                }

                shifted.Position = 0;
                var reader = new BinaryReader(shifted);
                for (var i = 0; i < res.Length; i++)
                {
                    res[i] = reader.ReadUInt16();
                }

                for (var i = 0; i < WordCount; i++)
                {
                    if (StartWord + i >= raw.DataB.Length) continue;
                    if (i >= res.Length) continue;
                    raw.DataB[StartWord + i] = res[i];
                }

                processCount++;
                // Counter becomes 0 on calls 5, 9, 13 and so on, and 1 otherwise.
                if (processCount - resetMark > 4)
                {
                    resetMark += 4;
                    raw.Counter = 0;
                }
                else
                {
                    raw.Counter = 1;
                }
            }
            catch
            {
            }
        }
    }

    public class MtAsmAutoEntry : AsmAutoDetectEntry
    {
        public MtAsmAutoEntry() : base()
        { }

        public MtAsmAutoEntry(int adr, int len, bool ok, PltAsmEntry plt) : base(adr, len, ok, plt)
        { }

        /// <summary>
        /// Reports no error for any data.
        /// </summary>
        public override bool ReceiveErr(RegistredData d)
        { return false; }
    }
}

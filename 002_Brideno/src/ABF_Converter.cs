/*
 * Reads an ABF acoustic file into a depth-sorted table of points, then writes its A and T
 * waveforms as two GDT files next to the selected work table. ABF_DATA parses a 4096-byte header
 * and then fixed 528-byte frames, keeping one ABF_POINT per centimetre of depth. ConvertToGDT
 * walks that table one centimetre at a time, and GetWave stretches each 254-sample array to the
 * 270 columns of a GDT row. Both writers go through the same sequence: set parameters, set start
 * depth, start, write rows, stop, then write parameter data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Brideno
{
    public class ABF_Converter
    {
        /// <summary>
        /// Resamples by nearest index: output slot i takes source[round(i / destCount *
        /// source.Length)]. With 254 samples stretched into 270 slots, slot 135 reads source[127]
        /// and slot 269 reads source[253]. A computed index that falls outside the source leaves
        /// its slot at 0.
        /// </summary>
        private ushort[] GetWave(ushort[] source, int destCount)
        {
            var wave = new ushort[destCount];
            for (int i = 0; i < destCount; i++)
            {
                var index = (int)(Math.Round((double)i / destCount * source.Length));
                if (index >= 0 && index < source.Length)
                {
                    wave[i] = source[index];
                }                    
            }
            return wave;            
        }

        public async Task ConvertToGDT()
        {
            // Nothing is read or written unless a work table is selected; its value is used as the
            // path prefix of both output files.
            var table = Reg2WorkTable.GetCurentWorkTable();
            if (table == null)
            {
                await GlobalUI.UI.ShowErrorMessageBoxAsync("Необходимо выбрать рабочий стол в панели WinLog", "ABF"); return;
            }

            var fileName = GlobalUI.UI.OpenFile("Укажите файл в формате ABF", $"{"Файл ABF"} (*{".dat"}) | *{".dat"}", null);

            if (fileName != null)
            {
                var r = new ABF_DATA(fileName);
                var data = r.Data;
                // With one depth point or none, no files are written and no message is shown.
                if (data.Count > 1)
                {
                    var begin_dp_100 = data.Keys.Min();
                    var end_dp_100 = data.Keys.Max();
                    // Row width of both files; End is wav_size - 1, so the columns run from 0 to
                    // 269.
                    var wav_size = 270;

                    var date_str = StringExtentions.GetDateString();

                    var fileA = table + "A_[" + date_str + "].gdt";
                    var fileT = table + "T_[" + date_str + "].gdt";

                    var gdt_a = new GDTWriter(fileA, "A");
                    var gdt_t = new GDTWriter(fileT, "T");

                    gdt_a.Params.Begin = gdt_t.Params.Begin = 0;
                    gdt_a.Params.Delta = gdt_t.Params.Delta = 1;
                    gdt_a.Params.End = gdt_t.Params.End = wav_size - 1;
                    gdt_a.Params.Step = gdt_t.Params.Step = 0.01;
                    gdt_a.Params.Format = gdt_t.Params.Format = 3;
                    gdt_a.Params.NullValueStr = gdt_t.Params.NullValueStr = "-9999";

                    // Keys are in hundredths of a metre, so a first key of 1234 starts both files
                    // at 12.34 m, and Step 0.01 matches the one-key stride of the loop.
                    gdt_a.SetStartDepth(begin_dp_100 / 100.0);
                    gdt_t.SetStartDepth(begin_dp_100 / 100.0);

                    gdt_a.Start_Record();
                    gdt_t.Start_Record();

                    ABF_Converter.ABF_POINT prev = null;

                    // Runs from the smallest key up to, but not including, the largest. prev is
                    // set on the first pass because the smallest key is always present. A depth
                    // with no frame repeats the last point seen, so each centimetre gets exactly
                    // one row.
                    for (int dp_100 = begin_dp_100; dp_100 < end_dp_100; dp_100++)
                    {
                        if (data.ContainsKey(dp_100))
                        {
                            prev = data[dp_100];
                        }
                        gdt_a.WriteData(GetWave( prev.A, wav_size)); ;
                        gdt_t.WriteData(GetWave(prev.T, wav_size));
                    }

                    gdt_a.Stop_Record();
                    gdt_t.Stop_Record();

                    gdt_a.WriteParamData();
                    gdt_t.WriteParamData();

                    await GlobalUI.UI.ShowMessageBoxAsync("Файлы GDT сохранены на текущий рабочий стол:\r\n" + Path.GetDirectoryName(table), "ABF");
                }
            }
        }

        public class ABF_DATA
        {
            public const int PointCount = 254;
            public const int FrameSize = 528;
                        
            private Encoding enc = Encoding.GetEncoding(1251);

            /// <summary>
            /// Reads a fixed-width field and strips padding NULs first and whitespace second, so
            /// "abc \0\0" yields "abc".
            /// </summary>
            private String ReadString(BinaryReader br, int count)
            {
                var b = br.ReadBytes(count);                
                return enc.GetString(b).Trim('\0').Trim(); 
            }

            public string Tool { get; set; }
            public string Location { get; set; }
            public string Well { get; set; }
            public string WellNum { get; set; }
            public string Party { get; set; }
            public string Person { get; set; }
            public string Time { get; set; }
            public string Date { get; set; }
            public int StartMM { get; set; }
            public int EndMM { get; set; }

            /// <summary>
            /// The fields use 538 bytes: 5 + five of 100 + 6 + 11 + 8 skipped + two 32-bit ints.
            /// The rest of the 4096-byte header is not read.
            /// </summary>
            private void ReadHeader(byte[] buf)
            {
                var br = new BinaryReader(new MemoryStream(buf));
                Tool = ReadString(br, 5);
                Location = ReadString(br, 100);
                Well = ReadString(br, 100);
                WellNum = ReadString(br, 100);
                Party = ReadString(br, 100);
                Person = ReadString(br, 100);
                Time = ReadString(br, 6);
                Date = ReadString(br, 11);
                br.ReadBytes(8);
                StartMM = br.ReadInt32();
                EndMM = br.ReadInt32();
            }

            public ABF_DATA(string fileName)
            {
                this.Data = new SortedDictionary<int, ABF_POINT>();

                using (FileStream fs = File.OpenRead(fileName))
                {
                    var br = new BinaryReader(fs);
                    var header = br.ReadBytes(4096);
                    ReadHeader(header);

                    // Only whole frames are read; a shorter tail after the last full frame is
                    // ignored.
                    while (fs.Position <= fs.Length - 528)
                    {
                        // Frame layout: a 4-byte depth in millimetres, 14 bytes read past, 254
                        // interleaved A/T byte pairs, then 2 bytes. That gives 4 + 14 + 508 + 2 =
                        // 528.
                        var br2 = new BinaryReader(new MemoryStream(br.ReadBytes(FrameSize)));
                        var dp_mm = br2.ReadInt32();
                        var u1 = br2.ReadByte();
                        var u2 = br2.ReadBytes(13);

                        var p = new ABF_POINT();
                        for (int i = 0; i < PointCount; i++)
                        {
                            p.A[i] = br2.ReadByte();
                            p.T[i] = br2.ReadByte();
                        }

                        var u3 = br2.ReadByte();
                        var u4 = br2.ReadByte();

                        // Millimetres become centimetre keys using Math.Round's default to-even
                        // rounding: 12345 mm gives 1234.5, which rounds to 1234.
                        var dp_100 = (int)Math.Round((dp_mm / 10.0));
                        // When two frames round to the same key, the first one read is kept.
                        if (!this.Data.ContainsKey(dp_100))
                        {
                            this.Data.Add(dp_100, p);
                        }
                    }
                }
            }

            public SortedDictionary<int, ABF_POINT> Data { get; set; }            
        }

        /// <summary>
        /// One depth sample: A and T arrays of 254 values each. They are filled from single bytes,
        /// so every value lies in 0..255.
        /// </summary>
        public class ABF_POINT
        {
            public ABF_POINT()
            {
                A = new ushort[254];
                T = new ushort[254];
            }
            public ushort[] A { get; set; }
            public ushort[] T { get; set; }
        }
    }
}

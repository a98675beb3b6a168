/*
 * Decodes the tool's raw register packets into per-line count arrays, temperatures and the Lo/Lc
 * values, publishes them as channels, and can write two text archives. RegDataReceived drives the
 * parsing: when a packet repeats the marker word of the previous one, ParseBlock decodes two
 * 40-word blocks, adds their counts into accumulators and writes decoded values into the shared
 * dataB buffer, which is then passed on as a copy. SkDataReceived, at each depth step, moves the
 * accumulators into dataB, logs them and zeroes them. StartRecord opens the writers that both
 * handlers use while NeedRecord is set, and StopRecord closes and zips them. ReadInfo asks the
 * registrator for the instrument's hour counters and appends them to a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MND45 : BasePlugin
    {
        /// <summary>
        /// Set by StartRecord and cleared by StopRecord; while it is true, ParseBlock and
        /// SkDataReceived write to the writers that StartRecord opened.
        /// </summary>
        bool NeedRecord;

        string archivePath;
        string walkOverPath;
        private StreamWriter archiveWriter;
        private StreamWriter walkOverWriter;
        /// <summary>
        /// Entry numbers for the two archives; both start at 0 and are reset on start and stop of
        /// recording.
        /// </summary>
        int WalkOverCount;
        int WalkAloneCount;

        /// <summary>
        /// Static, so every plugin instance reads the sum ranges from the most recently created
        /// side panel; while it is null, S1, S2 and S3 keep their previous values.
        /// </summary>
        static Mnd45SumPrmControl calibOptions;
        /// <summary>
        /// The latest packet passed to RegDataReceived; ReadInfo reads the counters from its words
        /// 0 to 3 and 6.
        /// </summary>
        RegData lastRecord;
        int Apm;
        /// <summary>
        /// Working output buffer: raw words are copied in first, then accumulators go to 200, 300
        /// and 400, block values to 500, 600 and 700, and summary words to 800 to 804.
        /// </summary>
        private ushort[] dataB = new ushort[2048];

        private double S1;
        private double S2;
        private double S3;

        #region Каналы

        /// <summary>
        /// Accumulators, sized to the 93, 65 and 65 values that ParseBlock produces per block. They
        /// sum both blocks of every parsed packet until SkDataReceived drains them.
        /// </summary>
        private int[] Walkaleon = new int[93];
        private int[] Walkover = new int[65];
        private int[] BK = new int[65];
        private ushort PPK;
        private ushort C;

        #endregion

        /// <summary>
        /// Starts at -1, which a marker read from a ushort word can never equal, so the first
        /// packet always takes the reset branch and is not parsed.
        /// </summary>
        private int lastPac = -1;
        /// <summary>
        /// Only ever set to false, so the automatic ReadInfo in RegDataReceived runs at most once
        /// per instance.
        /// </summary>
        private bool regOn = true;
        /// <summary>
        /// Number of consecutive packets whose marker matched the previous packet's marker.
        /// </summary>
        private int cou;
        /// <summary>
        /// Reset to 0 for each packet and then increased by both ParseBlock calls, so each holds
        /// the sum of that field from the two blocks.
        /// </summary>
        private int Lok;
        private int Lop;
        private int Lof;
        private int T2peratSharp;
        private int T3TemperatTool;
        private int Lo;
        private int Lc;

        /// <summary>
        /// Creates the side panel and keeps it in the static calibOptions field so that ParseBlock
        /// can read its S1Prm, S2Prm and S3Prm ranges.
        /// </summary>
        public override object GetSidePanelControl()
        {
            Mnd45SumPrmControl control = new Mnd45SumPrmControl();
            control.Tag = @"MND";
            calibOptions = control;
            return calibOptions;
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
            ReadInfo();
        }
 
        public override void StopRegistring()
        {
            base.StopRegistring();
            ReadInfo();
        }

        /// <summary>
        /// Works only when the current registrator is a connected VulcanRegistrator. It sends KK,
        /// waits about two seconds (10 × 200 ms) with progress shown, and reads lastRecord. If a
        /// record exists, it decodes the counters and appends one line to a per-instrument file.
        /// The finally block sends KJ even when an exception occurs.
        /// </summary>
        private void ReadInfo()
        {
            string dtOp = null;
            string dtOs = null;
            if (Registrator.Current is VulcanRegistrator R)
            {
                if (!R.Connected)
                {
                    return;
                }
                bool res = Progress.Show(@"Чтение данных из прибора", false);
                try
                {
                    R.PerformComand(new RegCommand(@"KK"), null);
                    for (int cnt = 0; cnt < 10; cnt++)
                    {
                        System.Threading.Thread.Sleep(200);
                        Progress.SetValue(cnt, 10);
                    }
                    if (lastRecord != null)
                    {
                        // Word 6, bit-reversed, becomes the instrument number; it is used in the
                        // file name and published as the АТИ channel.
                        Apm = ReverseBits(lastRecord.DataB[6], 16);
                        var q = lastRecord.DataB;
                        dtOp = GetHours(q[1], q[0]);
                        dtOs = GetHours(q[3], q[2]);
                        string path = Path.Combine(RegPaths.RecordedDataPath, string.Concat(@"skc_", Planshet.Name, @"_", Apm.ToString())) + @".dat";
                        string st = StringExtentions.GetDateString(false);
                        st = string.Concat(st, @";", Planshet.Name, @";", Apm.ToString());
                        st = string.Concat(st, @";", dtOp);
                        st = string.Concat(st, @";", dtOs, "\r\n");
                        // Appends a line of the form date;planshet name;number;first hours;second
                        // hours. The file name includes the number, so each instrument gets its
                        // own file.
                        File.AppendAllText(path, st);
                    }
                }
                finally
                {
                    // The notification is sent only when both hour strings were computed, which
                    // means only when lastRecord was not null.
                    R.PerformComand(new RegCommand(@"KJ"), null);
                    if (res)
                    {
                        Progress.Close();
                    }
                    if (dtOp != null && dtOs != null)
                    {
                        SentTextMessage(@"Передача данных из прибора", $@"Прибор пройден в течение {dtOp} дня отработано{dtOs} часов", NotifyIconType.Info);
                    }
                }
            }
        }

        /// <summary>
        /// Each word is bit-reversed; A supplies the high half and B the low half of a 32-bit
        /// count. The count is multiplied by 10,000,000 ticks per second and divided by 20, so one
        /// unit is 1/20 s. Example: a count of 72000 gives 3.6e10 ticks, which is 3600 s, returned
        /// as "1.000".
        /// </summary>
        string GetHours(ushort A, ushort B)
        {
            A = (ushort)ReverseBits(A, 16);
            B = (ushort)ReverseBits(B, 16);
            // The uint cast keeps a high word of 0x8000 or more from turning negative. The long
            // cast keeps the largest count times 10^7 (about 4.3e16) within range.
            long T = (long)(uint)((A << 16) | B) * 10 * 1000 * 1000;
            TimeSpan t = new TimeSpan(T / 20);
            double H = t.TotalHours;
            return H.ToString(@"0.000");
        }

        #region Архив

        /// <summary>
        /// Both files are created anew (append false) in code page 1251 and begin with the same
        /// header. Their names differ only in the suffix after the shared date string.
        /// </summary>
        public override void StartRecord()
        {
            NeedRecord = true;
            archivePath = string.Concat(RegPaths.RecordedDataPath, Planshet.Name, @"_", StringExtentions.GetDateString(true), @"_.txt");
            archiveWriter = new StreamWriter(archivePath, false, Encoding.GetEncoding(1251));
            archiveWriter.WriteLine(GetHeader());
            WalkAloneCount = 0;
            WalkOverCount = 0;
            walkOverPath = string.Concat(RegPaths.RecordedDataPath, Planshet.Name, @"_", StringExtentions.GetDateString(true), @"_MNDw.txt");
            walkOverWriter = new StreamWriter(walkOverPath, false, Encoding.GetEncoding(1251));
            walkOverWriter.WriteLine(GetHeader());
        }

        /// <summary>
        /// NeedRecord is cleared first so that later callbacks stop writing before the writers are
        /// closed and the files are zipped.
        /// </summary>
        public override void StopRecord()
        {
            NeedRecord = false;
            if (archiveWriter != null)
            {
                archiveWriter.Close();
            }
            WalkAloneCount = 0;
            if (walkOverWriter != null)
            {
                walkOverWriter.Close();
            }
            WalkOverCount = 0;
            IgnBase.Zip(archivePath);
            IgnBase.Zip(walkOverPath);
        }

        private string GetHeader()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"Данные за " + Planshet.Name);
            sb.AppendLine(@"Прибор: " + Planshet.PriborNumber.Default);
            sb.AppendLine(@"Номер скважины: " + WellInfo.CurrentWellInfo.Well);
            sb.AppendLine(@"ID: " + WellInfo.CurrentWellInfo.Description);
            sb.AppendLine(string.Concat(@"Дата: ", DateTime.Now.ToShortDateString()));
            sb.AppendLine(@"");
            return sb.ToString();
        }

        /// <summary>
        /// Mirrors the lowest count bits and drops any higher bits. Example: count 4 and val 0b0011
        /// give 0b1100.
        /// </summary>
        private int ReverseBits(int val, int count)
        {
            int res = 0;
            for (int i = 0; i < count; i++)
            {
                int newBitVal = ((val >> i) & 0x1);
                int shiftVal = count - i - 1;
                res |= (newBitVal << (shiftVal));
            }
            return res;
        }

        /// <summary>
        /// pos.X is a 1-based inclusive start and pos.Y a 1-based exclusive end. Example: X=3 and
        /// Y=6 sum ch[2], ch[3] and ch[4]. Indices outside the list are skipped, and Y ≤ X gives 0.
        /// </summary>
        double SumRange(Point pos, List<int> ch)
        {
            double res = 0;
            for (int i = pos.X - 1; i < pos.Y - 1; i++)
            {
                if (i >= 0 && i < ch.Count)
                    res += ch[i];
            }
            return res;
        }

        #region Архив и сквинкены

        /// <summary>
        /// Runs once per depth step. It copies the accumulated counts into dataB, writes one entry
        /// to the second archive if recording, and then zeroes the accumulators so the next step
        /// starts from nothing.
        /// </summary>
        public override void SkDataReceived(OneStepRecord data)
        {
            for (int i = 0; i < Walkaleon.Length; i++)
            {
                dataB[i + 200] = (ushort)Walkaleon[i];
            }

            for (int i = 0; i < Walkover.Length; i++)
            {
                dataB[i + 300] = (ushort)Walkover[i];
            }

            for (int i = 0; i < BK.Length; i++)
            {
                dataB[i + 400] = (ushort)BK[i];
            }

            if (NeedRecord)
            {
                var sb = new StringBuilder();
                // Post-increment, so the first entry after StartRecord is numbered 0.
                sb.AppendLine(@"№:" + (WalkOverCount++).ToString());
                sb.AppendLine(@"Глубина:" + data.DestIndex.ToString());
                sb.AppendLine(@"Время" + data.Time.ToLongTimeString());
                AppendChannel(@"Темп.М:", @"KTMC", data, sb);
                AppendChannel(@"Темп.П:", @"ПЭТМС", data, sb);
                AppendChannel(@"Lo:", @"Lo", data, sb);
                AppendChannel(@"Lc:", @"Lc", data, sb);
                AppendChannel(@"Напряжение [B]:", @"Напряжение", data, sb);
                AppendChannel(@"Ток [mA]:", @"Ток", data, sb);
                AppendChannel(@"Скорость [ft/min]:", @"Скорость", data, sb);
                sb.Append(@"Линии:");
                for (int i = 0; i < Walkaleon.Length; i++)
                {
                    sb.AppendFormat(@"{0};", Walkaleon[i]);
                }
                sb.AppendLine();
                sb.Append(@"Линии_НС:");
                for (int i = 0; i < Walkover.Length; i++)
                {
                    sb.AppendFormat(@"{0};", Walkover[i]);
                }
                walkOverWriter.WriteLine(sb.ToString());
                walkOverWriter.WriteLine();
            }

            // Without this reset, counts from earlier steps would carry into the next step's
            // totals.
            for (int i = 0; i < Walkaleon.Length; i++)
            {
                Walkaleon[i] = 0;
            }

            for (int i = 0; i < Walkover.Length; i++)
            {
                Walkover[i] = 0;
            }

            for (int i = 0; i < BK.Length; i++)
            {
                BK[i] = 0;
            }
        }

        /// <summary>
        /// Writes the line only when the channel exists in the record, formatted with two decimals.
        /// </summary>
        private void AppendChannel(string f, string fo, OneStepRecord data, StringBuilder sb)
        {
            if (data.Chanels.ContainsKey(fo))
            {
                sb.AppendLine(f + @" " + data.Chanels[fo].ToString(@"0.00"));
            }
        }
        #endregion

        /// <summary>
        /// Reads one 40-word (640-bit) block starting at word depthAdjust. The bits are used in
        /// this order: data1, 93 values in 290 bits; data2, 65 values in 246 bits; three 16-bit
        /// fields; two 10-bit temperatures; and two 18-bit values. The total is exactly 640 bits.
        /// </summary>
        private void ParseBlock(RegData raw, int depthAdjust)
        {
            List<int> data1 = new List<int>();
            // Covers words depthAdjust to depthAdjust+39; the two calls use words 0–39 and 42–81.
            var data = new Bits(raw.DataB, depthAdjust, depthAdjust + 34 + 6);
            List<int> data2 = new List<int>();

            for (int i = 0; i < 32; i++)
            {
                data1.Add(data.GetVal(2));
            }
            for (int i = 0; i < 16; i++)
            {
                data1.Add(data.GetVal(5));
            }
            for (int i = 0; i < 20; i++)
            {
                data1.Add(data.GetVal(4));
            }
            for (int i = 0; i < 16; i++)
            {
                data1.Add(data.GetVal(3));
            }
            for (int i = 0; i < 9; i++)
            {
                data1.Add(data.GetVal(2));
            }

            for (int i = 0; i < 20; i++)
            {
                data2.Add(data.GetVal(5));
            }
            for (int i = 0; i < 20; i++)
            {
                data2.Add(data.GetVal(4));
            }
            for (int i = 0; i < 16; i++)
            {
                data2.Add(data.GetVal(3));
            }
            for (int i = 0; i < 9; i++)
            {
                data2.Add(data.GetVal(2));
            }

            // Raw words are copied first so that the decoded values written below replace the raw
            // words in those regions.
            for (int i = 0; i < raw.DataB.Length; i++)
            {
                if (i < dataB.Length)
                    dataB[i] = raw.DataB[i];
            }

            // data3 holds four sums of 8 consecutive 2-bit values from data1, followed by
            // data1[32..92], giving 65 values to match BK.
            List<int> data3 = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                int sum = 0;
                for (int j = 0; j < 8; j++)
                {
                    sum += data1[i * 8 + j];
                }
                data3.Add(sum);
            }
            for (int i = 32; i < data1.Count; i++)
            {
                data3.Add(data1[i]);
            }

            // The order of these reads must match the bit layout; the third field is also kept as
            // its own word.
            Lok += data.GetVal(16);
            Lop += data.GetVal(16);
            ushort val = (ushort)data.GetVal(16);
            Lof += val;
            // The first block (offset 0) sets PPK and the second block sets C.
            if (depthAdjust != 0)
                C = val;
            else
                PPK = val;

            T2peratSharp = data.GetVal(10);
            T3TemperatTool = data.GetVal(10);
            Lo = data.GetVal(18);
            Lc = data.GetVal(18);
            // GetVal puts the first bit read into bit 0, so these fields are reversed to get the
            // most significant bit first; the count values above are left as read.
            Lo = ReverseBits(Lo, 18);
            Lc = ReverseBits(Lc, 18);
            T2peratSharp = ReverseBits(T2peratSharp, 10);
            T3TemperatTool = ReverseBits(T3TemperatTool, 10);

            // The second block overwrites the first block's values at 500, 600 and 700, while the
            // accumulators add both blocks.
            for (int i = 0; i < data1.Count; i++)
            {
                dataB[i + 500] = (ushort)data1[i];
                Walkaleon[i] += data1[i];
            }

            for (int i = 0; i < data2.Count; i++)
            {
                dataB[i + 600] = (ushort)data2[i];
                Walkover[i] += data2[i];
            }

            for (int i = 0; i < data3.Count; i++)
            {
                dataB[i + 700] = (ushort)data3[i];
                BK[i] += data3[i];
            }

            // Lok and Lop are passed at this point, so on the first call they contain only the
            // first block's share.
            MND45_Calib.SetMNDData(Lok, Lop, Lo, Lc);
            if (calibOptions != null)
            {
                S1 = SumRange(calibOptions.S1Prm, data1);
                S2 = SumRange(calibOptions.S2Prm, data1);
                S3 = SumRange(calibOptions.S3Prm, data2);
            }

            // Decoding and buffer updates happen even when not recording; only the archive entry
            // is skipped.
            if (!NeedRecord)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"№:" + (WalkAloneCount++).ToString());
            sb.AppendLine(@"Счетчик:" + raw.Counter.ToString());
            sb.AppendLine(@"Глубина:" + raw.DepthCM.ToString());
            sb.AppendLine(@"Время" + raw.Time.ToLongTimeString());
            sb.AppendLine(string.Concat(@"Lok:", Lok));
            sb.AppendLine(string.Concat(@"Lop:", Lop));
            sb.AppendLine(string.Concat(@"Lof:", Lof));
            sb.AppendLine(string.Concat(@"Темп.М:", T2peratSharp));
            sb.AppendLine(string.Concat(@"Темп.П:", T3TemperatTool));
            sb.AppendLine(string.Concat(@"Lo:", Lo));
            sb.AppendLine(string.Concat(@"Lc:", Lc));
            sb.AppendLine(string.Concat(@"Диаметр:", Lc - Lo));
            sb.AppendLine(string.Concat(@"Столб Кнот:", S1));
            sb.AppendLine(string.Concat(@"Столб Кпот:", S2));
            sb.AppendLine(string.Concat(@"Столб Кнак:", S3));
            sb.Append(@"Линии:");

            for (int i = 0; i < data1.Count; i++)
            {
                sb.AppendFormat(@"{0};", data1[i]);
            }

            sb.AppendLine();
            sb.Append(@"Линии_НС:");

            for (int i = 0; i < data2.Count; i++)
            {
                sb.AppendFormat(@"{0};", data2[i]);
            }

            archiveWriter.WriteLine(sb.ToString());
            archiveWriter.WriteLine();
        }

        #endregion

        /// <summary>
        /// Each packet is stored as lastRecord, its Counter is set to -1 and its DataB is replaced.
        /// A packet is decoded only when word 126 equals the previous packet's word 126; any change
        /// resets cou and skips decoding.
        /// </summary>
        public override void RegDataReceived(RegData raw)
        {
            lastRecord = raw;
            raw.Counter = -1;

            int z = raw.DataB[126];
            Lok = 0;
            Lop = 0;
            Lof = 0;
            if (lastPac != z)
            {
                cou = 0;
            }
            else
            {
                ParseBlock(raw, 0);
                ParseBlock(raw, 42);
                int prev = cou;
                cou++;
                // prev first exceeds 10 on the 12th consecutive matching packet, which triggers
                // the single automatic ReadInfo.
                if (prev > 10 && regOn)
                {
                    regOn = false;
                    ReadInfo();
                }
            }
            // Written on every packet, including skipped ones; in that case Lok, Lop and Lof are 0
            // and PPK and C keep their last values.
            dataB[800] = (ushort)Lok;
            dataB[801] = (ushort)Lop;
            dataB[802] = (ushort)Lof;
            dataB[803] = PPK;
            dataB[804] = C;

            // A new 2048-word array is handed on so that later changes to dataB do not show up in
            // packets already passed along.
            ushort[] dataBCopy;
            dataBCopy = new ushort[2048];
            dataB.CopyTo(dataBCopy, 0);
            raw.DataB = dataBCopy;
            lastPac = z;
        }

        /// <summary>
        /// Publishes the values left by the most recent ParseBlock call (the second block), the
        /// latest sums and the number from ReadInfo.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            Utils.Set(data.Chanels, @"KTMC", T2peratSharp);
            Utils.Set(data.Chanels, @"ПЭТМС", T3TemperatTool);
            Utils.Set(data.Chanels, @"Lo", Lo);
            Utils.Set(data.Chanels, @"Lc", Lc);
            Utils.Set(data.Chanels, @"ПР", S1);
            Utils.Set(data.Chanels, @"ОК", S2);
            Utils.Set(data.Chanels, @"Штанга", S3);
            Utils.Set(data.Chanels, @"АТИ", Apm);
        }

        /// <summary>
        /// Breaks words into a queue of bits, most significant bit first within each word, so
        /// fields can be read one after another across word boundaries.
        /// </summary>
        public class Bits
        {
            private Queue<byte> bits = new Queue<byte>();

            public Bits(ushort[] data, int start, int end)
            {
                for (int i = start; i < end; i++)
                {
                    ushort word = data[i];
                    for (int j = 0; j < 16; j++)
                    {
                        bits.Enqueue((byte)((word >> (15 - j)) & 1));
                    }
                }
            }

            /// <summary>
            /// The first bit dequeued becomes bit 0 of the result. Queue.Dequeue throws if the
            /// block is read past its end.
            /// </summary>
            public int GetVal(int bitCount)
            {
                int res = 0;
                for (int i = 0; i < bitCount; i++)
                {
                    res |= bits.Dequeue() << i;
                }
                return res;
            }
        }
    }
}

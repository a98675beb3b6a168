/*
 * Turns frames of registrator data into spectra, background averages and summed counts for a live
 * form, output channels and two text logs. On each RegDataReceived call, AddFrame runs once for
 * every entry in Offsets. It feeds rolling Stat windows and SpecSumCount-long spectrum windows,
 * and counts each frame whose z30[1] is at least 3 in StartCount. While recording, it also writes
 * a raw block and buffers a FrameRecord. SkDataReceived merges the buffered frames into one step
 * block and empties the buffer. StartRecord must come first so both writers exist, and StopRecord
 * closes and compresses both files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Brideno.Plugins
{
    public abstract partial class IgnBase : BasePlugin
    {
        private IgnForm plgForm;
        /// <summary>
        /// Written to the "range" channel and the RANGE log lines, and it selects the factor in
        /// GetRangeFactor.
        /// </summary>
        int sp30;
        bool isRegistering;

        /// <summary>
        /// Running count of frames whose z30[1] is 3 or more. It is never reset here, so it keeps
        /// growing for the life of the plugin.
        /// </summary>
        protected int StartCount;
        /// <summary>
        /// Snapshot of StartCount taken before a batch of frames, so the batch can tell whether any
        /// frame raised it.
        /// </summary>
        protected int PrevStartCount;
        protected DateTime RadiationStartTime;
        bool isRadiation;
        bool isRecording;

        /// <summary>
        /// wrt receives one block per frame and wr receives one merged block per step. Both exist
        /// only after StartRecord.
        /// </summary>
        StreamWriter wrt, wr;
        /// <summary>
        /// rawCounter numbers the frame blocks and counter numbers the step blocks. Both restart at
        /// 0 in StartRecord and StopRecord.
        /// </summary>
        int counter, rawCounter;
        string fileName, fileName2;

        /// <summary>
        /// Sliding windows of the last SpecSumCount spectra, used by AddDrawingData to draw per-bin
        /// averages.
        /// </summary>
        List<float[]> drawAvgSum;
        List<float[]> drawKnamSum;
        /// <summary>
        /// After each Add in AddFrame, every one of these is passed to Limit with SpecSumCount, and
        /// its Avg feeds both the drawing and the output channels.
        /// </summary>
        Stat stSp30, stSp60, stSum30, stSum2000, stDoze;
        /// <summary>
        /// Frames buffered during recording since the last SkDataReceived call, which merges and
        /// clears them.
        /// </summary>
        List<FrameRecord> records;

        public abstract int SpecSize { get; }
        protected abstract int SumStart { get; }
        protected abstract int SumEnd { get; }

        /// <summary>
        /// Implemented per device to extract the spectra of the frame that starts at offset in the
        /// raw data.
        /// </summary>
        protected abstract z30z60 GetSpecs(RegData raw, int offset);
        protected abstract fonData GetFonData(RegData raw, int offset);

        /// <summary>
        /// Start positions of the frames packed in one raw data block. Each one is passed to
        /// AddFrame and GetFonData.
        /// </summary>
        public abstract int[] Offsets { get; }

        /// <summary>
        /// Window length shared by the spectrum windows and the Stat limits. For example, with 60,
        /// the 61st frame pushes the oldest one out.
        /// </summary>
        protected virtual int SpecSumCount
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return 60; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegistratorConnected()
        {
            base.RegistratorConnected();

            // Subscribes to command-name changes once a registrator is connected.
            Registrator.Current.LastCommandNameChanged += new EventHandler<EventArgs>(registrator_LastCommandNameChanged);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual string GetDataTime(RegData raw, int offset)
        {
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            isRegistering = true;
            // A new form sized to SpecSize is built on every start, titled with the plan name.
            plgForm = new IgnForm(SpecSize);
            plgForm.Text = Planshet.Name;
            plgForm.Show();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StopRegistring()
        {
            isRegistering = false;
            if (plgForm != null)
            {
                // Only closes the form. plgForm keeps its reference, so later null checks still
                // pass.
                plgForm.RealClose();
            }
        }

        public bool Radiation
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return isRadiation; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (value)
                {
                    if (!isRadiation)
                        RadiationStartTime = DateTime.Now;
                }
                isRadiation = value;

                if (plgForm != null)
                    plgForm.SetRadiation(value, StartCount);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void registrator_LastCommandNameChanged(object sender, EventArgs e)
        {
            if (sender is Registrator)
            {
                (sender as Registrator).LastDeviceCommand.ToLower();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            isRecording = true;

            // File names are built from the recorded-data path, the plan name, a date string and a
            // _Raw or _Record suffix. Code page 1251 writes the Cyrillic headers and labels as
            // single-byte Windows text.
            fileName = RegPaths.RecordedDataPath + Planshet.Name + "_" + StringExtentions.GetDateString(true) + "_Raw.txt";
            wrt = new StreamWriter(fileName, false, Encoding.GetEncoding(1251));
            wrt.WriteLine(GetHeaderForFile());

            // Counters restart so the step and frame numbers in the new files begin at 1.
            rawCounter = 0;
            counter = 0;

            fileName2 = RegPaths.RecordedDataPath + Planshet.Name + "_" + StringExtentions.GetDateString(true) + "_Record.txt";
            wr = new StreamWriter(fileName2, false, Encoding.GetEncoding(1251));
            wr.WriteLine(GetHeaderForFile());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetHeaderForFile()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(String.Concat("План: ", Planshet.Name));
            sb.AppendLine("Планшет: " + Planshet.PriborNumber.Default);
            sb.AppendLine(String.Concat("Скважина: ", WellInfo.CurrentWellInfo.Well));
            sb.AppendLine(String.Concat("Описание: ", WellInfo.CurrentWellInfo.Description));
            sb.AppendLine("Дата записи: " + DateTime.Now.ToShortDateString());
            sb.AppendLine("Счетчик; Время; Глубина; Прибор; Фон 30; Фон 60; Фон 2000; Сумма 30; Сумма 60; Сумма 2000");
            return sb.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            isRecording = false;
            if (wrt != null)
            {
                // Writers are closed before Zip, because the archiver reads the files and deletes
                // them afterwards.
                wrt.Close();
            }
            if (wr != null)
            {
                wr.Close();
            }
            rawCounter = 0;
            counter = 0;

            Zip(fileName);
            Zip(fileName2);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Zip(string fileName)
        {
            if (fileName == null)
                return;
            if (!File.Exists(fileName))
                return;

            Process p = new Process();
            p.StartInfo.FileName = RegPaths.App + "7z.exe";
            // The archive name and the file to add are the same quoted path.
            p.StartInfo.Arguments = "a -sdel \"" + fileName + "\" \"" + fileName + "\"";
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.Start();
            p.WaitForExit();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private double GetRangeFactor()
        {
            switch (sp30)
            {
                case 5:
                    return 163043.0;
                case 10:
                    return 326087.0;
                case 20:
                    return 652174.0;
                default:
                    return 1.0;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            Utils.Set(data.Chanels, "sp30", stSp30.Avg);
            Utils.Set(data.Chanels, "sp60", stSp60.Avg);
            Utils.Set(data.Chanels, "sum30", stSum30.Avg);
            Utils.Set(data.Chanels, "sum2000", stSum2000.Avg);
            Utils.Set(data.Chanels, "doze", stDoze.Avg);
            Utils.Set(data.Chanels, "range", (double)sp30);
            Utils.Set(data.Chanels, "alfa", GetRangeFactor());

            base.ChannelsCalculated(data, raw);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void AddDrawingData(string name, List<float[]> sum, float[] z)
        {
            float[] avg = new float[SpecSize];

            sum.Add(z);

            // A while loop rather than a single removal also trims correctly if SpecSumCount
            // becomes smaller than the current window.
            while (sum.Count > SpecSumCount)
                sum.RemoveAt(0);

            for (int i = 0; i < SpecSize; i++)
            {
                for (int j = 0; j < sum.Count; j++)
                {
                    avg[i] += sum[j][i];
                }
            }
            for (int j = 0; j < SpecSize; j++)
            {
                avg[j] /= sum.Count;
            }

            if (plgForm != null)
                plgForm.DrawData(name, avg);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string getStr(fonData a)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Фон 30 {0}\r\n", a.f30);
            sb.AppendFormat("Фон Б таблиц {0} \r\n", a.knam30);
            sb.AppendFormat("Б табл {0} \r\n", a.f60);
            sb.AppendFormat("Сумма 30 {0}\r\n", a.knam60);
            sb.AppendFormat("Сумма {0}\r\n", a.f2000);
            sb.AppendFormat("Сумм Б табл {0}\r\n", a.knam2000);
            return sb.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            // Blocks without new data change nothing: no frames, stats, counters or form updates.
            if (!raw.HasNewData)
                return;

            PrevStartCount = StartCount;

            int[] offs = Offsets;
            for (int i = 0; i < offs.Length; i++)
            {
                AddFrame(raw, offs[i]);
            }

            // True when at least one frame in this batch raised StartCount. Through the setter,
            // this also stamps RadiationStartTime on the first such batch.
            Radiation = (PrevStartCount != StartCount);

            if (plgForm != null)
            {
                plgForm.UpdateCurves();

                // GetFonData is called again per offset, so the form text comes from a second
                // extraction of the same frames that AddFrame already parsed.
                offs = Offsets;
                for (int i = 0; i < offs.Length; i++)
                {
                    fonData fon = GetFonData(raw, offs[i]);
                    plgForm.SetVals(getStr(fon));
                }

                if (Radiation)
                    plgForm.SetRadiation(Radiation, StartCount);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SkDataReceived(OneStepRecord data)
        {
            if (isRecording && records.Count > 0)
            {
                counter++;

                fonData fon = new fonData();
                // f30, f60 and both spectra sum only frames with BelowThreshold false, while f2000
                // and the knam fields sum every buffered frame.
                fon.f30 = records.Where(s => !s.BelowThreshold).Sum(s => s.Fon.f30);
                fon.f60 = records.Where(s => !s.BelowThreshold).Sum(s => s.Fon.f60);
                fon.f2000 = records.Sum(k => k.Fon.f2000);
                fon.knam30 = records.Sum(k => k.Fon.knam30);
                fon.knam60 = records.Sum(k => k.Fon.knam60);
                fon.knam2000 = records.Sum(k => k.Fon.knam2000);

                z30z60 sp = new z30z60();
                sp.Z30Source = MergeArr(records.Where(s => !s.BelowThreshold).Select(s => s.Sp.Z30Source).ToList());
                sp.Z60Source = MergeArr(records.Where(s => !s.BelowThreshold).Select(s => s.Sp.Z60Source).ToList());

                wr.WriteLine(GetDataForRec(fon, sp, records[0].Counter, counter, records[0].Depth, records[0].Time));
                wr.WriteLine("RANGE " + sp30);
                // FRAMES counts the frames that entered the filtered sums, and END_OF_FRAME counts
                // all buffered frames.
                wr.WriteLine("FRAMES " + records.Count(s => !s.BelowThreshold));
                wr.WriteLine("END_OF_FRAME " + records.Count);
                wr.WriteLine();
            }
            // The buffer is cleared even when nothing was written, so frames never carry over into
            // the next step.
            records.Clear();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int[] MergeArr(List<int[]> a)
        {
            if (a.Count == 0)
                return new int[54];
            return a[0].Select((v, f) => a.Sum(s => s[f])).ToArray();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ushort Swap(ushort value)
        {
            int high = value >> 8;
            return (UInt16)((value << 8) + high);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void AddFrame(RegData raw, int offset)
        {
            z30z60 sp = GetSpecs(raw, offset);

            fonData fon = GetFonData(raw, offset);

            AddDrawingData("Сумма", drawAvgSum, sp.z30);
            AddDrawingData("ФонSum", drawKnamSum, sp.z60);

            // A frame whose second z30 bin is below 3 is marked BelowThreshold and leaves
            // StartCount unchanged.
            bool rad = sp.z30[1] < 3;

            if (!rad)
            {
                StartCount++;
            }

            string dt = GetDataTime(raw, offset);
            if (dt != null && plgForm != null)
            {
                plgForm.SetStatus(dt);
            }

            // stSum30 is fed from f2000, not from a sum field, and that average is published as
            // the "sum30" channel.
            stSp30.Add(fon.f30);
            stSp60.Add(fon.f60);
            stSum30.Add(fon.f2000);
            stSp60.Limit(SpecSumCount);
            stSp30.Limit(SpecSumCount);
            stSum30.Limit(SpecSumCount);

            // Each array holds one average repeated across every bin, so the form draws it as a
            // flat line at the spectrum's width.
            float[] fff1 = new float[SpecSize];
            float[] fff2 = new float[SpecSize];
            float[] fff3 = new float[SpecSize];
            for (int i = 0; i < SpecSize; i++)
            {
                fff1[i] = (float)stSp30.Avg;
                fff2[i] = (float)stSp60.Avg;
                fff3[i] = (float)stSum30.Avg;
            }

            if (plgForm != null)
            {
                plgForm.DrawData("Фон 30", fff1);
                plgForm.DrawData("Фон 60", fff2);
                plgForm.DrawData("Сумма 30", fff3);
            }

            double sum30 = 0;
            double sum60 = 0;
            // SumStart is inclusive and SumEnd is exclusive. The z30 total feeds stSum2000 and the
            // z60 total feeds stDoze.
            for (int i = SumStart; i < SumEnd; i++)
            {
                sum30 += sp.z30[i];
                sum60 += sp.z60[i];
            }
            stSum2000.Add(sum30);
            stDoze.Add(sum60);
            stSum2000.Limit(SpecSumCount);
            stDoze.Limit(SpecSumCount);

            // wrt is checked separately, so a frame that arrives while recording is on but before
            // the writer exists is skipped.
            if (isRecording && wrt != null)
            {
                rawCounter++;
                wrt.WriteLine(GetDataForRec(fon, sp, raw.Counter, rawCounter, raw.DepthCM, raw.Time));
                wrt.WriteLine("RANGE " + sp30);
                wrt.WriteLine();

                // The spectra object is stored by reference, and SkDataReceived later merges its
                // Source arrays.
                records.Add(new FrameRecord
                {
                    Fon = fon,
                    Sp = sp,
                    Counter = raw.Counter,
                    Depth = raw.DepthCM,
                    Time = raw.Time,
                    BelowThreshold = rad
                });
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual string GetDataForRec(fonData fon, z30z60 sp, int rawCounter, int frameCounter,
            int depth, DateTime time)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("ШАГ;" + frameCounter);
            sb.AppendLine("СЧЕТЧИК;" + rawCounter);
            sb.AppendLine(";" + depth);
            sb.AppendLine(";" + time.ToLongTimeString());
            sb.AppendLine(";" + fon.f30);
            sb.AppendLine(";" + fon.f60);
            sb.AppendLine(";" + fon.f2000);
            sb.AppendLine(";" + fon.knam30);
            sb.AppendLine(";" + fon.knam60);
            sb.AppendLine(";" + fon.knam2000);
            // StartCount is the cumulative value at write time, not a count for this frame or
            // step.
            sb.AppendLine(";" + StartCount);

            sb.Append("Z30");
            for (int i = 0; i < SpecSize; i++)
            {
                sb.AppendFormat(";{0}", sp.Z30Source[i]);
            }
            sb.AppendLine();

            sb.Append("Z60");
            for (int i = 0; i < SpecSize; i++)
            {
                sb.AppendFormat(";{0}", sp.Z60Source[i]);
            }
            return sb.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected IgnBase()
        {
            // Starts PrevStartCount at -1 so it cannot equal StartCount, which starts at 0, before
            // the first snapshot.
            PrevStartCount = -1;
            RadiationStartTime = DateTime.Now;

            drawAvgSum = new List<float[]>();
            drawKnamSum = new List<float[]>();

            stSp30 = new Stat();
            stSp60 = new Stat();
            stSum30 = new Stat();
            stSum2000 = new Stat();
            stDoze = new Stat();

            records = new List<FrameRecord>();
        }

        protected class fonData
        {
            private int f30Value;
            public int f30 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return f30Value; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { f30Value = value; } }
            private int f60Value;
            public int f60 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return f60Value; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { f60Value = value; } }
            private int f2000Value;
            public int f2000 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return f2000Value; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { f2000Value = value; } }
            private int knam30Value;
            public int knam30 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return knam30Value; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { knam30Value = value; } }
            private int knam60Value;
            public int knam60 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return knam60Value; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { knam60Value = value; } }
            private int knam2000Value;
            public int knam2000 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return knam2000Value; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { knam2000Value = value; } }
            private int duam0Value;
            public int duam0 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return duam0Value; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { duam0Value = value; } }
            private int duam1Value;
            public int duam1 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return duam1Value; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { duam1Value = value; } }
            private int workCmdValue;
            public int work_cmd { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return workCmdValue; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { workCmdValue = value; } }
        }

        public class z30z60
        {
            Int32[] z30source;
            public Int32[] Z30Source { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return z30source; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { z30source = value; } }

            Int32[] z60source;
            public Int32[] Z60Source { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return z60source; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { z60source = value; } }

            float[] zZ30;
            public float[] z30 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return zZ30; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { zZ30 = value; } }
            float[] zZ60;
            public float[] z60 { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return zZ60; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { zZ60 = value; } }
        }

        private class FrameRecord
        {
            private fonData fon;
            public fonData Fon { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return fon; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { fon = value; } }

            private z30z60 sp;
            public z30z60 Sp { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return sp; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { sp = value; } }

            private Int32 counter;
            public Int32 Counter { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return counter; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { counter = value; } }

            private Int32 depth;
            public Int32 Depth { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return depth; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { depth = value; } }

            private DateTime time;
            public DateTime Time { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return time; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { time = value; } }

            private Boolean belowThreshold;
            public Boolean BelowThreshold { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return belowThreshold; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { belowThreshold = value; } }
        }
    }
}

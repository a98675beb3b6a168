/*
 * Converts a recorder file into an .rd file through a LasWriter and, for some configurations, also
 * writes a .las file per step. ConvertToRD drives the work: it calls ReadTimes, splits the file
 * into a header and BlockSize data pages, may switch the planshet and config after looking at the
 * first data page, then loops over steps. Each step finds a byte offset through the times
 * dictionary and TimeStep, reads pages through SetData, derives RealDepth and writes rows.
 * Concrete readers supply the abstract properties and override the virtual hooks, whose defaults
 * do nothing, return true or return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using Brideno.Registration;

namespace Brideno
{
    public abstract partial class HrzReader
    {
        #region Constants

        /// <summary>
        /// Size in bytes of one data page; every page read below uses it, and BlockSize counts data
        /// in these pages.
        /// </summary>
        public const int PageSize = 1024;

        #endregion

        #region public (abstract) variables

        /// <summary>
        /// ConvertToRD compares this with 2: that value adds three channels, doubles the frame
        /// divisor and reads a second page each step.
        /// </summary>
        public abstract int PribType { get; }
        public abstract string DefaultPlanshet { get; }
        public abstract string DeviceName { get; }
        public abstract int AsmID { get; }

        #endregion

        /// <summary>
        /// Конструктор.
        /// </summary>
        protected HrzReader()
        {
        }

        /// <summary>
        /// Number of PageSize data pages at the end of the file; everything before them counts as
        /// header. It must hold its final value by the time ReadTimes returns.
        /// </summary>
        private int _BlockSize;
        public int BlockSize
        {
            get { return _BlockSize; }
            set { _BlockSize = value; }
        }

        /// <summary>
        /// Its year selects the YearCodes entry used for the frame count, and the header is written
        /// with it shifted by five hours.
        /// </summary>
        private DateTime _StartTime;
        public DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; }
        }

        private DateTime _EndTime;
        public DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; }
        }

        private double _TotalSecs;
        public double TotalSecs
        {
            get { return _TotalSecs; }
            set { _TotalSecs = value; }
        }

        private double _TotalFrames;
        public double TotalFrames
        {
            get { return _TotalFrames; }
            set { _TotalFrames = value; }
        }

        /// <summary>
        /// Seconds per step: it divides the interval length into steps and scales indexes into
        /// seconds, so 600 s at 0.5 gives 1200 steps.
        /// </summary>
        private double _TimeStep;
        public double TimeStep
        {
            get { return _TimeStep; }
            set { _TimeStep = value; }
        }

        private int _DataBOffset;
        public int DataBOffset
        {
            get { return _DataBOffset; }
            set { _DataBOffset = value; }
        }

        private bool _MakeRealDepth = true;
        public bool MakeRealDepth
        {
            get { return _MakeRealDepth; }
            set { _MakeRealDepth = value; }
        }

        /// <summary>Заполнить данные регистрации из блока информации регистратора
        /// </summary>
        /// <param name="block">блок информации регистратора</param>
        /// <param name="rd">данные регистратора</param>
        protected virtual void SetData(Byte[] block, RegData rd)
        { }

        /// <summary>Получить значение кода статуса
        /// </summary>
        /// <param name="a">Код статуса</param>
        /// <returns>Значение кода статуса</returns>
        private static int GetStatusValue(int a)
        {
            return a;
        }

        /// <summary>
        /// Called after PackInt16 and right before each WriteRdInt16, so an override sees the
        /// packed row.
        /// </summary>
        protected virtual void PrepareRegData(RegData rd)
        { }

        /// <summary>
        /// ConvertToRD calls this once per step before GetConditions and does not use the returned
        /// value.
        /// </summary>
        protected virtual bool PrepareRdForInterval(RegData rd)
        {
            return true;
        }

        /// <summary>Начало разбора HRZ-файла с регистрацией. Можно перед разбором запускать
        /// какие-то свои программы
        /// </summary> 
        /// <param name="hrzFile">HRZ-файл</param>
        /// <param name="rdFile">RD-файл</param>
        protected virtual void StartConverting(string hrzFile, string rdFile)
        { }

        //check header conditions
        protected virtual bool ConditionTrue(RegData rd, HrzHeader hdr, string condition)
        {
            // With this default, any non-empty array from GetConditions makes isCondition true.
            return true;
        }

        protected virtual string[] GetConditions(HrzHeader hdr)
        {
            // With this default null, isCondition stays false, so WriteLas runs only when
            // ConvertToRD gets a null condition.
            return null;
        }

        /// <summary>Перед записью интервала. Можно перед записью интервала запускать
        /// какие-то свои программы
        /// </summary> 
        /// <param name="info">Информация о интервале</param>
        /// <param name="s">Модуль</param>
        /// <param name="intervalFile">LAS-файл</param>
        /// <param name="hdr">Информация об интервале</param>
        protected virtual void BeforeWriteInterval(IntervalInfo info, RecSession s, string intervalFile, HrzHeader hdr, string condition)
        { }

        /// <summary>После записи интервала. Можно после записи интервала запускать
        /// какие-то свои программы
        /// </summary> 
        /// <param name="info">Информация о интервале</param>
        /// <param name="s">Модуль</param>
        /// <param name="intervalFile">LAS-файл</param>
        /// <param name="hdr">Информация об интервале</param>
        protected virtual void AfterWriteInterval(IntervalInfo info, RecSession s, string intervalFile, HrzHeader hdr)
        { }

        /// <summary>Конверсия файла регистратора и создание RD-файла.
        /// </summary>
        /// <param name="hrzFile">Файл регистратора</param>
        public virtual void ConvertToRD(string hrzFile, Planshet planshet, PriborConfig cfg, Dictionary<double, double> times, LasDepthTimeInterval timeInterval)
        {
            // Passing null as condition means that step's conditions do not hold back WriteLas.
            ConvertToRD(hrzFile, planshet, cfg, times, timeInterval, null);
        }

        /// <summary>
        /// Returns c, except at the last index: c - 1 when b &gt; 1, or when b is 1 and that last
        /// element is 0. For a five-element array with c = 4, b = 2 gives 3 and b = 0.5 gives 4. c
        /// must be a valid index because a[c] is read first.
        /// </summary>
        private int CorrectIndex(double[] a, double b, int c)
        {
            var d = a[c];
            if (b > 1)
                if (c == a.Length - 1)
                    return c - 1;
            if (b == 1)
                if (c == a.Length - 1)
                    if (d == 0)
                        return c - 1;
            return c;
        }

        /// <summary>Конверсия файла регистратора и создание RD-файла.
        /// </summary>
        /// <param name="hrzFile">Файл регистратора</param>
        public virtual void ConvertToRD(string hrzFile, Planshet planshet, PriborConfig cfg, Dictionary<double, double> times, LasDepthTimeInterval timeInterval, string condition)
        {
            string rdFile = Path.ChangeExtension(hrzFile, ".rd");

            if (File.Exists(rdFile))
                File.Delete(rdFile);
            
            using (FileStream fin = File.Open(hrzFile, FileMode.Open), fout = File.Open(rdFile, FileMode.Create))
            {
                // Runs before anything else so an override can set BlockSize, TimeStep and
                // StartTime from the stream. The header read below starts wherever this leaves the
                // stream position.
                ReadTimes(fin);

                // For a 50,000-byte file with BlockSize 40: 50,000 - 40,960 = 9,040 header bytes.
                int headerSize = (int)(fin.Length - _BlockSize * PageSize);
                int step;
                // Signal150411DCHrzReader uses twice the TimeStep per step, so a 600 s interval at
                // 0.5 gives 600 instead of 1200.
                if (this is Signal150411DCHrzReader)
                    step = (int)(timeInterval.Length.TotalSeconds / (2 * _TimeStep));
                else
                    step = (int)(timeInterval.Length.TotalSeconds / _TimeStep);

                // Offsets below are start.AddSeconds(x).Subtract(start), which equals x seconds,
                // so each one is x * 1000.
                DateTime start = _StartTime;

                byte[] block = new byte[PageSize],
                        blockb = new byte[headerSize];
                fin.Read(blockb, 0, headerSize);
                // Peeks at the first data page and seeks back. PARAPROD stays only when byte 0 or
                // byte 1 is 0x17 and byte 2 is 0x10; otherwise the reader switches to ADVANCED and
                // reloads the config for the same device id and cfg.cb.b. Example: 17 00 10 stays,
                // 00 00 10 switches.
                if (planshet.descr == PlanshetController.PLANSHET_PARAPROD.descr)
                {
                    fin.Read(block, 0, PageSize);
                    fin.Seek(-PageSize, SeekOrigin.Current);
                    if ((block[1] != 0x17) && (block[0] != 0x17) || block[2] != 0x10)
                    {
                        planshet = PlanshetController.PLANSHET_ADVANCED;
                        cfg = PriborController.getPriborConfig(cfg.device.id,cfg.cb.b);
                    }
                }
                // The YearCodes entry for the two-digit year, times 4, doubled for PribType 2 and
                // halved for Signal150411DCHrzReader. tmp1 is 65, the code of 'A'.
                decimal tmp = (decimal)(RegDataWriterAdv.FrameTable.YearCodes[StartTime.Year%100] << 2);
                if (PribType == 2) tmp *= 2;
                if (this is Signal150411DCHrzReader) tmp /= 2;
                decimal tmp1 = (decimal)'A';
                // Decimal division of the data bytes by (channels * tmp + 65) / 10. If the entry
                // were 3, with 4 channels and BlockSize 40, that is 40,960 / 11.3, about 3,624.8.
                double totalFrames = (double)(_BlockSize * PageSize / ((_Channels * tmp + tmp1)/10.0m));

                int num_ch = _Channels + (PribType == 2 ? 3 : 0);
                RegData rd = new RegData(num_ch, totalFrames, 1);

                // times must contain the startDepth key, since a Dictionary indexer throws on a
                // missing key.
                LasWriter w = new LasWriter(rd, null, planshet, cfg);
                w.Open(rdFile);
                w.WriteHeader(StartTime.AddHours(5).ToString(), timeInterval.Length.TotalSeconds, times[timeInterval.startDepth]);
                w.WriteRd();
                // Set after WriteRd, so the written header is not affected. StartConverting runs
                // once the header is out and before any data row.
                rd.RdLog = false;
                rd.Planshet = planshet;
                StartConverting(hrzFile, rdFile);

                // Truncated start index. It is used as a double key into times, so every whole
                // number the loop visits needs a key.
                int tmpint = (int)timeInterval.startDepth;
                // The start offset is the larger of the stored time and the step's start time,
                // taken as milliseconds since the start time.
                double actualStart = Math.Max(times[timeInterval.startDepth], start.AddSeconds((int)timeInterval.startDepth * _TimeStep).Subtract(start).TotalSeconds * 1000);

                HrzHeader hdr;
                // Relative seeks from the current positions. The loop below sets both streams
                // absolutely each step.
                fin.Seek((long)actualStart, SeekOrigin.Current);
                fout.Seek((long)actualStart, SeekOrigin.Current);

                // Example: startDepth 0 and a 10 s interval give n from 0 through 8.
                for (int n = tmpint; n < timeInterval.Length.TotalSeconds - 1; n += 1)
                {
                    int i = 0;
                    // Compares max(times[tmpint], n * TimeStep * 1000) with the same for tmpint +
                    // 1 and the next step, truncated to int. The condition itself advances tmpint,
                    // and the body advances it again, so each mismatch moves it by 2 and the final
                    // match by 1. The loop gives up after 30,000,000 rounds. actualStart keeps the
                    // left value of the last check.
                    while ((int)(actualStart = Math.Max(times[tmpint], start.AddSeconds(n * _TimeStep).Subtract(start).TotalSeconds * 1000)) !=
                        (int)Math.Max(times[tmpint += 1], start.AddSeconds(n * _TimeStep + _TimeStep).Subtract(start).TotalSeconds * 1000))
                    {
                        tmpint += 1;
                        if (++i >= 30000000) break;
                    }                    

                    // Seconds from start for the matched index; the step header below uses it as
                    // start offset and depth.
                    double stepRealDepth = tmpint * _TimeStep;

                    // Stops the conversion once the index passes 65, the value of tmp1.
                    if (tmpint > tmp1)
                        break;
                    // The millisecond offset doubles as a byte offset: data page at headerSize +
                    // actualStart in fin, and actualStart in fout.
                    fin.Seek(headerSize + (long)actualStart, SeekOrigin.Begin);
                    fout.Seek((long)actualStart, SeekOrigin.Begin);

                    // Each read is followed by a seek back by PageSize, so the stream stays at
                    // the position the read started from.
                    fin.Read(block, 0, PageSize);
                    fin.Seek(-PageSize, SeekOrigin.Current);
                    SetData(block, rd);
                    if (this is Signal150411DCHrzReader)
                    {
                        // Combines two byte values as Current + Voltage * 256, wrapped to 16 bits:
                        // Current 0x34 and Voltage 0x12 give 0x1234 = 4660. Both must hold boxed
                        // ushort values, because ToUInt16 unboxes.
                        rd.RealDepth = ToDecimal((ushort)(ToUInt16(rd.Current) + ToUInt16(rd.Voltage) * 256));

                        // Writes one row with ResistType 1: half the difference between a fresh
                        // combined value and the previous RealDepth, e.g. (4661 - 4660) / 2 = 0.5
                        // in decimal.
                        if (cfg.device.name.Contains("Сигнал-150-4.1"))
                        {                            
                            fin.Read(block, 0, PageSize);
                            fin.Seek(-PageSize, SeekOrigin.Current);
                            SetData(block, rd);
                            rd.RealDepth = (Subtract(ToDecimal((ushort)(ToUInt16(rd.Current) + ToUInt16(rd.Voltage) * 256)), ObjectToDecimal(rd.RealDepth)) / 2);

                            rd.Planshet = PlanshetController.PLANSHET_PARAPROD;
                            rd.Voltage = null;
                            rd.PackInt16();
                            PrepareRegData(rd);
                            rd.ResistType = 1;
                            w.WriteRdInt16();
                            w.WriteLasRowPrImp();
                        }
                        else
                        {
                            fin.Read(block, 0, PageSize);
                            fin.Seek(-PageSize, SeekOrigin.Current);
                            SetData(block, rd);

                            // Writes two rows, first with ResistType 0 as a half difference after
                            // rd.TurnBit adjusts Current, then with ResistType 2 as a plain
                            // combined value. Voltage is set to null before each write, so each
                            // SetData must refill it before it is unboxed again.
                            rd.Current = rd.TurnBit((ushort)rd.Current, 2, true);
                            rd.RealDepth = (Subtract(ToDecimal((ushort)(ToUInt16(rd.Current) + ToUInt16(rd.Voltage) * 256)), ObjectToDecimal(rd.RealDepth)) / 2);

                            rd.Planshet = PlanshetController.PLANSHET_PARAPROD;
                            rd.Voltage = null;
                            rd.PackInt16();
                            PrepareRegData(rd);
                            rd.ResistType = 0;
                            w.WriteRdInt16();
                            w.WriteLasRowPrImp();

                            fin.Read(block, 0, PageSize);
                            fin.Seek(-PageSize, SeekOrigin.Current);
                            SetData(block, rd);
                            rd.RealDepth = ToDecimal((ushort)(ToUInt16(rd.Current) + ToUInt16(rd.Voltage) * 256));

                            rd.Planshet = PlanshetController.PLANSHET_PARAPROD;
                            rd.Voltage = null;
                            rd.PackInt16();
                            PrepareRegData(rd);
                            rd.ResistType = 2;
                            w.WriteRdInt16();
                            w.WriteLasRowPrImp();
                        }
                    }
                    else
                    {
                        // PribType 2 writes two Int16 rows per step (ResistType 0, then 1 from
                        // another page read); other types write one with ResistType 0. Both then
                        // write one LAS row.
                        if (PribType == 2)
                        {
                            rd.RealDepth = rd.BitsToVoltage(((ushort)rd.Current));

                            rd.Planshet = PlanshetController.PLANSHET_PARAPROD;
                            rd.Voltage = null;
                            rd.PackInt16();
                            PrepareRegData(rd);
                            rd.ResistType = 0;
                            w.WriteRdInt16();

                            fin.Read(block, 0, PageSize);
                            fin.Seek(-PageSize, SeekOrigin.Current);
                            SetData(block, rd);
                            rd.RealDepth = rd.BitsToVoltage(((ushort)rd.Current));

                            rd.Planshet = PlanshetController.PLANSHET_PARAPROD;
                            rd.Voltage = null;
                            rd.PackInt16();
                            PrepareRegData(rd);
                            rd.ResistType = 1;
                            w.WriteRdInt16();
                        }
                        else
                        {
                            rd.RealDepth = rd.BitsToVoltage(((ushort)rd.Current));

                            rd.Planshet = PlanshetController.PLANSHET_PARAPROD;
                            rd.Voltage = null;
                            rd.PackInt16();
                            PrepareRegData(rd);
                            rd.ResistType = 0;
                            w.WriteRdInt16();
                        }
                        w.WriteLasRowPrImp();
                    }

                    // Runs only for configs with an assembly id other than RgkStandart.
                    if (cfg.asmId != 0 && cfg.asmType != (int)AsmTypes.RgkStandart)
                    {
                        hdr = new HrzHeader() { Start = start.AddSeconds(stepRealDepth), DepthStart = stepRealDepth, DepthEnd = stepRealDepth, Curves = rd.table.Columns.Count - 1, DataBOffset = 0 };
                        short y = 0;
                        // For each j, z is ten times the larger of columns 2j+1 and 2j+2 in row 0,
                        // and y is ten times the last column, both truncated to short. DataBOffset
                        // ends as one more than the last j with z > y, or stays 0. Example: last
                        // column 5.0 gives y = 50, and a pair 4.0 and 6.1 gives z = 61, so
                        // DataBOffset becomes j + 1.
                        for (int j = 0; j < rd.table.Columns.Count - 1; j++)
                        {
                            short z = short.MinValue;
                            for (int k = 0; k < 2; k++)
                                z = Math.Max(z, (short)(10 * Convert.ToDouble(rd.table.Rows[0][j * 2 + 1 + k])));
                            y = (short)(10 * Convert.ToDouble(rd.table.Rows[0][rd.table.Columns.Count - 1]));
                            if (z > y) hdr.DataBOffset = (short)(j + 1);
                        }
                        PrepareRdForInterval(rd);
                        // Each string from GetConditions goes to ConditionTrue; the condition
                        // parameter only decides whether a null-condition call writes regardless.
                        string[] conditions = GetConditions(hdr);
                        bool isCondition = false;
                        if (conditions != null)
                            foreach (string condi in conditions)
                                isCondition |= ConditionTrue(rd, hdr, condi);
                        if (isCondition || condition == null)
                            WriteLas(hdr, new RecSession() { module = cfg.cb, asmId = (UInt16)cfg.asmId, asmType = (MechType)cfg.asmType }, Path.ChangeExtension(rdFile, ".las"), TimeInterval.Seconds, fout, fin);
                    }

                    if (timeInterval == null)
                        break;
                }
                // Closes the writer before the using block disposes both streams.
                w.Close();
            }
        }

        /// <summary>
        /// The default leaves BlockSize, TimeStep and StartTime at whatever they held before
        /// ConvertToRD.
        /// </summary>
        protected virtual void ReadTimes(Stream s)
        { }

        /// <summary>
        /// Widening with no loss: every ushort fits in a decimal exactly.
        /// </summary>
        internal static decimal ToDecimal(ushort a)
        {
            return (decimal)a;
        }

        internal static decimal Subtract(decimal a, decimal b)
        {
            return a - b;
        }

        /// <summary>
        /// Unboxing cast: the object must hold exactly a boxed decimal. A boxed int throws
        /// InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        internal static decimal ObjectToDecimal(object a)
        {
            return (decimal)a;
        }

        /// <summary>
        /// Unboxing cast: only a boxed ushort passes. Other boxed integer types throw
        /// InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        internal static ushort ToUInt16(object a)
        {
            return (ushort)a;
        }
    }
}

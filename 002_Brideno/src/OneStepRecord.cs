/*
 * Reduces the raw samples gathered for one step into one value per channel, merges their acoustic
 * and float arrays, evaluates the planshet's curves, and reads and writes the result in a compact
 * binary form. Samples come in through AddData. CalculateChanels then fills Chanels, AcData,
 * FloatArray, MM, Time and Speed, and CalculateCurves must run after it because curves read
 * Chanels. Several reductions keep their state on the shared ChanelInfo objects (Tag1, Tag2,
 * RKCounterProc), and smoothing keeps its state on each LineCurve's LastValues, so results depend
 * on the order in which records are processed. Only the reduced values are serialized; RawData is
 * never written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;

using Brideno.Parser;
using Brideno.Registration;

namespace Brideno
{
    /// <summary>
    /// The binary format written by Serialize covers DestIndex, Time, Speed, Chanels, CurvesData,
    /// the MM code, AcData and FloatArray, so a record read back by Deserialize has an empty
    /// RawData.
    /// </summary>
    [Serializable]

    public class OneStepRecord : IOneStepRecord
    {
        #region Реализация GetClone
        /// <summary>
        /// Возвращает глибоку копію записи
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OneStepRecord GetClone()
        {
            // Makes a deep copy by a round trip through the record's own binary format, so the
            // clone has no raw samples. Its Time passes through an OLE Automation date double, so
            // it keeps only the precision of that conversion.
            MemoryStream ms = new MemoryStream();
            Serialize(ms);
            // Serialize leaves the stream at its end, so it must be rewound before reading, or
            // Deserialize would read nothing.
            ms.Position = 0;
            return Deserialize(ms);
        }

        #endregion
        #region Поля OneStepRecord
        /// <summary>
        /// Identifies the step; TrueDepth falls back to it when there is no "depth" curve, and it
        /// is the first field in the binary format.
        /// </summary>
        protected Int64 _DestIndex;
        /// <summary>
        /// Holds one reduced value per channel; configured channels are stored under lowercased
        /// names.
        /// </summary>
        Dictionary<string, double> _Chanels;
        protected Dictionary<string, double> _CurvesData;
        /// <summary>
        /// Holds one ushort array per name, taken from the first raw sample that carries that name.
        /// </summary>
        protected Dictionary<string, ushort[]> _AcData;
        protected Dictionary<string, float[]> _FloatArray;

        DateTime _Time;
        Double _Speed;
        MMark _MM;
        /// <summary>
        /// Holds the samples appended by AddData; only CalculateChanels reduces them, and they are
        /// not serialized.
        /// </summary>
        List<RegistredData> _RawData;
        #endregion

        #region Конструктор OneStepRecord
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OneStepRecord(Int64 destIndex)
        {
            // Time starts as the current time; CalculateChanels replaces it with the last sample's
            // time, and Deserialize replaces it with the stored value.
            _Chanels = new Dictionary<string, double>();
            _CurvesData = new Dictionary<string, double>();
            _AcData = new Dictionary<string, ushort[]>();
            _FloatArray = new Dictionary<string, float[]>();
            _Time = DateTime.Now;
            _MM = new MMark();
            _RawData = new List<RegistredData>();
            this._DestIndex = destIndex;
        }
        #endregion

        #region Сбор данных
        static double calcTime = 0;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddData(RegistredData data)
        {
            // Appends without checks, so duplicate samples are kept and counted twice in every
            // average.
            RawData.Add(data);
        }
        #endregion

        #region Реализация OneStepRecord
        public Int64 DestIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _DestIndex; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _DestIndex = value; }
        }
        public float[] DataArray
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Holds the channel values without their keys, in the dictionary's enumeration
                // order, so callers need that same order to map them back; each double is narrowed
                // to float.
                float[] chanels = new float[this.Chanels.Count];
                int k = 0;
                foreach (var v in this.Chanels.Values)
                {
                    chanels[k] = (float)v;
                    k++;
                }
                return chanels;
            }
        }

        /// <summary>
        /// Reads the flags that ExtractMM rebuilds from the raw samples on each CalculateChanels
        /// call.
        /// </summary>
        public int MMCode {[MethodImpl(MethodImplOptions.NoInlining)] get { return MM.Code; } }

        public Dictionary<string, double> Chanels
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._Chanels; }
        }
        public Dictionary<string, double> CurvesData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._CurvesData; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._CurvesData = value; }
        }
        public Dictionary<string, ushort[]> AcData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._AcData; }
        }
        public Dictionary<string, float[]> FloatArray
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._FloatArray; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _FloatArray = value; }
        }
        public DateTime Time
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._Time; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._Time = value; }
        }
        public double Speed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._Speed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._Speed = value; }
        }
        public MMark MM
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._MM; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._MM = value; }
        }


        public List<RegistredData> RawData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._RawData; }
        }
        #endregion

        #region Дополнительные свойства и методы
        /// <summary>
        /// Reads the "depth" curve value cast to long, which truncates toward zero (1234.9 gives
        /// 1234); with no such curve, DestIndex is returned. The setter writes into CurvesData, so
        /// a set depth is serialized along with the curves.
        /// </summary>
        public Int64 TrueDepth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (CurvesData.ContainsKey("depth"))
                    return (long)CurvesData["depth"];
                else
                    return DestIndex;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { CurvesData["depth"] = value; }
        }
        /// <summary>
        /// Returns 0 rather than NaN when no "sk_time" channel was produced.
        /// </summary>
        public double TimeSec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!Chanels.ContainsKey("sk_time"))
                    return 0;
                else
                    return Chanels["sk_time"];
            }
        }
        /// <summary>
        /// Builds a fresh flag set, so flags from an earlier calculation do not carry over. Each of
        /// the four flags is set if any raw sample has it, and no other part of the samples' marks
        /// is copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractMM()
        {
            MM = new MMark();
            foreach (RegistredData d in this.RawData)
            {
                if (d.MM.Window)
                    MM.Window = true;
                if (d.MM.Error)
                    MM.Error = true;
                if (d.MM.MMPresent)
                    MM.MMPresent = true;
                if (d.MM.IsManual)
                    MM.IsManual = true;
            }
        }
        #endregion

        #region По холловским датчикам
        /// <summary>
        /// Averages an angle-like channel with period l parsed from ExtraParams (current culture),
        /// so values across the wrap point are not averaged to the middle. With l = 360 and samples
        /// 350 and 20, the 20 becomes 380, the mean is 365, and it folds back to 5. The result lies
        /// in 0..l inclusive, so 350 and 10 give 360, not 0. NaN is returned when ExtraParams is
        /// null or unparsable, or when there are no non-NaN samples.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        double CalcInkl(ChanelInfo ch, List<RegistredData> RawData)
        {
            double l = 0;
            if (ch.ExtraParams != null)
            {
                if (double.TryParse(ch.ExtraParams, out l))
                {
                    List<double> before = new List<double>();
                    foreach (RegistredData d in RawData)
                    {
                        if (d.Chanels.ContainsKey(ch.ChanelName))
                            if (!Double.IsNaN(d.Chanels[ch.ChanelName]))
                                before.Add(d.Chanels[ch.ChanelName]);
                    }
                    if (before.Count > 0)
                    {
                        double start = before[0];
                        List<double> aft = new List<double>();
                        aft.Add(start);
                        for (int i = 1; i < before.Count; i++)
                        {
                            double curr = before[i];
                            // Shifts each sample by whole periods until it lies within half a
                            // period of the first one.
                            while (curr - start > l / 2)
                                curr -= l;
                            while (curr - start < -l / 2)
                                curr += l;
                            aft.Add(curr);
                        }

                        double result = aft.Average();
                        while (result < 0)
                            result += l;
                        while (result > l)
                            result -= l;
                        return result;
                    }
                }
            }
            return Double.NaN;
        }
        #endregion

        #region По телу
        /// <summary>
        /// Averages this step's samples over an even count, using the last value of the previous
        /// step stored in Tag1 as a double. A single value v with a stored value p becomes the pair
        /// p, v. An odd count above one drops the oldest, so a, b, c averages b and c. NaN samples
        /// are not filtered out here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        double CalcEven(ChanelInfo ch, List<RegistredData> RawData)
        {
            Stat chVals = new Stat();
            foreach (RegistredData d in RawData)
            {
                if (d.Chanels.ContainsKey(ch.ChanelName))
                    chVals.Add(d.Chanels[ch.ChanelName]);
            }
            if (chVals.Count == 0)
                return double.NaN;
            double sttValue = double.NaN;
            if (ch.Tag1 is double)
                sttValue = (double)ch.Tag1;

            // Prepends only when a stored previous value exists; otherwise the single value is
            // averaged alone.
            if (chVals.Count == 1 && !double.IsNaN(sttValue))
                chVals.Insert(0, sttValue);
            if (chVals.Count > 1 && chVals.Count % 2 != 0)
                chVals.RemoveAt(0);
            // Stores the last value as the previous value for the next record's call.
            if (chVals.Count > 0)
                ch.Tag1 = chVals[chVals.Count - 1];
            return chVals.Avg;
        }

        /// <summary>
        /// Keeps a sliding window of the last count values in Tag1 as a Stat, so the window spans
        /// calls and records for this channel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        double CalcMovingAvg(ChanelInfo ch, double val, int count)
        {
            Stat chVals=null;
            chVals = ch.Tag1 as Stat;
            if (chVals == null)
                ch.Tag1 = chVals = new Stat();
            chVals.Add(val);
            while (chVals.Count > count)
                chVals.RemoveAt(0);
            // A null ExtraParams counts as not containing "wo_cut". The trimmed mean is used only when it contains
            // "wo_cut" and the window holds at least three values; for a window of three or more
            // that is still filling, NaN is returned instead.
            if (ch.ExtraParams == null || !ch.ExtraParams.Contains("wo_cut"))
                return chVals.Avg;
            if (count < 3)
                return chVals.Avg;
            if (chVals.Count >= 3)
            {
                // List.Remove deletes only the first occurrence, so a single maximum and a single
                // minimum go: the window 5, 1, 9, 3 loses 9 and 1 and averages to 4.
                List<double> avg = new List<double>(chVals);
                avg.Remove(chVals.Max);
                avg.Remove(chVals.Min);
                return avg.Average();
            }
            return double.NaN;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        double CalcMovingAvg(ChanelInfo ch, List<RegistredData> RawData)
        {
            // The window size comes from ch.Tau, or 0 when Tau is not set.
            int wo_cut = ch.Tau.HasValue ? ch.Tau.Value : 0;
            List<double> vals = new List<double>();
            // Pushes each non-NaN sample into the window in turn, and the result is the mean of
            // the window averages after each push. A NaN from a trimmed window that is still
            // filling makes the whole result NaN, since Average propagates it.
            foreach (RegistredData d in RawData)
            {
                if (d.Chanels.ContainsKey(ch.ChanelName))
                    if (!Double.IsNaN(d.Chanels[ch.ChanelName]))
                        vals.Add(CalcMovingAvg(ch, d.Chanels[ch.ChanelName], wo_cut));
            }

            if (vals.Count > 0)
                return vals.Average();
            else
                return Double.NaN;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        double CalcDiffByCounter(ChanelInfo ch, List<RegistredData> RawData)
        {
            // The counter processor is created on the channel once and activated once, then kept
            // across records; each call feeds it this step's samples and returns its current
            // value.
            if (ch.RKCounterProc == null)
                ch.RKCounterProc = new RKCounterProc();
            RKCounterProc proc = ch.RKCounterProc;

            if (!proc.Activated)
                proc.Activate(ch);

            proc.AddValues(ch, RawData);
            return proc.CurrentValue;
        }

        /// <summary>
        /// Returns the mean without the single value whose removal shifts the mean most, which is
        /// the value farthest from the mean. For 1, 2, 10 the overall mean is 4.33: dropping 1
        /// gives 6 (shift 1.67), dropping 2 gives 5.5 (shift 1.17), and dropping 10 gives 1.5
        /// (shift 2.83), so 1.5 is returned. Fewer than three values are averaged plainly; an empty
        /// array gives NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        double CalcAvgException(double[] data)
        {
            if (data.Length == 0)
                return Double.NaN;

            if (data.Length < 3)
                return data.Average();
            double result = double.NaN;
            double avg = double.MinValue;
            double[] dev = new double[data.Length];
            for (int k = 0; k < data.Length; k++)
            {
                List<double> listVals = new List<double>(data);
                listVals.RemoveAt(k);
                double localavg = Math.Abs(data.Average()-listVals.Average());
                // The strict comparison keeps the first value on ties; avg starts at MinValue, so
                // the first pass always sets result.
                if (localavg > avg)
                {
                    avg = localavg;
                    result = listVals.Average();
                }
            }
            return result;
        }

        #endregion

        #region Расчет каналов
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CalculateChanels(PriborConfig cfg, Planshet plt)
        {
            // Uses the configuration's channel list and its DeviceCicle as the default cycle.
            CalculateChanels(cfg.Chanels, cfg.DeviceCicle, plt);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CalculateChanels(ChanelInfoCollection col, double defaultCicle, Planshet plt)
        {
            #region Амплитуды и акустика
            // The flags are rebuilt before the empty check, so they are reset even with no
            // samples. In that case only Time changes, and Chanels and the arrays keep their
            // earlier contents.
            ExtractMM();
            if (RawData.Count == 0)
            {
                Time = DateTime.Now;
                return;
            }
            // Time becomes the last sample's time, and Speed the mean of all samples' speeds.
            Time = RawData[RawData.Count - 1].Time;
            Speed = RawData.Average(d => d.Speed);
            _AcData = new Dictionary<string, ushort[]>();
            _FloatArray = new Dictionary<string, float[]>();
            // FloatArray starts as a copy of the first sample's arrays that reports new data; the
            // other samples only add names that are missing.
            RegistredData firstWind = RawData.FirstOrDefault(r => r.HasNewData);
            if (firstWind != null)
                _FloatArray = new Dictionary<string, float[]>(firstWind.FloatArray);

            if (plt != null)
            {
                // Each spectrum already present is replaced by the element-wise sum over every
                // sample that has it, divided by that count unless SumOnSK is set. Samples [2,4]
                // and [4,8] give [3,6], or [6,12] when SumOnSK is set. The count is at least one,
                // because the name came from a sample in RawData, and each sample's array must
                // hold at least SpectrLength elements.
                foreach (Spectr spec in plt.Spectrs)
                {
                    if (!_FloatArray.ContainsKey(spec.Name))
                        continue;
                    int count = 0;
                    float[] vals = new float[spec.SpectrLength];
                    for (int k = 0; k < RawData.Count; k++)
                    {
                        if (!RawData[k].FloatArray.ContainsKey(spec.Name))
                            continue;
                        count++;
                        for (int i = 0; i < vals.Length; i++)
                            vals[i] += RawData[k].FloatArray[spec.Name][i];
                    }
                    if (!spec.SumOnSK)
                    {
                        for (int i = 0; i < vals.Length; i++)
                            vals[i] /= count;
                    }
                    this._FloatArray[spec.Name] = vals;
                }
            }

            // Any array name not yet present takes the first sample's array, so spectra averaged
            // above are not overwritten.
            foreach (RegistredData v in RawData)
            {
                foreach (string key in v.AcData.Keys)
                {
                    Console.WriteLine(key);
                    if (!AcData.ContainsKey(key))
                        _AcData.Add(key, v.AcData[key]);
                }

                foreach (string key in v.FloatArray.Keys)
                {
                    if (!FloatArray.ContainsKey(key))
                        FloatArray.Add(key, v.FloatArray[key]);
                }
            }
            #endregion

            // Rebuilds the channels from scratch. Each configured channel reads its samples under
            // its lowercased name, NaN samples included, and gets NaN when no sample has it.
            this.Chanels.Clear();
            double value;
            foreach (ChanelInfo ch in col)
            {
                var vals = RawData.Where(a => a.Chanels.ContainsKey(ch.ChanelName.ToLower())).Select(a => a.Chanels[ch.ChanelName.ToLower()]).ToList();
                value = Double.NaN;
                if (vals.Count() <= 0)
                {
                    this.Chanels[ch.ChanelName.ToLower()] = value;
                    continue;
                }


                switch (ch.ProcessingType)
                {
                    case ProcessingType.Val:
                        value = vals.First();
                        break;
                    case ProcessingType.Average:
                        value = vals.Average();
                        break;
                    case ProcessingType.AbsMaximum:
                        // AbsMaximum keeps the sign of the value with the largest magnitude: -5
                        // and 3 give -5.
                        value = vals[0];
                        foreach(double d in vals)
                            if(Math.Abs(d)>Math.Abs(value))
                                value = d;
                        break;
                    case ProcessingType.Tau:
                        value = vals.Average();
                        break;
                    case ProcessingType.AverageExeption:
                        value = CalcAvgException(vals.ToArray());
                        break;
                    case ProcessingType.Delay:
                        value = vals.First();
                        break;
                    case ProcessingType.Sum:
                        value = this.RawData.Where(a => a.Chanels.ContainsKey(ch.ChanelName.ToLower())).Select(a=>a.Chanels[ch.ChanelName.ToLower()]).Sum();
                        break;
                    case ProcessingType.TauFloat:
                        value = CalcTauFloat(ch, RawData, defaultCicle);
                        break;
                    case ProcessingType.NoTau:
                        // Converts a mean count per cycle into a per-minute rate: a mean of 10
                        // with a 500 cycle gives 10 / 500 * 60000 = 1200.
                        value = vals.Average() / defaultCicle * 1000 * 60;
                        break;
                    case ProcessingType.Maximum:
                        value = vals.Max();
                        break;
                    case ProcessingType.Even:
                        value = CalcEven(ch, RawData);
                        break;
                    case ProcessingType.MovingAvg:
                        value = CalcMovingAvg(ch, RawData);
                        break;
                    case ProcessingType.MovingAvgAcum:
                        value = vals.Average();
                        break;
                    case ProcessingType.Minimum:
                        value = vals.Min();
                        break;
                    case ProcessingType.DiffByCounter:
                        value = CalcDiffByCounter(ch, RawData);
                        break;
                    // Counter and Sk_Osr, like unlisted types, store NaN here.
                    case ProcessingType.Counter:
                        break;
                    case ProcessingType.Sk_Osr:
                        break;
                    case ProcessingType.Inkl:
                        // The helper methods used by TauFloat, Even, MovingAvg and Inkl look the
                        // channel up under the name they use themselves, not under the lowercased
                        // key.
                        value = CalcInkl(ch, RawData);
                        break;
                    default:
                        break;
                }

                this.Chanels[ch.ChanelName.ToLower()] = value;
            }

            // Channels found in samples but not configured get a plain average under their
            // original key. The check lowercases the key first, so "Temp" is skipped when "temp"
            // is configured.
            var groups = RawData.SelectMany(rd => rd.Chanels).Where(k => !Chanels.ContainsKey(k.Key.ToLower())).GroupBy(k => k.Key);
            foreach (var group in groups)
                this.Chanels[group.Key] = group.Select(kvp => kvp.Value).Average();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        double CalcTauFloat(ChanelInfo ch, List<RegistredData> rawData, double defaultCicle)
        {
            // Returns NaN when TauValue is 0. Otherwise the cycle for each sample is ch.Cicle or
            // the default, replaced by that sample's value of the channel named in ExtraParams
            // (trimmed, lowercased) when present. The result averages the non-NaN rolling rates of
            // all samples.
            double val = ch.TauValue;
            string secondChanel = "";
            if (ch.ExtraParams != null)
                secondChanel = ch.ExtraParams.ToLower().Trim();
            if (val != 0)
            {
                List<double> values = new List<double>();
                foreach (RegistredData d in rawData)
                {
                    if (d.Chanels.ContainsKey(ch.Name))
                    {
                        double cicle = ch.Cicle.HasValue ? ch.Cicle.Value : defaultCicle;
                        if (secondChanel.Length > 0 && d.Chanels.ContainsKey(secondChanel))
                            cicle = d.Chanels[secondChanel];
                        double chVal = CalcTauFloat(ch, val, d.Chanels[ch.Name], cicle);
                        if (!Double.IsNaN(chVal))
                            values.Add(chVal);
                    }
                }

                if (values.Count > 0)
                    return values.Average();
            }
            return double.NaN;
        }
        /// <summary>
        /// Keeps impulse counts in Tag1 and time intervals in Tag2 across calls, one of each per
        /// call. The oldest intervals are dropped while their sum exceeds tauVal, and the counts
        /// are trimmed from the oldest side to the same length. With tau 1000, intervals 400, 400,
        /// 400 and counts 3, 5, 4, the window keeps 5 and 4 over 800, giving 9 / 800 * 60000 = 675.
        /// A single interval above tau empties both lists and gives NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        double CalcTauFloat(ChanelInfo ch, double tauVal, double impCount, double timeInterval)
        {
            List<double> impVals = ch.Tag1 as List<double>;
            List<double> timeVals = ch.Tag2 as List<double>;
            if (ch.Tag1 == null)
                ch.Tag1 = impVals = new List<double>();
            impVals.Add(impCount);
            if (ch.Tag2 == null)
                ch.Tag2 = timeVals = new List<double>();
            timeVals.Add(timeInterval);

            while (timeVals.Count > 0 && timeVals.Sum() > tauVal)
                timeVals.RemoveAt(0);
            while (impVals.Count > timeVals.Count)
                impVals.RemoveAt(0);
            if (impVals.Count == 0 || timeVals.Count == 0)
                return double.NaN;
            return impVals.Sum() / timeVals.Sum() * 1000 * 60;
        }
        #endregion

        #region Расчет кривых
        /// <summary>
        /// A single parser instance is shared by every record.
        /// </summary>
        static readonly Brideno.Parser.ExpressionParser Parser = new ExpressionParser();
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CalculateCurves(Planshet planshet)
        {
            // Curves start from a copy of the channels and run in descending CalcQueue. A curve
            // with a SaveChanel writes its value both into the variables for later curves and into
            // Chanels, so higher-queue curves can feed lower ones.
            this._CurvesData = new Dictionary<string, double>();
            Dictionary<string, double> mainCurvesVars = new Dictionary<string, double>(this.Chanels);
            foreach (LineCurve curve in planshet.LineCurves.OrderByDescending(cur => cur.CalcQueue).ToList())
            {
                Dictionary<string, double> curveVariables = new Dictionary<string, double>();
                try
                {
                    double value = CalculateExpression(curve, mainCurvesVars, curveVariables);
                    if (curve.Calibration != null && curve.CalibratonEnabled && curve.Calibration.Enabled)
                        value = curve.Calibration.CalculateValue(value);
                    // LastValues lives on the curve across records. With 5 points and 1 removal,
                    // the window 3, NaN, 7, 1, 9 drops the NaN, sorts to 1, 3, 7, 9, trims both
                    // ends and averages 3 and 7 to 5. Trimming stops once fewer than three values
                    // remain.
                    if (curve.SmoothingPointsCount > 1)
                    {
                        curve.LastValues.Add(value);
                        while (curve.LastValues.Count > curve.SmoothingPointsCount)
                            curve.LastValues.RemoveAt(0);
                        var vals = curve.LastValues.Where(d => !Double.IsNaN(d)).ToList();
                        for (int i = 0; i < curve.SmoothingPointsRemoveCount; i++)
                        {
                            vals.Sort();
                            if (vals.Count < 3)
                                break;
                            vals.RemoveAt(vals.Count - 1);
                            vals.RemoveAt(0);
                        }
                        if (vals.Count > 0)
                            value = vals.Average();
                        else
                            value = Double.NaN;
                    }
                    CurvesData[curve.Name] = value;
                    if (curve.SaveChanel != String.Empty)
                    {
                        mainCurvesVars[curve.SaveChanel.ToLower()] = value;
                        this.Chanels[curve.SaveChanel.ToLower()] = value;
                    }
                }
                catch (Exception e)
                {
                    // A failed curve is recorded on the curve, and its entry in CurvesData is not
                    // set for this record.
                    curve.AddError("Ошибка при расчете кривой: " + e.Message);
                }
                finally
                {
                    // Helper variables are copied even when the curve failed, so those computed
                    // before the failure are still stored.
                    foreach (string s in curveVariables.Keys)
                        CurvesData[s] = curveVariables[s];
                }
            }
            return;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static double CalculateExpression(LineCurve curve, Dictionary<string, double> chanels, Dictionary<string, double> curveVaribles)
        {
            // Constants override channels of the same lowercased name. Each "name = expr" line is
            // split at its first '=' and evaluated in order, so later lines see earlier results.
            // Lines without '=' are skipped, and a failing line is logged and skipped. A line "k =
            // a*2" on curve "gr" is stored as var_gr_k. The main expression is trimmed but not
            // lowercased.
            Dictionary<string, double> chDict = new Dictionary<string, double>(chanels);
            foreach (Constant c in curve.Constants.Collection)
                chDict[c.Name.ToLower()] = c.Value;
            foreach (string str in curve.AdditionalExpressions)
            {
                try
                {
                    var arrvars = str.Trim(new char[] { '\r', '\n', ' ' }).Split(new char[] { '=' }, 2);
                    if (arrvars.Length != 2)
                        continue;
                    String varName = arrvars[0].Trim().ToLower();
                    String expr = arrvars[1].Trim().ToLower();
                    double value = Parser.Parse(expr, chDict);
                    curveVaribles["var_" + curve.Name.ToLower() + "_" + varName.ToLower()] = value;
                    chDict[varName] = value;
                }
                catch(Exception e)
                {
                    curve.AddError("Ошибка при расчете кривой: " + e.Message);
                }
            }
            return Parser.Parse(curve.Expression.Trim(), chDict);
        }
        #endregion

        #region Сериализация и десериализация
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OneStepRecord Deserialize(Stream s)
        {
            // The reader is not disposed, so the stream stays open for the caller.
            return Deserialize(new BinaryReader(s));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OneStepRecord Deserialize(BinaryReader br)
        {
            // Reads fields in exactly the order Serialize(BinaryWriter) writes them. A duplicate
            // channel name keeps its first value, while a duplicate curve name makes
            // Dictionary.Add throw.
            OneStepRecord result = new OneStepRecord(br.ReadInt64());
            result.Time = DateTime.FromOADate(br.ReadDouble());
            result.Speed = br.ReadDouble();
            int i, len, lenFloat;
            string key;
            double val;
            len = br.ReadInt32();
            for (i = 0; i < len; i++)
            {
                key = br.ReadString();
                val = br.ReadDouble();
                if (result.Chanels.ContainsKey(key))
                    continue;
                result.Chanels.Add(key, val);
            }
            len = br.ReadInt32();
            for (i = 0; i < len; i++)
            {
                string name = br.ReadString();
                double val2 = br.ReadDouble();
                result.CurvesData.Add(name, val2);
            }
            // The flags are rebuilt from the single integer code written by Serialize.
            result.MM = new MMark(br.ReadInt32());
            // Both array counts are UInt16 values read together before either section, matching
            // the writer.
            len = br.ReadUInt16();
            lenFloat = br.ReadUInt16();
            for (i = 0; i < len; i++)
            {
                string name = br.ReadString();
                int lenach = br.ReadInt32();
                ushort[] ac = ArrayExtentions.ReadArrayUint16(br, lenach);
                result.AcData.Add(name, ac);
            }

            for (i = 0; i < lenFloat; i++)
            {
                string name = br.ReadString();
                int lenach = br.ReadInt32();
                float[] ac = new float[lenach];
                for (int k = 0; k < lenach; k++)
                    ac[k] = br.ReadSingle();
                result.FloatArray.Add(name, ac);
            }

            return result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Serialize(Stream s)
        {
            Serialize(new BinaryWriter(s));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static public long CalculateRecordSize(Planshet plt, PriborConfig cfg)
        {
            // Estimates a record's size by running the full pipeline on one synthetic sample built
            // from zeroed buffers. This also feeds that sample into the shared per-channel state
            // and the curves' smoothing windows.
            RegData sampleData = new RegData(new UInt16[16], new UInt16[100000]);

            OneStepRecord osr = new OneStepRecord(0);
            osr.AddData(new RegistredData(sampleData, cfg, plt));
            osr.CalculateChanels(cfg, plt);
            osr.CalculateCurves(plt);
                
            return osr.CalculateSize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Int64 CalculateSize()
        {
            // The stream position after writing equals the number of bytes serialized.
            MemoryStream t = new MemoryStream();
            Serialize(t);
            return t.Position;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Serialize(BinaryWriter bw)
        {
            // Layout: Int64 index, OADate double time, double speed, Int32 count with name/double
            // pairs for channels and then for curves, Int32 code, two UInt16 counts, then AcData
            // and FloatArray entries as name, Int32 length and the elements. Strings carry
            // BinaryWriter's length prefix. The UInt16 counts limit each array dictionary to 65535
            // entries.
            bw.Write(DestIndex);
            bw.Write(Time.ToOADate());
            bw.Write(Speed);
            bw.Write(Chanels.Count);
            foreach (string name in Chanels.Keys)
            {
                bw.Write(name);
                bw.Write(Chanels[name]);
            }
            bw.Write(CurvesData.Count);
            foreach (string name in CurvesData.Keys)
            {
                bw.Write(name);
                bw.Write(CurvesData[name]);
            }
            bw.Write(MM.Code);
            bw.Write((UInt16)AcData.Count);
            bw.Write((UInt16)FloatArray.Count);
            foreach (string name in AcData.Keys)
            {
                bw.Write(name);
                ushort[] ac = AcData[name];
                bw.Write(ac.Length);
                ArrayExtentions.FastWrite(ac, bw);
            }
            foreach (string name in FloatArray.Keys)
            {
                bw.Write(name);
                float[] ac = FloatArray[name];
                bw.Write(ac.Length);
                for (int i = 0; i < ac.Length; i++)
                    bw.Write(ac[i]);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Shows the index and the raw sample count, such as "120 - 4"; a deserialized record
            // always shows 0.
            return DestIndex.ToString() + " - " + RawData.Count.ToString();
        }
        #endregion
    }
}

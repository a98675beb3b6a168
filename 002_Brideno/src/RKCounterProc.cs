/*
 * Turns a stream of paired readings, a wrapping counter and a wrapping running total, into a rate
 * stored in CurrentValue. Activate must run first: it sets the wrap limits, the window length in
 * counter ticks and the channel names from a ChanelInfo. AddValues with registered data picks out
 * usable readings and passes each to the numeric overload. That overload drops repeats and small
 * backward steps, appends the rest to a sliding window, trims it in TrimSamples and recomputes the
 * rate in Calculate. The window and the last accepted reading are instance state that these
 * methods share.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;


namespace Brideno
{
    public class RKCounterProc
    {
        /// <summary>
        /// One accepted reading: the counter, the running total and the cycle length that goes with
        /// it.
        /// </summary>
        class CounterSample
        {
            public uint Counter { get; set; }
            public uint Value { get; set; }
            public double RealCicle { get; set; }
        }

        /// <summary>
        /// Sliding window of accepted readings, oldest first; Calculate uses its first and last
        /// entries and counts the wraps between neighbours.
        /// </summary>
        System.Collections.Generic.List<CounterSample> samples;
        bool activated;
        public bool Activated
        {
            get { return activated; }
            set
            {
                activated = value;
            }
        }
        /// <summary>
        /// Largest counter value before it wraps to zero; Calculate corrects each wrap by adding
        /// MaxCounter + 1.
        /// </summary>
        uint maxCounter;
        public uint MaxCounter
        {
            get { return maxCounter; }
            set
            {
                maxCounter = value;
            }
        }
        uint maxValue;
        public uint MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
            }
        }
        /// <summary>
        /// Window length in counter ticks; TrimSamples keeps just enough samples to span more than
        /// this.
        /// </summary>
        uint tauCounter;
        public uint TauCounter
        {
            get { return tauCounter; }
            set
            {
                tauCounter = value;
            }
        }
        string counterName;
        public string CounterName
        {
            get { return counterName; }
            set
            {
                counterName = value;
            }
        }
        int cicle;
        public int Cicle
        {
            get { return cicle; }
            set
            {
                cicle = value;
            }
        }
        string realCicleName;
        public string RealCicleName
        {
            get { return realCicleName; }
            set
            {
                realCicleName = value;
            }
        }
        /// <summary>
        /// Result of the latest Calculate; it stays unchanged while the window holds fewer than two
        /// samples.
        /// </summary>
        double currentValue;
        public double CurrentValue
        {
            get { return currentValue; }
            set
            {
                currentValue = value;
            }
        }
        /// <summary>
        /// True until the first reading arrives, which only seeds lastCounter and lastValue.
        /// </summary>
        bool firstValue;
        /// <summary>
        /// Last accepted reading, updated only when a sample is kept, so a dropped reading leaves
        /// the older baseline in place.
        /// </summary>
        uint lastCounter;
        uint lastValue;
        /// <summary>
        /// When true, CurrentValue is the raw change in the total per counter tick, with no cycle
        /// scaling.
        /// </summary>
        bool noImp;
        public bool NoImp
        {
            get { return noImp; }
            set
            {
                noImp = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Activate(ChanelInfo ch)
        {
            // Defaults of 120 and 3000 apply when the channel gives no cycle or tau.
            var cicleValue = 120;
            var r = ch.Cicle;
            if (r.HasValue)
            {
                cicleValue = r.Value;
            }
            var period = 3000;
            r = ch.Tau;
            if (r.HasValue)
            {
                period = r.Value;
            }
            uint counterMax = 255, valueMax = 65535;
            // Integer division, so the defaults give 3000 / 120 = 25 ticks and any remainder is
            // dropped.
            var tau = (uint)(period / cicleValue);
            string counterChanel = null;
            string realCicleChanel = null;
            // ExtraParams is read as key=value pairs separated by semicolons. Keys and values are
            // trimmed and lowercased, so the stored channel names are lowercase, and entries
            // without exactly two parts are skipped.
            foreach (var item in ch.ExtraParams.Split(';'))
            {
                var pair = item.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (pair.Length != 2) { continue; }
                var key = pair[0].Trim().ToLower();
                var val = pair[1].Trim().ToLower();
                if (key == "counter")
                {
                    // Parsed as hex, so counter=FF gives 255; a value that fails to parse leaves
                    // the default.
                    try
                    {
                        counterMax = Convert.ToUInt32(val, 16);
                    }
                    catch { }
                }
                else if (key == "maxcounter")
                {
                    try
                    {
                        valueMax = Convert.ToUInt32(val, 16);
                    }
                    catch { }
                }
                else if (key == "countername")
                {
                    counterChanel = val;
                }
                else if (key == "realcicle")
                {
                    realCicleChanel = val;
                }
                else if (key == "noimp")
                {
                    NoImp = val == "true";
                }
            }
            MaxCounter = counterMax;
            MaxValue = valueMax;
            CounterName = counterChanel;
            RealCicleName = realCicleChanel;
            TauCounter = tau;
            Cicle = cicleValue;
            Activated = true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddValues(ChanelInfo ch, List<RegistredData> RawData)
        {
            foreach (var rd in RawData)
            {
                // A record is used only when it has new data and both the value channel and the
                // counter channel are present and not NaN.
                if (!rd.HasNewData) continue;
                if (!rd.Chanels.ContainsKey(ch.ChanelName)) continue;
                if (double.IsNaN(rd.Chanels[ch.ChanelName])) continue;
                if (!rd.Chanels.ContainsKey(CounterName)) continue;
                if (double.IsNaN(rd.Chanels[CounterName])) continue;
                // The cycle channel replaces the configured cycle only when it is present and
                // nonzero, so a zero reading falls back to Cicle.
                var cicle = (double)Cicle;
                if (RealCicleName != null)
                {
                    if (rd.Chanels.ContainsKey(RealCicleName))
                    {
                        if (rd.Chanels[RealCicleName] != 0)
                        {
                            cicle = rd.Chanels[RealCicleName];
                        }
                    }
                }
                // The casts to uint drop any fractional part.
                var cnt = (uint)rd.Chanels[CounterName];
                var val = (uint)rd.Chanels[ch.ChanelName];
                AddValues(cnt, val, cicle);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddValues(uint cnt, uint val, double realCicle)
        {
            if (firstValue)
            {
                lastCounter = cnt;
                lastValue = val;
                firstValue = false;
                return;
            }

            // A counter that did not advance, or stepped back by at most half its range, is taken
            // as a repeated reading and ignored. With MaxCounter 255, going from 200 to 200 is
            // dropped, but going from 250 to 3 is a step back of 247 and is kept as a wrap.
            if (cnt <= lastCounter && lastCounter - cnt <= MaxCounter / 2)
            {
                return;
            }

            // A total that stepped back by at most half its range is dropped the same way; an
            // unchanged total is kept, so a counter advancing with no consumption gives a rate of 0.
            if (val < lastValue && lastValue - val <= MaxValue / 2)
            {
                return;
            }

            {
                var vl = new CounterSample();
                vl.Counter = cnt;
                vl.Value = val;
                vl.RealCicle = realCicle;
                samples.Add(vl);
            }

            // Trimming runs before calculating so that the rate covers only the latest tau window.
            TrimSamples();
            Calculate();
            lastCounter = cnt;
            lastValue = val;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void TrimSamples()
        {
            CounterSample removed = null;
            // At least two samples are always kept. An end counter below the start counter is
            // treated as one wrap, which adds MaxCounter.
            while (samples.Count > 2)
            {
                var b = samples[0].Counter;
                var v = samples[samples.Count - 1].Counter;
                if (v < b)
                {
                    // Переход через цикл счётчика
                    v += MaxCounter;
                }
                if (v - b <= TauCounter) break;
                removed = samples[0];
                samples.RemoveAt(0);
            }
            if (removed != null)
            {
                // The last dropped sample is put back, so the window spans slightly more than
                // TauCounter instead of less. With tau 25 and counters 10, 20, 30, 40: 10 is
                // dropped because the span is 30, the span from 20 to 40 fits, and then 10 is
                // restored.
                samples.Insert(0, removed);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Calculate()
        {
            // Счётчики
            if (samples.Count < 2) return;
            var CntB = samples[0].Counter;
            var CntE = samples[samples.Count - 1].Counter;
            var CntCE = 0; // Циклы
            // Each drop between neighbours counts as one wrap. With MaxCounter 255 and counters
            // 250 then 5, the end becomes 5 + 256 = 261, so the tick delta is 11.
            for (int i = 1; i < samples.Count; i++)
            {
                if (samples[i].Counter < samples[i - 1].Counter)
                {
                    // Переход через цикл счётчика
                    CntCE++;
                };
            }
            CntE = (uint)(CntE + (MaxCounter + 1) * CntCE);

            // Значения
            var ValB = samples[0].Value;
            var ValE = samples[samples.Count - 1].Value;
            var ValCE = 0; // Циклы
            // The running total gets the same wrap correction, using MaxValue + 1.
            for (int i = 1; i < samples.Count; i++)
            {
                if (samples[i].Value < samples[i - 1].Value)
                {
                    // Переход через цикл значений
                    ValCE++;
                };
            }
            ValE = (uint)(ValE + (MaxValue + 1) * ValCE);

            // Изменение
            var Summ = (ValE - ValB) / (double)(CntE - CntB);
            // Summ is the change in the total per counter tick; a change of 110 over 11 ticks
            // gives 10.
            if (NoImp)
            {
                CurrentValue = Summ;
            }
            else
            {
                // The rate is scaled by the mean cycle over the window: a Summ of 10 with a mean
                // cycle of 120 gives 10 * 1000 / 120 * 60 = 5000.
                var PrevSumm = samples.Sum(v => v.RealCicle) / samples.Count;
                CurrentValue = Summ * 1000.0 / PrevSumm * 60.0;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RKCounterProc()
        {
            // The window starts empty, and the first reading only sets the baseline.
            samples = new System.Collections.Generic.List<CounterSample>();
            firstValue = true;
        }
    }
}

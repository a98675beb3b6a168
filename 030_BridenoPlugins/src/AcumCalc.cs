/*
 * Turns raw counter channels that wrap at a mask into per-sample increments, averaged over a short
 * window. AcumCalc keeps the previous reading and counts the unchanged samples before each change;
 * it returns the change, holds or extrapolates it while the counter is still, and drops to 0 after
 * a long idle. Agat10 holds one instance per channel and, after each channel calculation,
 * overwrites that channel with its instance's result.
 */
using System.Collections.Generic;

namespace Brideno.Plugins
{
    public class AcumCalc
    {
        /// <summary>
        /// While set, the next change returns 0 instead of its difference; a long idle re-arms it
        /// when Reset is true.
        /// </summary>
        bool First = true;

        public bool GrowTime
        {
            get;
            set;
        }

        public double TimeConst = 312;

        /// <summary>
        /// -1 marks that no reading has been seen yet; the first reading then yields a difference
        /// of 0 and counts as an unchanged sample.
        /// </summary>
        double PrevValueAbs = -1;
        double PrevValue = 0;

        double ZeroCount = 0;
        double prevZeroCount = 0;

        public string Name
        {
            get;
            set;
        }

        public int Mask
        {
            get;
            set;
        }

        public int MaxZeroCount
        {
            get;
            set;
        }

        public int TauCount
        {
            get;
            set;
        }

        public bool Reset
        {
            get;
            set;
        }



        /// <summary>
        /// Adds an increment only when newData is true, then removes entries from the front until
        /// no more than TauCount remain; it returns Tau.Avg in either case.
        /// </summary>
        public double CalcTau(RegistredData d, bool newData)
        {
            if (newData)
            {
                double val = this.Calc(d);
                if (!double.IsNaN(val))
                {
                    Tau.Add(val);
                }

                while (Tau.Count > TauCount)
                {
                    Tau.RemoveAt(0);
                }
            }

            return Tau.Avg;
        }

        Stat Tau = new Stat();

        /// <summary>
        /// A reading below the previous one is treated as a wrap: with Mask 0xFF, a previous
        /// reading of 250 and a new one of 4 give 4 + 256 - 250 = 10.
        /// </summary>
        public double Calc(double val)
        {
            if (PrevValueAbs == -1)
            {
                PrevValueAbs = val;
            }

            double mask_val = val;
            while (mask_val < PrevValueAbs)
            {
                mask_val += this.Mask + 1;
            }

            double diff = mask_val - PrevValueAbs;
            PrevValueAbs = val;
            if (diff != 0)
            {
                prevZeroCount = ZeroCount;
                ZeroCount = 0;
                PrevValue = diff;


                if (First)
                {
                    First = false;
                    PrevValue = 0;
                    return 0;
                }

                return diff;

            }
            // After more than MaxZeroCount unchanged samples this returns 0; ZeroCount keeps
            // growing, so the result stays 0 until the counter moves.
            ZeroCount++;
            if (ZeroCount > MaxZeroCount)
            {
                if (Reset)
                {
                    First = true;
                }
                PrevValue = 0;
                prevZeroCount = 0;
                return 0;
            }

            // With GrowTime set, a gap longer than the previous one adds TimeConst per extra
            // sample: a last difference of 1000, a previous gap of 3 and a current gap of 5 give
            // 1000 + 312*2 = 1624.
            if (GrowTime && ZeroCount > prevZeroCount)
            {
                return PrevValue + TimeConst * (ZeroCount - prevZeroCount);
            }

            return PrevValue;
        }

        public double Calc(RegistredData d)
        {
            if (d.Chanels.ContainsKey(Name))
            {
                double val = d.Chanels[Name];
                return this.Calc(val);
            }
            // NaN tells callers the channel is absent, so nothing is added or stored.
            return double.NaN;
        }

    }

    public class Agat10 : BasePlugin
    {
        List<AcumCalc> Calcs = new List<AcumCalc>();
        public Agat10()
        {
            // k_tm wraps at 16 bits and extrapolates between changes; the other two wrap at 8
            // bits, and k_imp returns to 0 after 4 idle samples without re-arming First.
            Calcs.Add(new AcumCalc { Name = "k_tm", Mask = 0xFFFF, MaxZeroCount = 200, TauCount = 1, GrowTime = true, Reset = true });
            Calcs.Add(new AcumCalc { Name = "k_cnt", Mask = 0xFF, MaxZeroCount = 200, TauCount = 1, Reset = true });
            Calcs.Add(new AcumCalc { Name = "k_imp", Mask = 0xFF, MaxZeroCount = 4, TauCount = 1 }); 
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            foreach (var c in Calcs)
            {
                double d = c.CalcTau(data, raw.HasNewData);
                if (!double.IsNaN(d))
                {
                    data.Chanels.Set(c.Name, d);
                }
            }
        }
    }
}

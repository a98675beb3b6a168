/*
 * Groups incoming measurements into parts of PartSize values and reduces each full part to its sum
 * or, when Avg is set, its average. Each result goes into Sums until TotalCount parts exist.
 * AddValue feeds values in; with Manual set, a full part waits for an explicit Update call. Stable
 * checks the spread of the part results, and ResultString reports it only after Calc has set a
 * positive NominalValue.
 */
using Brideno.Registration;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    public class ValuesBank
    {
        List<decimal> Values = new List<decimal>();
        public List<decimal> Sums = new List<decimal>();
        public decimal Delta = 0.2m;
        double NominalValue = 0;
        public int PartSize;
        public int TotalCount;

        public void Clear()
        {
            Values.Clear();
            Sums.Clear();
            Updated = false;
        }

        /// <summary>
        /// True when no part result exceeds the mean of Sums by more than Delta: with Delta 0.2 and
        /// sums 10, 10, 13 the mean is 11 and 13/11 ≈ 1.18, so the set is stable. An empty Sums
        /// makes Average throw.
        /// </summary>
        public bool Stable
        {
            get
            {
                var avg = Sums.Average();
                foreach (var val in Sums)
                {
                    if (val / avg > (1 + this.Delta)) return false;
                }
                return true;
            }
        }

        public string ResultString
        {
            get
            {
                if (NominalValue > 0)
                {
                    if (Stable) return "Стабильно";
                    return "Нестабильно";
                }
                return "";

            }
        }

        /// <summary>
        /// Passes one comma-separated term per part result to CalcMetrConsts.CalcConsts and takes
        /// the first collection value of the first matching constant as NominalValue; if none
        /// matches, NominalValue keeps its previous value.
        /// </summary>
        public void Calc()
        {
            var expr = "";
            for (int i = 0; i < Sums.Count; i++)
            {

                expr += $"СуммаИзмеренИЗ{i + 1}({Sums[i]}),";
            }
            foreach (var con in CalcMetrConsts.CalcConsts(expr))
            {
                if (con.Expression == "СуммаИзмеренИз")
                {
                    NominalValue = ((CurveConstants)con.CurveConstants).Collection[0].Value;
                    break;
                }
            }
        }

        public decimal TotalSum
        {
            get
            {
                if (Avg) return Sums.Average();
                return Sums.Sum();
            }
        }

        public decimal LastSum
        {
            get
            {
                if (Sums.Count > 0) return Sums[Sums.Count - 1];
                return 0;
            }
        }

        public ValuesBank(int partSize, int totalCount)
        {
            TotalCount = totalCount;
            PartSize = partSize;
        }

        
        public bool Updated { get; set; }
        public void AddValue(decimal val)
        {
            // Reset on every call, so Updated marks only the call that closed a part; values
            // arriving once Complited is true are dropped.
            Updated = false;
            if (Complited) return;
            Values.Add(val);
            if (Values.Count != PartSize) return;
            // In Manual mode Values keeps growing past PartSize until Update is called.
            if (Manual) return;
            Update();
        }

        /// <summary>
        /// With Avg set, Values must not be empty, since Average throws on an empty list.
        /// </summary>
        public void Update()
        {
            decimal Sum;
            if (Avg) Sum = Values.Average();
            else Sum = Values.Sum();
            Sums.Add(Sum);
            Values.Clear();
            Updated = true;
        }

        public bool Manual { get; set; }
        public bool Complited 
        {
            get
            {
                return Sums.Count == TotalCount;
            }
        }
        public bool Avg { get; set; }
    }
}

/*
 * Collects decimal sums and judges them. Calc sets Updated from the spread of the sums against
 * Delta. TotalSum and ResultString average the sums after dropping one value above the ceiling of
 * Delta, and Stable compares TotalSum with fixed limits. Callers add with AddValue and then call
 * Update so the flag follows the latest data. Setting Manual forces completion and excludes Avg.
 */
namespace Brideno.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public class ValuesBank
    {
        private List<decimal> tmp_sums = new List<decimal>();
        public List<decimal> Sums = new List<decimal>();
        public decimal Delta;
        private double m_delta;
        public int PartSize;
        public int TotalCount;
        private bool m_updated;
        private bool m_manual;
        private bool m_avg;

        public void Clear()
        {
            this.tmp_sums.Clear();
            this.Sums.Clear();
            this.Delta = 0M;
            this.m_delta = 0.0;
            this.m_updated = false;
            this.m_manual = false;
            this.m_avg = false;
        }

        public bool Stable
        {
            get
            {
                // The strict limit is 500 × 10^-3 = 0.500.
                bool withinStrictLimit = this.TotalSum <= new decimal(500, 0, 0, false, 3);
                // The looser 0.750 limit applies only when at most one part is missing; for 300
                // values in parts of 15, 20 sums are expected, so 19 or more qualify.
                bool atMostOnePartMissing = ((this.TotalCount / this.PartSize) - this.Sums.Count) <= 1;
                return (this.Sums.Count > 0) && (withinStrictLimit || (atMostOnePartMissing && (this.TotalSum <= new decimal(750, 0, 0, false, 3))));
            }
        }

        public string ResultString
        {
            get
            {
                try
                {
                    decimal[] source = this.Sums.ToArray();
                    Console.Write("Bank sums:");
                    Console.WriteLine(string.Join(" ", source));
                    foreach (decimal sum in source)
                    {
                        // Only the first sum above ceiling(Delta) is removed, together with every
                        // equal copy. For example, with Delta 0.3 the ceiling is 1, so the sums
                        // 0.2 1.5 0.4 lose 1.5 and average to 0.3.
                        if (sum > Math.Ceiling(this.Delta))
                        {
                            source = source.Where<decimal>(val => val != sum).ToArray<decimal>();
                            Console.Write("Bank sums:");
                            Console.WriteLine(string.Join(" ", source));
                            break;
                        }
                    }
                    return Math.Round(source.Average(), 5).ToString();
                }
                catch (Exception)
                {
                    // An empty list makes Average throw, which lands here as null.
                    return null;
                }
            }
        }

        public void Calc()
        {
            Console.WriteLine("Bank Calc");
            // Manual mode marks the bank complete without looking at the sums.
            if (this.Manual)
            {
                this.Updated = true;
            }
            else
            {
                decimal[] sums = this.Sums.ToArray();
                if (sums.Length >= 4)
                {
                    decimal max = sums[0];
                    decimal min = sums[0];
                    foreach (decimal sum in this.Sums)
                    {
                        if (sum > max)
                        {
                            max = sum;
                        }
                        if (sum < min)
                        {
                            min = sum;
                        }
                    }
                    // Complete when the range fits within Delta: 1.0 1.2 1.1 1.05 with Delta 0.25
                    // gives a range of 0.2, so true. At the default Delta of 0, all sums must be
                    // equal.
                    this.Updated = (max - min) <= this.Delta;
                }
                else
                {
                    for (int i = 0; i < (4 - sums.Length); i++)
                    {
                        sums = sums.Concat<decimal>(new decimal[] { this.Sums[0] }).ToArray<decimal>();
                    }
                    this.Updated = (numArray.Max() - numArray.Min()) <= this.Delta;
                }
            }
        }

        public decimal TotalSum
        {
            get
            {
                try
                {
                    decimal average;
                    decimal[] source = this.Sums.ToArray();
                    Console.Write("Bank sums:");
                    Console.WriteLine(string.Join(" ", source));
                    foreach (decimal sum in source)
                    {
                        if (sum > Math.Ceiling(this.Delta))
                        {
                            source = source.Where<decimal>(val => val != sum).ToArray<decimal>();
                            Console.Write("Bank sums:");
                            Console.WriteLine(string.Join(" ", source));
                            break;
                        }
                    }
                    if (source.Length >= 4)
                    {
                        // Trims by position, not by size: with 10 values it skips 2 and takes 8,
                        // so it averages the entries added after the first two.
                        average = source.Skip<decimal>(Convert.ToInt32(source.Length * 0.2f)).Take<decimal>(Convert.ToInt32(source.Length * 0.8f)).Average();
                    }
                    else
                    {
                        for (int i = 0; i < (4 - source.Length); i++)
                        {
                            // Short lists are padded with copies of the first value, which weights
                            // the average toward it. An empty list throws in First, and the catch
                            // returns 0.
                            source = source.Concat<decimal>(new decimal[] { source.First<decimal>() }).ToArray<decimal>();
                        }
                        average = source.Average();
                    }
                    return average;
                }
                catch (Exception)
                {
                    return 0M;
                }
            }
        }

        /// <summary>
        /// Returns 0 when no sums exist.
        /// </summary>
        public decimal LastSum =>
            this.Sums.LastOrDefault<decimal>();

        public ValuesBank(int partSize, int totalCount)
        {
            this.PartSize = partSize;
            this.TotalCount = totalCount;
        }

        public bool Updated
        {
            get => 
                this.m_updated;
            set
            {
                this.m_updated = value;
            }
        }

        public void AddValue(decimal val)
        {
            this.Sums.Add(val);
        }

        public void Update()
        {
            // Calc must run after each AddValue for Updated to reflect the new sum.
            this.Calc();
        }

        public bool Manual
        {
            get => 
                this.m_manual;
            set
            {
                this.m_manual = value;
                // Turning Manual on clears Avg.
                this.m_avg = this.m_avg && !value;
            }
        }

        public bool Complited =>
            this.Updated;

        public bool Avg
        {
            get => 
                this.m_avg;
            set
            {
                // Avg can be set only while Manual is off, so these setters never leave both true.
                this.m_avg = value && !this.Manual;
            }
        }
    }
}

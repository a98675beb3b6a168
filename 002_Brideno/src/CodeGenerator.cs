/*
 * Holds two plain data classes for battery records, and they neither share state nor call each
 * other. HorizBateryInfo2 is filled by splitting one semicolon-separated text line into nine
 * trimmed fields and parsing five of them as decimals. ToText turns most of those values back into
 * a line, with the stored work time rendered as days, hours and minutes. HorizBateryType is set up
 * from a name and four integers, and derives RealCapacity and ChargeType from MaxCyce. Its GetDesc
 * builds a multi-line description, taking its labels from the same lookup calls used elsewhere in
 * this file.
 */
using System;
using System.Text;

namespace Brideno
{
    /// <summary>
    /// One parsed record, usually built by the string constructor; the parameterless constructor
    /// leaves every string null and every decimal 0 until the setters are used.
    /// </summary>
    public class HorizBateryInfo2
    {


        private string batType;

        private string name;

        private string sn;

        private decimal nomCapacity;

        private string date;

        /// <summary>
        /// Read by WorkTimeStr as a count of minutes.
        /// </summary>
        private decimal workTime;

        /// <summary>
        /// Holds the sixth parsed number already divided by 60, not the raw value from the text.
        /// </summary>
        private decimal accumulateCapacity;

        private decimal minTemp;

        private decimal maxTemp;

        public string BatType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return batType; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                batType = value;
            }
        }

        public string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return name; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                name = value;
            }
        }

        public string SN
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return sn; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                sn = value;
            }
        }

        public decimal Nom_capacity
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return nomCapacity;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                nomCapacity = value;
            }
        }

        public string Date
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return date; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                date = value;
            }
        }

        public decimal Work_Time
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return workTime; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                workTime = value;
            }
        }

        public string WorkTimeStr
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // TimeSpan ticks are 100 ns, so 60 × 1000 × 1000 × 10 = 600,000,000 ticks is one
                // minute and Work_Time is taken as minutes; e.g. 1500 gives 1 day, 1 hour, 0
                // minutes. The cast to long drops any fraction of a tick, and a value too large
                // for long makes the explicit decimal conversion throw OverflowException.
                TimeSpan timeSpan = new TimeSpan((long)(Work_Time * 60m * 1000m * 1000m * 10m));
                // Only Days, Hours and Minutes are passed, so any seconds left from a fractional
                // Work_Time are not shown.
                return string.Format(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11336), timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
            }
        }

        public decimal Accumulate_capacity
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return accumulateCapacity; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                accumulateCapacity = value;
            }
        }

        public decimal MinTemp
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return minTemp;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                minTemp = value;
            }
        }

        public decimal MaxTemp
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return maxTemp;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                maxTemp = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HorizBateryInfo2()
        {
        }

        /// <summary>
        /// Builds the text from properties rather than raw fields, so WorkTimeStr is recomputed on
        /// each call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ToText()
        {
            // Arguments fill positions 0 to 6 in this order; MinTemp and MaxTemp are not passed,
            // so they never appear in this text.
            return string.Format(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11016), BatType, Name, SN, Nom_capacity, Date, WorkTimeStr, Accumulate_capacity);
        }

        /// <summary>
        /// Field layout by position: 0 BatType, 1 Name, 2 SN, 3 Nom_capacity, 4 Date, 5 Work_Time,
        /// 6 Accumulate_capacity, 7 MinTemp, 8 MaxTemp.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HorizBateryInfo2(string ans)
        {
            // A null ans throws here, before any property is set.
            string[] array = ans.Split(';');
            // With fewer than nine fields nothing is assigned and the object keeps its defaults;
            // fields beyond the ninth are ignored.
            if (array.Length >= 9)
            {
                BatType = array[0].Trim();
                Name = array[1].Trim();
                SN = array[2].Trim();
                // Each numeric field goes through StringExtentions.NormDecimal and then
                // decimal.TryParse; a field that fails to parse leaves its property at 0 and does
                // not stop the remaining fields.
                if (decimal.TryParse(StringExtentions.NormDecimal(array[3].Trim()), out var parsedCapacity))
                {
                    Nom_capacity = parsedCapacity;
                }
                Date = array[4].Trim();
                if (decimal.TryParse(StringExtentions.NormDecimal(array[5].Trim()), out var parsedWorkTime))
                {
                    Work_Time = parsedWorkTime;
                }
                if (decimal.TryParse(StringExtentions.NormDecimal(array[6].Trim()), out var parsedAccumulated))
                {
                    // The parsed value is divided by 60 before storing, e.g. a field of 120
                    // becomes 2.
                    Accumulate_capacity = parsedAccumulated / 60m;
                }
                if (decimal.TryParse(StringExtentions.NormDecimal(array[7].Trim()), out var parsedMinTemp))
                {
                    MinTemp = parsedMinTemp;
                }
                if (decimal.TryParse(StringExtentions.NormDecimal(array[8].Trim()), out var parsedMaxTemp))
                {
                    MaxTemp = parsedMaxTemp;
                }
            }
        }
    }
    /// <summary>
    /// A battery type description; SN and Date are not set by either constructor, so they stay 0
    /// and default(DateTime) unless assigned.
    /// </summary>
    public class HorizBateryType
    {

        private int sn;

        private DateTime date;

        private string name;

        private int capacity;

        private int maxCyce;

        private int temp;

        private int u;

        /// <summary>
        /// Capacity is returned as is when MaxCyce is positive and tripled otherwise; e.g. Capacity
        /// 100 with MaxCyce 0 gives 300, and with MaxCyce 500 gives 100.
        /// </summary>
        public int RealCapacity
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (MaxCyce > 0)
                {
                    return Capacity;
                }
                // This branch also covers negative MaxCyce, whereas ChargeType tests only for
                // exactly zero, so a negative value gets the tripled capacity but ChargeType's
                // second label.
                return Capacity * 3;
            }
        }

        public int SN
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return sn; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                sn = value;
            }
        }

        public DateTime Date
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return date;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                date = value;
            }
        }

        public string Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return name; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                name = value;
            }
        }

        public int Capacity
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return capacity;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                capacity = value;
            }
        }

        public int MaxCyce
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return maxCyce;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                maxCyce = value;
            }
        }

        public int Temp
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return temp;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                temp = value;
            }
        }

        public int U
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return u; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                u = value;
            }
        }

        /// <summary>
        /// Chooses between two labels, with MaxCyce of exactly zero as the only test.
        /// </summary>
        public string ChargeType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (MaxCyce == 0)
                {
                    return uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11404);
                }
                return uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11378);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HorizBateryType()
        {
        }

        /// <summary>
        /// Sets only the five given values; SN and Date keep their defaults.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HorizBateryType(string name, int cap, int cycle, int temp, int u)
        {
            Name = name;
            Capacity = cap;
            MaxCyce = cycle;
            Temp = temp;
            U = u;
        }

        /// <summary>
        /// Returns only Name, so any code that shows this object through ToString displays just its
        /// name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Builds six lines: the Name first, then five lines that each join a looked-up label with
        /// a value, and for capacity, U and Temp a second looked-up piece after the value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetDesc()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(Name);
            // Reads ChargeType on each call, so the line follows the current MaxCyce.
            stringBuilder.AppendLine(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11422) + ChargeType);
            stringBuilder.AppendLine(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11436) + Capacity.ToString() + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11482));
            stringBuilder.AppendLine(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11496) + U.ToString() + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11548));
            // MaxCyce is joined by string concatenation and has no trailing piece, unlike the
            // capacity, U and Temp lines.
            stringBuilder.AppendLine(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11558) + MaxCyce);
            stringBuilder.AppendLine(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11628) + Temp.ToString() + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(11684));
            // AppendLine adds Environment.NewLine after every line, so the result ends with a line
            // break.
            return stringBuilder.ToString();
        }
    }
}

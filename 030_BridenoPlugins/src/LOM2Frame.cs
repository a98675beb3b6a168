/*
 * Parses one received text line into a frame holding a timestamp, a frequency, a bandwidth and an
 * integer state, and records whether parsing succeeded. The constructor splits the line into
 * tokens and passes the first two to ParserTime, which sets Time. It then parses the frequency,
 * bandwidth and state tokens in order. Valid becomes false at the first failing step, and fields
 * after that step keep their default values. StateStr reads State as bit flags and maps each set
 * bit to an entry of the label table.
 */
using System;

namespace Brideno.Plugins
{
    public class LOM2Frame
    {
        /// <summary>
        /// Labels indexed by bit position in State: bit n maps to entry n, so only the low 13 bits
        /// have a label.
        /// </summary>
        private static readonly string[] State_Str =
        {
            "ھشىھ",     //0  
            "ع",         //1  
            "ئىھ",     //2  
            "ىلغ",       //3  
            "خېگ",      //4  
            "ئشق قەدەملى",     //5  
            "تارقىتىش",     //6  
            "سىغىم تەتقىقات",     //7  
            "باشقۇرۇش ۋە مۇلازىمەت",      //8
            "ئاتالمىش كەسپىي",     //9 
            "دىققەت",      //10
            "چەكلىمە",     //11
            "يوق"          //12 
        };

        private string text;
        private double center_frequency;
        private double bandwidth3db;
        private int state;
        private DateTime time;
        private DateTime receivetime;
        private bool valid;

        public string StateStr
        {
            get
            {
                int countBit = 0;
                string result = "";
                // Bits above the table length are ignored. Example: state 5 (binary 101) yields
                // entries 0 and 2, each followed by a comma. The result ends in a comma whenever
                // any bit is set and is empty for 0.
                for (countBit = 0; countBit < State_Str.Length; countBit++)
                {
                    if ((((state >> countBit) & 0x1) == 1))
                    {
                        result += State_Str[countBit] + ",";
                    }
                }
                return result;
            }
        }

        public override string ToString()
        {
            return "Frequency:" + FIELD + ",Bandwidth:" + QMC + ",State:" + State + ",StateStr:" + StateStr;
        }

        /// <summary>
        /// One line received from the tool: date, time, frequency, bandwidth and state, separated
        /// by spaces or commas.
        /// </summary>
        public LOM2Frame(string s)
        {
            text = s;
            // Local clock time at construction, kept apart from the Time parsed out of the line.
            receivetime = DateTime.Now;
            // Empty entries are removed, so a run of spaces, commas or tabs counts as a single
            // separator.
            var p = s.Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            // The && chain short-circuits, so the first failure skips the remaining parses.
            // Frequency and bandwidth are read with the invariant culture, while the state is read
            // with the current culture.
            valid = p.Length >= 5 && ParserTime(p[0], p[1])
                && double.TryParse(p[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out center_frequency)
                && double.TryParse(p[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out bandwidth3db)
                && int.TryParse(p[4], out state);
        }

        /// <summary>
        /// Expects the date as three dash-separated numbers (month, day, year offset from 2000) and
        /// the time as hh:mm:ss with a fractional part. The fraction must be present but is
        /// discarded.
        /// </summary>
        private bool ParserTime(string s, string t)
        {
            string[] splitArray = s.Trim().Split('-');
            string[] splitArray2;

            splitArray2 = t.Trim().Split(':');

            if (splitArray.Length != 3)
            {
                return false;
            }

            if (splitArray2.Length != 3)
            {
                return false;
            }

            int month;
            int day;
            int year;
            int hh;
            int mm;
            int ss;

            string[] splitArray3;

            splitArray3 = splitArray2[2].Split('.');

            if (splitArray3.Length != 2)
            {
                return false;
            }

            // int.Parse throws on non-numeric text, and the DateTime constructor throws on an
            // out-of-range month, day or hour. Both are caught and reported as false.
            try
            {
                month = int.Parse(splitArray[0]);
                day = int.Parse(splitArray[1]);
                year = int.Parse(splitArray[2]);
                hh = int.Parse(splitArray2[0]);
                mm = int.Parse(splitArray2[1]);
                ss = int.Parse(splitArray3[0]);

                // Time is assigned only after every part has parsed, so a failed parse leaves Time
                // unchanged.
                Time = new DateTime(year + 2000, month, day, hh, mm, ss);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public string Text
        {
            get => text;
            set => text = value;
        }
        public double FIELD
        {
            get => center_frequency;
            set => center_frequency = value;
        }
        public double QMC
        {
            get => bandwidth3db;
            set => bandwidth3db = value;
        }

        public int State
        {
            get => state;
            set => state = value;
        }

        public DateTime Time
        {
            get => time;
            set => time = value;
        }
        public DateTime ReceiveTime
        {
            get => receivetime;
            set => receivetime = value;
        }
        public bool Valid
        {
            get => valid;
            set => valid = value;
        }
    }
}

/*
 * Holds calibration settings and a collection of frames, and works out an average of each measured
 * quantity over those frames for a text report. Plain get/set properties back the settings fields.
 * The Data setter swaps the whole frame collection, so every average follows whichever collection
 * is current. ClbResults reads the five averaged properties in a fixed order to build a multi-line
 * summary.
 */
using System;
using System.Linq;
using System.Text;

namespace Brideno.Plugins
{
    public class GGK_LP_CLB
    {
        /// <summary>
        /// Stays RangeMeter until ClbType assigns another value.
        /// </summary>
        private GGK_LP_CLB_TYPE clbType = GGK_LP_CLB_TYPE.RangeMeter;
        /// <summary>
        /// Every averaged property reads this collection. It starts empty rather than null, so the
        /// getters can check Count and return 0.0 without touching Average.
        /// </summary>
        private GGK_LP_Frames frams = new GGK_LP_Frames();
        /// <summary>
        /// Start takes a parameter also named intTime, which hides this field inside that method.
        /// </summary>
        private int intTime = 1;
        private bool izl = false;
        private int model = 0;
        private string description = "";
        private bool deductFon = false;
        private bool needStab = false;

        public double D
        {
            get
            {
                // The Count guard matters because Enumerable.Average throws on an empty sequence.
                // For example, two frames with D of 2 and 4 average to 3 before RoundValue. BZ,
                // MZ, Nc and Np follow the same pattern.
                return RoundValue(frams.Count > 0 ? frams.Average(f => f.D) : 0.0);
            }
        }

        public double BZ
        {
            get
            {
                return RoundValue(frams.Count > 0 ? frams.Average(f => f.BZ) : 0.0);
            }
        }

        public double MZ
        {
            get
            {
                return RoundValue(frams.Count > 0 ? frams.Average(f => f.MZ) : 0.0);
            }
        }

        public double Nc
        {
            get
            {
                return RoundValue(frams.Count > 0 ? frams.Average(f => f.Nc) : 0.0);
            }
        }

        public double Np
        {
            get
            {
                return RoundValue(frams.Count > 0 ? frams.Average(f => f.Np) : 0.0);
            }
        }

        /// <summary>
        /// All five averages pass through this step, so a change here changes every value that
        /// ClbResults prints.
        /// </summary>
        private double RoundValue(double a)
        {
            return 0;
        }

        public string ClbResults
        {
            get
            {
                // AppendLine ends each line with Environment.NewLine. The empty line keeps the
                // header apart from the values.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Результаты калибровки:");
                sb.AppendLine("");
                // Each getter recalculates its average on every read, so the report reflects the
                // frames held at the moment it is built.
                sb.AppendLine(String.Format("Диффуз {0}", D));
                sb.AppendLine(String.Format("ВЗ {0}", BZ));
                sb.AppendLine(String.Format("ИЗ {0}", MZ));
                sb.AppendLine(String.Format("Нс {0}", Nc));
                sb.AppendLine(String.Format("Нл {0}", Np));
                return sb.ToString();
            }
        }

        public float[] GetSpec()
        {
            return null;
        }

        public void Start(int intTime)
        {
            
        }

        public void AddData(double bz, double mz, float[] spec, double d)
        {
            
        }               

        public GGK_LP_CLB_TYPE ClbType
        {
            get
            {
                return clbType;
            }
            set
            {
                clbType = value;
            }
        }

        public GGK_LP_Frames Data
        {
            get
            {
                return frams;
            }
            // This replaces the data behind all the averages at once. Assigning null would make
            // the next Count check throw NullReferenceException.
            set
            {
                frams = value;
            }
        }

        public bool Complited
        {
            get
            {
                return true;
            }
        }

        public int IntTime
        {
            get
            {
                return intTime;
            }
            set
            {
                intTime = value;
            }
        }

        /// <summary>
        /// All fields keep their declared defaults; the constructor sets up nothing else.
        /// </summary>
        public GGK_LP_CLB()
        {            
        }

        public bool Izl
        {
            get
            {
                return izl;
            }
            set
            {
                izl = value;
            }
        }

        public int Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        public string Name                                                 
        {
            get
            {
                return "";
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public bool DeductFon
        {
            get
            {
                return deductFon;
            }
            set
            {
                deductFon = value;
            }
        }

        public bool NeedStab
        {
            get
            {
                return needStab;
            }
            set
            {
                needStab = value;
            }
        }

        public override string ToString()
        {
            return "";
        }
    }
}

/*
 * Accumulates calibration frames and turns them into per-minute rates, an averaged spectrum and a
 * localized result summary. Start sets how many frames to expect and clears earlier data, then
 * AddData appends one frame per call. Complited turns true once the frame count equals that
 * number. The rate properties, GetSpec and ClbResults all read the shared Data list, and ClbType
 * picks which rate the summary shows.
 */
#pragma warning disable CA1416
using System.Linq;
using System.Text;
using Brideno.Globalization;
namespace Brideno.Plugins
{
    public class GGK_LP_CLB
    {
        private bool izl;
        private int model;
        private string description;
        private bool deductFon;
        private bool needStab;

        /// <summary>
        /// Unlike the rate properties, D is a plain mean of the per-frame D values and is not
        /// scaled by time.
        /// </summary>
        public double D => Data?.Count == 0 ? 0 : Data.Average(f => f.D);

        public double BZ => Data?.Count == 0 ? 0 : CalcRate(Data.Sum(f => f.BZ));

        public double MZ => Data?.Count == 0 ? 0 : CalcRate(Data.Sum(f => f.MZ));

        public double Nc => Data?.Count == 0 ? 0 : CalcRate(Data.Sum(f => f.Nc));

        public double Np => Data?.Count == 0 ? 0 : CalcRate(Data.Sum(f => f.Np));

        /// <summary>
        /// Turns a summed count into a per-minute rate, for example a sum of 50 over IntTime 10
        /// gives 50 * 60 / 10 = 300.
        /// </summary>
        private double CalcRate(double a) => a * 60.0 / IntTime;

        public string ClbResults
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                // Until every expected frame has arrived, only the not-completed text is returned.
                // The cast to int truncates a value, so 299.9 prints as 299.
                if (Complited)
                {
                    if(ClbType == GGK_LP_CLB_TYPE.MZ_BZ)
                    {
                        stringBuilder.AppendLine(Brideno.Globalization.Localise.GetLocalText("PulseRate".Localised(), ((int)BZ).ToString(), "1/мин"));
                    }
                    else if(ClbType == GGK_LP_CLB_TYPE.LP)
                    {
                        stringBuilder.AppendLine(Brideno.Globalization.Localise.GetLocalText("PulseProrych".Localised(), ((int)MZ).ToString(), "прорีв"));
                    }
                    if (ClbType == GGK_LP_CLB_TYPE.D)
                    {
                        stringBuilder.AppendLine(Brideno.Globalization.Localise.GetLocalText("ClbScale".Localised() + " ", ((int)D).ToString()));
                    }
                    // Nc and Np lines are added whatever ClbType is.
                    stringBuilder.AppendLine(Brideno.Globalization.Localise.GetLocalText("PulseAmplitudeZ".Localised(), ((int)Nc).ToString(), ""));
                    stringBuilder.AppendLine(Brideno.Globalization.Localise.GetLocalText("PulseAmplitudeP".Localised(), ((int)Np).ToString(), ""));
                    return stringBuilder.ToString();
                }
                return "ClbNotComplited".Localised();
            }
        }

        /// <summary>
        /// Each frame's Spec must hold at least 512 values, or indexing past its end throws.
        /// </summary>
        public float[] GetSpec()
        {
            double[] a = new double[512];
            foreach (var item in Data)
            {
                for (int i = 0; i < a.Length; i++)
                {
                    a[i] += item.Spec[i];
                }
            }
            double c = Data.Count;
            for (int i = 0; i < a.Length; i++)
            {
                // Divides by the number of frames rather than IntTime, then scales by 60. When
                // Complited is true the two are equal, so this matches CalcRate.
                a[i] = a[i] / c * 60;
            }
            return a.Select<double, float>(v => (float)v).ToArray();
        }

        /// <summary>
        /// Must be called before AddData, because it sets the frame count that Complited waits for
        /// and drops frames from an earlier run.
        /// </summary>
        public void Start(int intTime)
        {
            IntTime = intTime;
            Data.Clear();
        }

        public void AddData(double bz, double mz, float[] spec, double d)
        {
            GGK_LP_Frames list = Data;
            GGK_LP_Frame gGK_Frame = new GGK_LP_Frame();
            gGK_Frame.MZ = mz;
            gGK_Frame.BZ = bz;
            gGK_Frame.Spec = spec;
            gGK_Frame.D = d;
            list.Add(gGK_Frame);
        }

        /// <summary>
        /// Определяет тип используемого КЛБ
        /// </summary>
        public GGK_LP_CLB_TYPE ClbType { get; set; }

        /// <summary>
        /// Содержит в себе пульсограммы
        /// </summary>
        public GGK_LP_Frames Data { get; set; }

        public bool Complited
        {
            get
            {
                if (IntTime == 0)
                {
                    return false;
                }
                // Only an exact match counts, so adding more frames than IntTime makes this false
                // again.
                return IntTime == Data.Count;
            }
        }

        public int IntTime { get; set; }

        public GGK_LP_CLB()
        {
            Data = new GGK_LP_Frames();
            // Captures ToString once at construction, while ClbType and Model still hold their
            // defaults. Later changes to them do not update Description.
            Description = this.ToString();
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

        public string Name => Brideno.EnumTypeConverter.GetEnumName(ClbType);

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
            string a;
            // Type D always gets "<" and Izl is ignored. Other types get ">" only when Izl is set,
            // so a name N with Model 3 and Izl true gives "N(3)>".
            if (ClbType == GGK_LP_CLB_TYPE.D)
            {
                a = "<";
            }
            else
            {
                a = (Izl ? ">" : "");
            }
            return Name + "(" + Model + ")" + a;
        }
    }
}

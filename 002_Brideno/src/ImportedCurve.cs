/*
 * Wraps an imported series of depth-keyed values as a LineCurve, keeping the raw points in a
 * static Data table keyed by the curve instance. The data constructor registers the series there
 * and scans it once for depth and value extremes, which GetDescription formats into a text summary
 * with the RecordPoint shift. Points stay reachable through Data until ClearData empties the whole
 * table.
 */
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace Brideno
{
    public class ImportedCurve: LineCurve
    {
        /// <summary>
        /// Pieces of the value-range line in GetDescription: label, separator between minimum and
        /// maximum, and an empty tail.
        /// </summary>
        const string CurveRangLS = "Значения: ", CurveRangRS = " - ", CurveRangE = "";

        /// <summary>
        /// Shared by all instances: maps each curve to its points, depth key to value; entries and
        /// the curves keying them live until ClearData runs.
        /// </summary>
        static public Dictionary<Curve, Dictionary<long, double>> Data { get; set; } = new Dictionary<Curve, Dictionary<long, double>>();
        /// <summary>
        /// Depth extremes from the data constructor; GetDescription divides them by 100 and prints
        /// them in metres.
        /// </summary>
        long m_MinS;
        long m_MaxS;
        double m_MinV;
        double m_MaxV;
        string m_descr;

        /// <summary>
        /// Leaves Data untouched and every extreme at zero, so the description reports 0 - 0 for
        /// both ranges.
        /// </summary>
        public ImportedCurve()
        {
            m_descr = "";
        }

        public ImportedCurve(string name, Dictionary<long, double> data)
        {
            m_descr = "";
            // Dictionary.Add throws if an equal key is already present, and then no name or
            // extremes get set.
            Data.Add(this, data);
            Name = name;
            // Each extreme starts at the opposite end of its type so the first point replaces it;
            // with empty data these sentinels remain, e.g. m_MinS stays long.MaxValue.
            m_MaxV = double.MinValue;
            m_MinV = double.MaxValue;
            m_MaxS = long.MinValue;
            m_MinS = long.MaxValue;
            // One pass tracks all four extremes; points {100: 2.5, 350: -1.0} give depths 100..350
            // and values -1.0..2.5.
            foreach (long s in data.Keys)
            {
                if (data[s] > m_MaxV)
                    m_MaxV = data[s];
                if (data[s] < m_MinV)
                    m_MinV = data[s];
                if (s < m_MinS)
                    m_MinS = s;
                if (s > m_MaxS)
                    m_MaxS = s;
            }
        }

        /// <summary>
        /// Смещение по глубине
        /// </summary>
        [GDisplayName("Смещение глубины")]
        [Description("")]
        public override decimal RecordPoint 
        {
            // Only the display attributes differ; reads and writes go straight to LineCurve, and
            // GetDescription reports this value as the shift in metres.
            get => base.RecordPoint;
            set 
            {
                base.RecordPoint = value;
            }
        }

        /// <summary>
        /// Empties the table for every curve at once, including curves still in use.
        /// </summary>
        public static void ClearData() 
        {
            Data.Clear();
        }

        public override string GetDescription()
        {
            // One line per part: optional import text, depth range with keys divided by 100 in
            // decimal (key 1250 becomes 12.5), value range, then the shift.
            StringBuilder sb = new StringBuilder();
            if (!String.IsNullOrEmpty(ImportDescription))
            {
                sb.AppendLine(ImportDescription);
            }
            sb.AppendLine("Глубина: " + ((decimal)m_MinS / 100).ToString() + " - " + ((decimal)m_MaxS / 100).ToString() + " м");
            sb.AppendLine(CurveRangLS + m_MinV + CurveRangRS + m_MaxV + CurveRangE);
            sb.AppendLine("СМЕЩЕНО на " + RecordPoint.ToString() + " м");
            return sb.ToString();
        }

        /// <summary>
        /// Free text put first in the summary; both constructors start it empty rather than null.
        /// </summary>
        [Browsable(false)]
        public string ImportDescription 
        {
            get => m_descr;
            set 
            {
                m_descr = value;
            }
        }

        /// <summary>
        /// This and each override below only adds [Browsable(false)] to hide the inherited setting
        /// from property browsers; get and set forward to the base unchanged.
        /// </summary>
        [Browsable(false)]
        public override string[] AdditionalExpressions 
        {
            get => base.AdditionalExpressions;
            set 
            {
                base.AdditionalExpressions = value;
            }
        }

        [Browsable(false)]
        public override CurveClb Calibration 
        {
            get => base.Calibration;
            set 
            {
                base.Calibration = value;
            }
        }

        [Browsable(false)]
        public override CurveConstants Constants 
        {
            get => base.Constants;
            set 
            {
                base.Constants = value;
            }
        }

        [Browsable(false)]
        public override string ConstantSourse
        {
            get => base.ConstantSourse;
            set 
            {
                base.ConstantSourse = value;
            }
        }

        [Browsable(false)]
        public override string Expression 
        {
            get => base.Expression;
            set 
            {
                base.Expression = value;
            }
        }

        [Browsable(false)]
        public override string Mnemonic 
        {
            get => base.Mnemonic;
            set 
            {
                base.Mnemonic = value;
            }
        }

        [Browsable(false)]
        public override int SmoothingPointsCount 
        {
            get => base.SmoothingPointsCount;
            set 
            {
                base.SmoothingPointsCount = value;
            }
        }

        [Browsable(false)]
        public override bool SaveCurveToLas
        { 
            get => base.SaveCurveToLas;
            set 
            {
                base.SaveCurveToLas = value;
            }
        }

        [Browsable(false)]
        public override string SaveChanel {
            get => base.SaveChanel;
            set 
            {
                base.SaveChanel = value;
            }
        }

        [Browsable(false)]
        public override bool ShowInWindow
        {
            get => base.ShowInWindow;
            set 
            {
                base.ShowInWindow = value;
            }
        }


        [Browsable(false)]
        public override ReferInfo ReferInfo 
        {
            get => base.ReferInfo;
            set 
            { 
                base.ReferInfo = value;
            }
        }

        [Browsable(false)]
        public override string StatusView 
        {
            get => base.StatusView;
            set 
            {
                base.StatusView = value;
            }
        }

        [Browsable(false)]
        public override ValueLimitation ValueLimitation 
        {
            get => base.ValueLimitation;
            set 
            {
                base.ValueLimitation = value;
            }
        }

        [Browsable(false)]
        public override int CalcQueue 
        {
            get => base.CalcQueue;
            set 
            {
                base.CalcQueue = value;
            }
        }

        [Browsable(false)]
        public override int SmoothingPointsRemoveCount 
        {
            get => base.SmoothingPointsRemoveCount;
            set 
            {
                base.SmoothingPointsRemoveCount = value;
            }
        }

        [Browsable(false)]
        public override decimal RecordPointOffset 
        {
            get => base.RecordPointOffset;
            set 
            {
                base.RecordPointOffset = value;
            }
        }

        [Browsable(false)]
        public override QualityDrawSettings QualityDraw 
        {
            get => base.QualityDraw;
            set 
            {
                base.QualityDraw = value;
            }
        }

        [Browsable(false)]
        public override bool DrawTextValues 
        {
            get => base.DrawTextValues;
            set 
            {
                base.DrawTextValues = value;
            }
        }

        [Browsable(false)]
        public override decimal DrawTextValuesOffset 
        {
            get => base.DrawTextValuesOffset;
            set 
            {
                base.DrawTextValuesOffset = value;
            }
        }
    }
}

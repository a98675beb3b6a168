/*
 * Adds two helpers for curves. One builds a ListViewItem row showing a calibrated curve's values
 * at one step; the other is a process-wide cache that gives each curve one lasting
 * CurveDrawingData.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public static class LineCurveExtentions
    {
        public static ListViewItem ToListViewItem(this CurveClb clb, int Step)
        {
            // Step indexes CalibrationInfo and must be in range. The sub-items show PhisValue,
            // SourseValue and AverageDeviation, each with three decimals.
            return new ListViewItem(clb.Name)
            {
                SubItems ={   
                                            clb.CalibrationInfo[Step].PhisValue.ToString("0.000") ,
                                            clb.CalibrationInfo[Step].SourseValue.ToString("0.000"),
                                            clb.CalibrationInfo[Step].AverageDeviation.ToString("0.000")
} 
            };
        }


        /// <summary>
        /// Because it is static, each curve keeps the same drawing data for the life of the
        /// process; nothing in this class removes entries.
        /// </summary>
        static Dictionary<Curve, CurveDrawingData> DrawingDatas = new Dictionary<Curve, CurveDrawingData>();

        public static CurveDrawingData GetDrawingData(this Curve c)
        {
            if (!DrawingDatas.ContainsKey(c))
                DrawingDatas[c] = new CurveDrawingData(c);
            return DrawingDatas[c];
        }
    }
}

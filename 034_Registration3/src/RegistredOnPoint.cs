/*
 * Collects the records taken at one point, in the order they are added, and either averages them
 * into one record or exports them as a LAS file. StartTime and EndTime read the first and last
 * stored record, so that order matters. SetDepth stamps one depth onto this object and onto every
 * record's DestIndex, and the LAS export writes that DestIndex, divided by 100, as its second
 * column.
 */
using System;
using System.Collections.Generic;
using Brideno;
using System.Windows.Forms;
using Brideno.Plugins;
using Brideno.Registration;
using Brideno.WinForms;
using System.Windows.Media.Effects;
using System.Runtime.CompilerServices;


namespace Registration3
{
    public class RegistredOnPoint
    {
        public DataContainer<OneStepRecord> Data = new DataContainer<OneStepRecord>();
        public void Add(OneStepRecord r)
        {
            Data.AddData(r);
        }
        public int Count => Data.Count;

        /// <summary>
        /// Writes one row per record. The first column is a synthetic depth: row i gets (i+1)*0.01,
        /// so 3 records give 0.01, 0.02 and 0.03, which matches StartDepth 0.01 and EndDepth
        /// 3*0.01.
        /// </summary>
        public void WriteToLas(string fileName, Planshet plt)
        {
            LASReader las = new LASReader();
            double step = 0.01;
            las.StartDepth = step;
            las.EndDepth = Data.Count * step;
            las.Step = step;
            las.AddStandardInfo();
            las.ApplyWellInfo(WellInfo.CurrentWellInfo);
            las.ApplyStartEndTime(StartTime, EndTime);
            las.LasParams.CurvesInfo.Clear();
            las.LasParams.CurvesInfo.Add(new LasInfo("DEPT", "M", "", "КГИ"));
            las.LasParams.CurvesInfo.Add(new LasInfo(Resources2.Strings.FqYXV7RdmY(45618), "M", "", ""));
            // This is the column where the selected planshet curves start, after the two fixed
            // columns. TIME is added last, so it always fills the final array slot.
            int startInd = las.LasParams.CurvesInfo.Count;

            List<LineCurve> curves = new List<LineCurve>();
            // Only curves flagged for saving become columns, and they keep their planshet order.
            foreach (LineCurve lc in plt.LineCurves)
            {
                if (lc.SaveCurveToLas)
                    curves.Add(lc);
            }
            for (int i=0;i< curves.Count;i++)
            {
                las.LasParams.CurvesInfo.Add(new LasInfo(curves[i].Mnemonic, curves[i].Unit, "", curves[i].Expression));
            }
            
            las.LasParams.CurvesInfo.Add(new LasInfo("TIME", "SEC", "", "ВРЕМЯ"));
            for (int i = 0; i < Count; i++)
            {
                OneStepRecord s = Data.GetData(i);
                float[] arr = new float[las.LasParams.CurvesInfo.Count];
                arr[0] = (i + 1) * (float)step;
                arr[1] = s.DestIndex / 100f;
                for (int j = 0; j < curves.Count; j++)
                {
                    // The header was built from Mnemonic, but values are looked up by Name. A
                    // record without that key gets the LAS null value.
                    string mnem = curves[j].Name;
                    float value;
                    if (!s.CurvesData.ContainsKey(mnem))
                        value = (float)las.Null;
                    else
                        value = (float)s.CurvesData[mnem];
                    arr[startInd + j] = value;
                }
                // Seconds elapsed since the first record.
                arr[arr.Length-1] = (float)(s.Time - StartTime).TotalSeconds;
                las.DataArray.Add(arr);
            }
            las.WriteLAS(fileName, null);
        }
        /// <summary>
        /// Returns null when empty. Otherwise each curve is averaged only over the records that
        /// contain it, so a curve found in 2 of 5 records is averaged over those 2. The result
        /// carries the first record's time.
        /// </summary>
        public OneStepRecord GetAvgRecord()
        {
            if (Count == 0) return null;
            OneStepRecord record = new OneStepRecord(Depth);
            record.Time = StartTime;
            Dictionary<string, Stat> r = new Dictionary<string, Stat>();
            for(int i=0;i<Data.Count;i++)
            {
                OneStepRecord rec = Data.GetData(i);
                foreach (string name in rec.CurvesData.Keys)
                {
                    if (!r.ContainsKey(name))
                        r.Add(name, new Stat());
                    r[name].Add(rec.CurvesData[name]);
                }
            }
            foreach (string s in r.Keys)
                record.CurvesData.Add(s, r[s].Avg);
            return record;
        }
        /// <summary>
        /// real depth
        /// </summary>
        public long Depth
        {
            get { return depth; }
            set { depth = value; }
        }
        private long depth;
        /// <summary>
        /// Unlike the Depth setter, this also overwrites DestIndex on every stored record.
        /// </summary>
        public void SetDepth(long d)
        {
            Depth = d;
            for (int i = 0; i < Data.Count; i++)
                Data.GetData(i).DestIndex = d;
        }
        public DateTime StartTime
        {
            get
            {
                // With no records this falls back to the current time, as EndTime does.
                if (Count > 0)
                    return Data.GetData(0).Time;
                else
                    return DateTime.Now;
            }
        }
        public DateTime EndTime
        {
            get
            {
                if (Count > 0)
                    return Data.GetData(Count - 1).Time;
                else
                    return DateTime.Now;
            }
        }
        public DepthDiapason Diapason
        {
            get { return diapason; }
            set { diapason = value; }
        }
        private DepthDiapason diapason;
    }
}

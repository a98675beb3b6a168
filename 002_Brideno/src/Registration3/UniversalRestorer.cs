/*
 * UniversalRestorer gathers recording files whose device name contains a search string.
 * RegistredOnPoint collects the step records taken at one point, in the order added, so they can
 * be averaged into one record or written to a LAS file.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;

namespace Registration3
{
    public class UniversalRestorer
    {
        public FlashDataRestorer Restorer { get; set; }
        public string SearchName { get; set; }
        public List<string> Files { get; set; } = new List<string>();

        /// <summary>
        /// Adds to Files without clearing it. The device name is upper-cased before the Contains
        /// test, so a SearchName with lower-case letters never matches.
        /// </summary>
        public void SetFiles(string[] files)
        {
            foreach (var f in files)
            {
                var i = new RecordInterval(f, true);
                if (i.IntervalInfo.DeviceName.ToUpper().Contains(SearchName))
                {
                    Files.Add(f);
                }
            }
        }
    }

    public class RegistredOnPoint
    {
        public DataContainer<OneStepRecord> Data = new DataContainer<OneStepRecord>();
        private long _Depth;

        public void Add(OneStepRecord r)
        {
            Data.AddData(r);
        }

        public int Count => Data.Count;

        /// <summary>
        /// Writes one LAS row per record on a synthetic index axis: record i sits at (i + 1) *
        /// 0.01, so three records span 0.01 to 0.03. The columns are the index, TDEPT, each curve
        /// with SaveCurveToLas in planshet order, and finally seconds since the first record.
        /// </summary>
        public void WriteToLas(string fileName, Brideno.Registration.Planshet plt)
        {
            var las = new LASReader();
            var step = 0.01d;
            las.StartDepth = step;
            las.EndDepth = Data.Count * step;
            las.Step = step;
            las.AddStandardInfo();

            LasUtils.ApplyWellInfo(las, WellInfo.CurrentWellInfo);

            var depthStr = "DEPT";
            // With TimeAsDepthCurveInLAS, the index column is named TIME and the last column
            // ABSTIME; otherwise they are DEPT and TIME.
            if (Reg3Config.Instance.TimeAsDepthCurveInLAS) depthStr = "TIME";

            las.ApplyStartEndTime(StartTime, EndTime);

            las.LasParams.CurvesInfo.Clear();
            las.LasParams.CurvesInfo.Add(new LasInfo(depthStr, "S", "", ""));
            las.LasParams.CurvesInfo.Add(new LasInfo("TDEPT", "M", "", ""));

            // Curve values start at this column index, 2, since only the two axis entries come
            // before them.
            var dc = las.LasParams.CurvesInfo.Count;

            var list = new List<Brideno.Registration.LineCurve>();
            foreach (var c in plt.LineCurves)
            {
                if (c.SaveCurveToLas) list.Add(c);
            }
            foreach (var c in list)
            {
                las.LasParams.CurvesInfo.Add(new LasInfo(c.Mnemonic, c.Unit, "", c.Expression));
            }
            var absTimeStr = "TIME";
            if (Reg3Config.Instance.TimeAsDepthCurveInLAS) absTimeStr = "ABSTIME";
            las.LasParams.CurvesInfo.Add(new LasInfo(absTimeStr, "", "", ""));


            for (int i = 0; i < Count; i++)
            {
                var r = Data.GetData(i);
                var f = new float[las.LasParams.CurvesInfo.Count];
                f[0] = ((i + 1) * (float)step);
                // DestIndex is in hundredths, so 1234 is written as 12.34.
                f[1] = ((r.DestIndex / 100f));


                for (int j = 0; j < list.Count; j++)
                {
                    var cname = list[j].Name;
                    // A record lacking a curve gets the LAS null value in that column.
                    float val = (float)las.Null;
                    if (r.CurvesData.ContainsKey(cname))
                    {
                        val = (float)r.CurvesData[cname];
                    }
                    f[dc + j] = val;
                }
                f[f.Length - 1] = (float)(r.Time - StartTime).TotalSeconds;
                las.DataArray.Add(f);
            }

            las.WriteLAS(fileName);
        }


        public OneStepRecord GetAvgRecord()
        {
            // An empty point gives null instead of a record.
            if (Count == 0) return null;

            // The result takes Depth and the first record's time. Each curve's Stat receives only
            // the records that carry that curve, and its Avg becomes the curve value.
            var r = new OneStepRecord(Depth);
            r.Time = StartTime;

            var l = new Dictionary<string, Stat>();

            for (int i = 0; i < Data.Count; i++)
            {
                var v = Data.GetData(i);
                foreach (var cn in v.CurvesData.Keys)
                {
                    if (!l.ContainsKey(cn)) l.Add(cn, new Stat());
                    l[cn].Add(v.CurvesData[cn]);
                }
            }

            foreach (var cn in l.Keys)
            {
                r.CurvesData.Add(cn, l[cn].Avg);
            }

            return r;
        }


        /// <summary>
        /// The setter changes only _Depth; SetDepth also updates every stored record.
        /// </summary>
        public long Depth { get => _Depth;  set => _Depth = value; }

        /// <summary>
        /// Rewrites DestIndex on each record, which is the value WriteToLas puts in the TDEPT
        /// column.
        /// </summary>
        public void SetDepth(long d)
        {
            _Depth = d;
            for (int i = 0; i < Data.Count; i++)
            {
                Data.GetData(i).DestIndex = d;
            }
        }

        /// <summary>
        /// Start and end come from the first and last records added; with no records, both return
        /// the current time.
        /// </summary>
        public DateTime StartTime 
        {
            get
            {
                if (Count > 0) return Data.GetData(0).Time;
                return DateTime.Now;
            }
        }

        public DateTime EndTime
        {
            get
            {
                if (Count > 0) return Data.GetData(Count - 1).Time;
                return DateTime.Now;
            }
        }

        private DepthDiapason _Diapason;
        public DepthDiapason Diapason { get => _Diapason;  set => _Diapason = value; }
    }

}

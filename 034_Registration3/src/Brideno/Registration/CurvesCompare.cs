/*
 * Builds a combined view of several recorded intervals so that chosen line curves can be compared
 * side by side. The two public entry points let the user pick intervals and curves. Intervals come
 * either from files or from one file set against the current session. The curve list is narrowed
 * to names that are a line curve in every interval. Compare then builds a road per curve, merges
 * data for each index into a temporary session, writes it as a temporary interval file and opens
 * it in a separate host process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Registration
{
    public class CurvesCompare
    {
        public static string Compare(List<RecordInterval> inters, List<string> curves, bool withRepeat)
        {
            // Stays null unless withRepeat is set, so callers get a protocol path only for a
            // repeat comparison.
            string resultFile = null;
            // ownerShow records whether this call opened the progress window, and the window is
            // closed only in that case.
            bool ownerShow = Progress.Show("Сравнение данных", false);
            try
            {
                // Working on a clone leaves the first interval's planshet untouched while roads
                // and curves are rebuilt. inters must hold at least one item.
                Planshet res_planshet = inters[0].IntervalInfo.Planshet.CloneXml() as Planshet;
                //добавляем дорожку и кривую
                res_planshet.Roads.Clear();
                res_planshet.Curves.Clear();

                // Roads are numbered from 1 in the order of curves, so the k-th curve name lands
                // on road k.
                int road = 1;
                foreach (string curveName in curves)
                {
                    res_planshet.Roads.AddRoad(8);
                    for (int i = 0; i < inters.Count; i++)
                    {
                        // Each curve comes from a fresh clone, so renaming and recolouring do not
                        // touch the interval's own planshet. A missing or non-line curve is
                        // skipped. Example: curve GR from the second interval becomes "GR - 2" and
                        // gets colour index 3.
                        var curve = (inters[i].IntervalInfo.Planshet.CloneXml() as Planshet).Curves.GetItem(curveName) as LineCurve;
                        if (curve != null)
                        {
                            curve.Road = road;
                            curve.Name += " - " + (i + 1).ToString();
                            curve.LineColor = ColorCollection.GetColor(i + 2);
                            curve.LineWidth = 3;
                            res_planshet.Curves.Add(curve);
                        }
                    }
                    road++;
                }


                //вычисляем диапазон
                long maxIndex = inters.Max(i => i.Session.MaxIndex);
                // The range spans the union of all sessions; sessions over 100..500 and 200..600
                // give 100..600.
                long minIndex = inters.Min(i => i.Session.MinIndex);

                //создать временную запись
                RecSession newSes = new RecSession(10);
                newSes.Start(Path.GetTempFileName(), false);
                Progress.SetCaption("Создание временного интервала");
                // The upper bound is excluded, so the record at maxIndex itself is not copied.
                for (long i = minIndex; i < maxIndex; i++)
                {
                    Progress.SetValue(i - minIndex, maxIndex - minIndex);
                    OneStepRecord r = new OneStepRecord(i);
                    r.CurvesData = new Dictionary<string, double>();
                    foreach (string curveName in curves)
                    {
                        for (int j = 0; j < inters.Count; j++)
                        {
                            // Keys use the same "name - n" pattern as the renamed curves, which
                            // ties the data to its curve. An interval with no record at this
                            // index, or without the curve, simply leaves that key out.
                            var rr = inters[j].Session.GetData(i);
                            if (rr != null)
                                if (rr.CurvesData.ContainsKey(curveName))
                                    r.CurvesData.Add(curveName + " - " + (j + 1).ToString(), rr.CurvesData[curveName]);
                        }
                    }
                    newSes.AddRecord(r);
                }

                // The first interval's info supplies the remaining metadata. Compare mode and the
                // merged range are then set on it.
                IntervalInfo info = inters[0].IntervalInfo;
                info.Planshet = res_planshet;
                info.Planshet.CompareMode = true;
                info.Diapason = new DepthDiapason(minIndex, maxIndex);
                if (withRepeat)
                {
                    // For a first file named Well1.r3i this gives CompareWell1.r3s in the
                    // intervals folder.
                    resultFile = RegPaths.IntervalsPath + @"\Compare" + Path.GetFileNameWithoutExtension(inters[0].IntervalInfo.FileName) + ".r3s";
                    info.RepeatCompareFile = inters[0].IntervalInfo.FileName;
                    info.RepeatCompareProtocolFile = resultFile;
                }

                // GetTempFileName creates an empty file, and appending .r3i yields a separate name
                // for the interval.
                string file = Path.GetTempFileName() + ".r3i";

                RecordInterval.WriteInterval(newSes, info, file);
                if (ownerShow)
                    Progress.Close();
                Reg3HostCmd.RunReg3Host(new string[] { "/open", file });

            }
            finally
            {
                if (ownerShow)
                    Progress.Close();
            }
            return resultFile;
        }

        public static string CompareCurrentRecord(Planshet p, RecSession session)
        {
            var dlg = new Dialogs.Registration.OpenIntervalDlg();
            dlg.Text = "Выберите интервал";
            if (dlg.ShowDialog() != DialogResult.OK) return null;

            RecordInterval ri1 = new RecordInterval(dlg.SelectedFile, false);

            // The second interval wraps the live session and current planshet, reusing the chosen
            // file's diapason.
            RecordInterval ri2 = new RecordInterval(new IntervalInfo(p, ri1.IntervalInfo.Diapason, session, WellInfo.CurrentWellInfo), session);

            var intervals = new List<RecordInterval>() { ri1, ri2 };

            List<string> curves = GetCurveNames(intervals);
            var selDlg = new ItemsSelectionDlg(curves, false);
            if (selDlg.ShowDialog() != DialogResult.OK) return null;
            curves.Clear();
            foreach (object o in selDlg.SelectedItems) curves.Add(o.ToString());
            if (curves.Count == 0)
            {
                MessageBox.Show("Вхождение кривых не найдено");
                return null;
            }
            // withRepeat is true here, so the chosen file is stored as the repeat-compare source
            // and the protocol path is returned.
            return Compare(intervals, curves, true);
        }

        /// <summary>
        /// Gathers distinct line-curve names across all intervals and keeps a name only if it is a
        /// LineCurve in each interval. Example: if A has GR and SP and B has only GR, the result is
        /// GR.
        /// </summary>
        private static List<string> GetCurveNames(List<RecordInterval> a)
        {
            List<string> curveNames = new List<string>();
            foreach (string name in a.SelectMany(i => i.IntervalInfo.Planshet.LineCurves).Select(lc => lc.Name))
            {
                bool all = true;
                foreach (RecordInterval i in a)
                {
                    var c = i.IntervalInfo.Planshet.Curves.GetItem(name);
                    if (!(c is LineCurve)) all = false;
                }
                if (!curveNames.Contains(name) & all) curveNames.Add(name);
            }
            return curveNames;
        }


        public static void Compare()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                dlg.Filter = RegFilters.Interval;
                if (dlg.ShowDialog() != DialogResult.OK) return;
                // At least two files are needed for a comparison.
                if (dlg.FileNames.Length <= 1)
                {
                    MessageBox.Show("Вы должны выбрать минимум 2 интервала");
                    return;
                }
                var intervals = dlg.FileNames.Select(f => new RecordInterval(f, false)).ToList();

                List<string> curves = GetCurveNames(intervals);
                var selDlg = new ItemsSelectionDlg(curves, false);
                // Unlike CompareCurrentRecord, cancelling this dialog does not abort. curves then
                // keeps every common name and the comparison runs with all of them.
                if (selDlg.ShowDialog() == DialogResult.OK)
                {
                    curves.Clear();
                    foreach (object o in selDlg.SelectedItems)
                        curves.Add(o.ToString());
                }
                if (curves.Count == 0)
                {
                    MessageBox.Show("Вхождение кривых не найдено");
                    return;
                }
                Compare(intervals, curves, false);

            }
        }
    }
}

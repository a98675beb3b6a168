/*
 * Exports collected step records to a text file and records RegData frames into a temporary log
 * file while time registration runs. The log file follows a fixed order: OpenOutputFile creates or
 * reopens the temp file, WriteRegData appends frames to it, and PrepareOutputPath closes it,
 * copies it to its final path and deletes it. The other handlers manage the curve checklist, the
 * elapsed-time label, the values shown under the graph cursor and the panel's initial state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using ZedGraph;
using Brideno;
using Brideno.Controls;
using LineCurve = Brideno.Registration.LineCurve;
using RegData = Brideno.RegData;
using System.Text;
using System.Globalization;

namespace Registration3
{
    public partial class RegByTimeDlg : Form
    {
        /// <summary>
        /// The header is "Time", the number of checked curves, then each curve's mnemonic, so two
        /// checked curves A and B give "Time,2,A,B". Each data row is the time, an empty field that
        /// lines up with the count column, then one value per checked curve in checklist order.
        /// </summary>
        private void ExportRecordsToFile(object sender, EventArgs e)
        {
            if (addedRecords.Count > 0)
            {
                StringBuilder s = new StringBuilder();
                List<LineCurve> list = new List<LineCurve>();
                foreach (object item in curveList.CheckedItems)
                {
                    CurveChecketItem it = item as CurveChecketItem;
                    if (it != null)
                    {
                        list.Add(it.Curve);
                    }
                }
                int chk_n = list.Count;
                s.AppendFormat("Time,{0}", chk_n);
                foreach (LineCurve c in list)
                {
                    s.AppendFormat(",{0}", GetMnemonic(c));
                }
                s.Append("\r\n");
                foreach (OneStepRecord r in addedRecords)
                {
                    // An index of 1250 is written as 12.5. The invariant culture makes the decimal
                    // separator a dot on every locale.
                    s.AppendFormat(CultureInfo.InvariantCulture, "{0},", GetDestIndex(r) / 100.0);
                    foreach (LineCurve c in list)
                    {
                        double val;
                        if (!r.CurvesData.TryGetValue(c.Name, out val))
                        {
                            // A checked curve that has no value in this record is written as
                            // -9999.
                            val = -9999.0;
                        }
                        s.AppendFormat(CultureInfo.InvariantCulture, ",{0}", val);
                    }
                    s.Append("\r\n");
                }
                // The name is the date string, three underscores and the planshet name. An
                // existing file with that name is overwritten, not appended to.
                using (StreamWriter sw = new StreamWriter(Brideno.RegPaths.RecordedDataPath
                    + @"\" + (string)GetDateString(true) + "___" + Planshet.Name + ".txt", false))
                {
                    sw.Write(s.ToString());
                }
            }
            // The records are cleared even when there was nothing to export, and the export button
            // stays disabled until new records arrive.
            addedRecords.Clear();
            exportButton2.Enabled = addedRecords.Count > 0;
        }
        private void OpenOutputFile()
        {
            if (logStream != null)
            {
                logStream.Close();
            }
            // The previous stream is closed; a temp file that PrepareOutputPath has not moved yet
            // is reopened, so its frames are kept.
            if (logFileName != null && File.Exists(logFileName))
            {
                logStream = new FileStream(logFileName, FileMode.Append);
                return;
            }
            // GetTempFileName creates an empty file with a unique name, and FileMode.Create opens
            // it from the start.
            logFileName = Path.GetTempFileName();
            logStream = new FileStream(logFileName, FileMode.Create);
        }
        /// <summary>
        /// logFileName is not reset here. After the delete, File.Exists is false, so the next
        /// OpenOutputFile creates a fresh temp file instead of reopening this one.
        /// </summary>
        private void PrepareOutputPath(string path)
        {
            if (logStream != null)
            {
                logStream.Close();
            }
            if (logFileName != null)
            {
                if (File.Exists(logFileName))
                {
                    string dir = Path.GetDirectoryName(path);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    // File.Copy without overwrite throws if a file already exists at path, and the
                    // temp file is then not deleted.
                    File.Copy(logFileName, path);
                    File.Delete(logFileName);
                }
            }
        }
        private void WriteRegData(RegData rd)
        {
            if (TimeRegistring)
            {
                // After PrepareOutputPath, the closed stream reports CanWrite as false, so frames
                // arriving then are dropped without error.
                if (logStream != null && logStream.CanWrite)
                {
                    SerializeToStream(rd, logStream);
                }
            }
        }

        private void OnNoOpEvent(object sender, EventArgs e)
        {
        }

        private void OnStretchCheckChanged(object sender, EventArgs e)
        {
            ((Reg3Config)Brideno.Registration.Planshet.CurrentPlanshet.user_config).RegByTimeStretchToDepth = autoModeCheck.Checked;
          // Stretch-to-depth mode uses a step of 10; otherwise the step is 100. A new RecSession
          // is built with that step before ApplyImmStep runs.
          ImmStep = autoModeCheck.Checked ? 10 : 100;
          session = new Brideno.Registration.RecSession(ImmStep);
          ApplyImmStep();
        }

        private void uncheckAllBtn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < curveList.Items.Count; i++)
            {
                curveList.SetItemChecked(i, false);
            }
        }

        private void CheckAllCurves(object sender, EventArgs e)
        {
            for (int i = 0; i < curveList.Items.Count; i++)
            {
                curveList.SetItemChecked(i, true);
            }
        }

        private void UpdateElapsedLabel(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            if (this.TimeRegistring)
            {
                TimeSpan span = DateTime.Now - startTime;
                // Hours are not padded, so 1 h 5 min 9 s shows as 1:05:09.
                string res = span.Hours.ToString() + ":" + span.Minutes.ToString("00") +
                    ":" + span.Seconds.ToString("00");
                elapsedLabel.Text = res;
            }
            else
            {
                elapsedLabel.Text = "00:00:00";
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            CenterAxisOn(lastUpdateTime);
        }

        private void UpdateCurveValues(object sender, EventArgs e)
        {
            int last_i = 0;
            double at_least_m = double.MaxValue;
            double m1;
            double lx;
            string name;
            if (graphControl.CurrentCursor != null)
            {
                lx = graphControl.CurrentCursor.Location.X;
                name = curveBuffers.Keys.First();
                // Finds the point in the first buffer whose X is nearest the cursor. With points
                // at 10.0 and 10.5 and the cursor at 10.4, index 1 wins. On a tie, strict < keeps
                // the earlier point.
                for (int i = 0; i < curveBuffers[name].Count; i++)
                {
                    m1 = Math.Abs(curveBuffers[name][i].X - lx);
                    if (m1 < at_least_m)
                    {
                        at_least_m = m1;
                        last_i = i;
                    }
                }

                foreach (object item in curveList.Items)
                {
                    CurveChecketItem cci = item as CurveChecketItem;
                    if (cci != null && curveBuffers.ContainsKey(cci.Curve.Name))
                    {
                        if (curveBuffers[cci.Curve.Name].Count > 0)
                        {
                            // The index found in the first buffer is used for every curve, so all
                            // buffers must keep their points in the same order.
                            cci.Value = curveBuffers[cci.Curve.Name][last_i].Y;
                        }
                    }
                }

                curveList.Invalidate();
                // Point X values are OLE Automation dates, which is why the cursor X converts back
                // to a date and time.
                DateTime limit = DateTime.FromOADate(lx);
                statusLabel.Text = String.Format("{0} {1} {2}",
                    limit.ToShortDateString(), "", limit.ToLongTimeString());
            }
            else
            {
                statusLabel.Text = "";
            }
        }

        private void ClearStatusText(object sender, EventArgs e)
        {
            statusLabel.Text = "";
        }

        private void InitializeControls(object sender, EventArgs e)
        {
            bool? panelVisible = (bool?)GetUserSetting(this.Name + (string)LookupResource(53690));
            // The panel is collapsed only when the stored setting is explicitly false. A missing
            // setting leaves it expanded.
            if (panelVisible.HasValue && !panelVisible.Value)
            {
                CollapsePanel();
            }
            SetSelectedEnumValue(modeCombo, GetRegByTimeMode());
        }
    }
}

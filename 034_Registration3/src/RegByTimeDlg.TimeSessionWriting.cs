/*
 * Turns data gathered by time-based registration into an interval file, and handles the dialog's
 * events. WriteTimeSession fills this.session in one of two ways. In time-depth mode it uses the
 * records the session already holds. In depth mode it builds records from the points in pointList.
 * It then describes the session's index range in an IntervalInfo, writes the file, notifies the
 * plug-ins, makes a backup copy and resets the shared state. RealClose raises closeRequested
 * before closing so that ConfirmFormClosing lets the close proceed; any other close only hides the
 * form or shows a warning.
 */
namespace Registration3
{
    using Brideno;
    using Brideno.Plugins;
    using Brideno.Registration;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using ZedGraph;

    public partial class RegByTimeDlg : Form
    {
        /// <summary>
        /// Returns without writing or clearing anything when time-depth mode has fewer than two
        /// session records, or depth mode has fewer than two registered points. Any other mode goes
        /// straight to the empty-session check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteTimeSession()
        {
            DisposeStream(StringTable.Strings.GetString(53052));
            if (GetRegByTimeMode() == RegByTimeMode.TimeDepthRegister)
            {
                if (GetRecSessionCount(this.session) < 2)
                {
                    return;
                }
            }
            else if (GetRegByTimeMode() == RegByTimeMode.DepthRegister)
            {
                if (this.pointList.Count < 2)
                {
                    return;
                }
                // Auto mode spreads each point's stored records over the depth span running to the
                // next point, or to CurrentDepth for the last point, one record per 10-unit step.
                if (this.autoModeCheck.Checked)
                {
                    int step = 10;
                    for (int index = 0; index < this.pointList.Count; index++)
                    {
                        RegistredOnPoint onPoint = this.pointList[index];
                        long depthFrom = onPoint.Depth;
                        long depthTo;
                        if (index + 1 < this.pointList.Count)
                        {
                            depthTo = GetRegistredOnPointDepth(this.pointList[index + 1]);
                        }
                        else
                        {
                            depthTo = this.CurrentDepth;
                        }
                        // Equal ends would give a single step, so the span is widened to 100 past
                        // the point's depth. For example, 1000..1000 becomes 1000..1100.
                        if (depthFrom == depthTo)
                        {
                            depthTo = GetRegistredOnPointDepth(onPoint) + 100L;
                        }
                        // Ordering the ends keeps the loop below stepping upward even when the
                        // next point lies shallower.
                        long min = Math.Min(depthFrom, depthTo);
                        long max = Math.Max(depthFrom, depthTo);
                        depthFrom = min;
                        depthTo = max;
                        // For 1000..1100 with step 10, stepCount is 10, but the inclusive loop
                        // runs 11 times. The last step therefore has stepIndex 10 and maps to
                        // index Count - 3.
                        int stepCount = Math.Max(1, (int)(Math.Abs(depthFrom - depthTo) / step));
                        int stepIndex = 0;
                        for (long depth = depthFrom; depth <= depthTo; depth += step)
                        {
                            // Maps this depth step onto a stored record in proportion:
                            // stepIndex/stepCount scaled to (Count - 3). With depths 1000..1100
                            // and step 10, stepCount is 10, so the middle step 5 picks index
                            // (Count - 3) / 2. Decimal division keeps the fraction before
                            // truncation. stepCount is at least one, so a span under one step
                            // maps its single step to index zero.
                            int dataIndex = (int)((decimal)stepIndex / stepCount * (onPoint.Count - 3));
                            stepIndex++;
                            // Steps whose mapped index falls outside the point's data container
                            // are dropped. This includes negative indexes when Count is below 3.
                            if (dataIndex >= 0 && dataIndex < GetDataContainerCount(onPoint.Data))
                            {
                                OneStepRecord record = onPoint.Data.GetData(dataIndex);
                                // Each placed record is re-indexed from its step depth, and its
                                // TrueDepth is set to the depth of the point it came from.
                                SetDestIndex(record, ComputeDestIndex(depth, step));
                                record.TrueDepth = GetRegistredOnPointDepth(onPoint);
                                // Only the first step of each span carries a mark, flagged as
                                // present and manual.
                                if (depth == depthFrom)
                                {
                                    MMark mark = new MMark();
                                    SetMMPresent(mark, true);
                                    SetIsManual(mark, true);
                                    SetRecordMMark(record, mark);
                                }
                                this.session.AddRecord(record);
                            }
                        }
                    }
                }
                else
                {
                    // Without auto mode, every stored record of every point is appended in order.
                    // Each record is tagged with its point's depth and is not re-indexed.
                    foreach (RegistredOnPoint onPoint in this.pointList)
                    {
                        for (int index = 0; index < onPoint.Data.Count; index++)
                        {
                            OneStepRecord record = onPoint.Data.GetData(index);
                            SetTrueDepth(record, GetRegistredOnPointDepth(onPoint));
                            AppendRecord(record);
                        }
                    }
                }
            }

            // An empty session writes nothing and also leaves the session, accumulator and point
            // list uncleared.
            if (GetRecSessionCount(this.session) == 0)
            {
                return;
            }
            // The range runs from the session's smallest index to its largest at the session's
            // step. Registrator info is attached only when a registrator is current.
            DepthDiapason diapason = new DepthDiapason(GetMinIndex(this.session), GetMaxIndex(this.session), GetStep(this.session));
            IntervalInfo info = new IntervalInfo(this.Planshet, diapason, this.session, (WellInfo)GetCurrentWellInfo());
            if (GetCurrentRegistrator() != null)
            {
                info.RegistratorInfo = ((Registrator)GetCurrentRegistrator()).GetRecordInfo();
            }
            SetRegistredByTime(info, true);
            // The name comes from the configured mask by default. Time-depth mode replaces it with
            // a name built from the date string and the Planshet's serialized name, and makes the
            // interval use true depth in place of depth.
            string name = FileNameFormatter.GetName(info, (string)GetFileNameMask(GetConfig()));
            if (GetRegByTimeMode() == RegByTimeMode.TimeDepthRegister)
            {
                SetReplaceDepthToTrueDepth(info, true);
                name = string.Concat(new string[] { StringTable.Strings.GetString(13476), StringExtentions.GetDateString(true), (string)LookupResource(44152), (string)GetSerializedName(this.Planshet), StringTable.Strings.GetString(53088) });
            }
            // The interval folder is created on demand so that the write below has a target
            // directory.
            string directoryName = string.Concat(RegPaths.IntervalsPath, GetIntervalsFolder(Reg3Config.Instance), LookupResource(5874));
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            string filename = string.Concat(directoryName, name, (string)LookupResource(7952));
            // Writing and plug-in notification need more than one record. A session with exactly
            // one record skips them but still goes through the backup and reset steps.
            if (GetRecSessionCount(this.session) > 1)
            {
                WriteLogLine(LookupResource(53144));
                WriteIntervalRecord(this.session, info, filename);
                IRegPlugin[] regPluginArray = (IRegPlugin[])GetPlugins();
                for (int index = 0; index < regPluginArray.Length; index++)
                {
                    ((IRegPluginBase)regPluginArray[index]).WritingInterval(filename, info, (RecSession)GetSession());
                }
                DisposeStream(LookupResource(53218));
            }
            // The backup path repeats the interval folder and file name under the backup root. A
            // copy is made only if a file already exists at filename.
            string backupName = string.Concat(new string[] { (string)GetBackUpIntervalsPath(), (string)GetIntervalsFolder(GetConfig()), (string)LookupResource(5874), name, (string)LookupResource(7952) });
            if (!Directory.Exists(Path.GetDirectoryName(backupName)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(backupName));
            }
            DisposeStream(LookupResource(53290));
            if (File.Exists(filename))
            {
                CopyFileWithProgress(filename, backupName);
            }
            PrepareOutputPath(string.Concat(Path.GetDirectoryName(filename), (string)LookupResource(5874), Path.GetFileNameWithoutExtension(filename), StringTable.Strings.GetString(10438)));
            // The reset happens only after writing, so the next registration starts from an empty
            // session, a zero accumulator and no points.
            ClearSession(this.session);
            this.depthAccumulator = 0;
            ClearRegistredOnPoints(this.pointList);
        }

        /// <summary>
        /// The mode is only stored, applied and saved when the sender is itself a RegByTimeMode
        /// value. The auto-mode checkbox is refreshed in every case and is shown only in depth
        /// mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleModeChanged(object sender, EventArgs e)
        {
            if (sender is RegByTimeMode)
            {
                SetRegByTimeMode(Reg3Config.Instance, (RegByTimeMode)sender);
                this.ApplyRegMode();
                Reg3Config.Save();
            }
            this.autoModeCheck.Visible = GetRegByTimeMode() == RegByTimeMode.DepthRegister;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleFormClosed(object sender, FormClosedEventArgs e)
        {
            // Stopping the timer keeps polling from running after the form has closed.
            this.pollTimer.Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleNoOpEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// ItemCheck fires before the checked state changes, so visibility is taken from NewValue.
        /// Only a CurveChecketItem whose curve name is in curveItems is updated, but the graph is
        /// redrawn either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleCurveItemCheck(object sender, ItemCheckEventArgs e)
        {
            CurveChecketItem item = this.curveList.Items[e.Index] as CurveChecketItem;
            if ((item != null) && this.curveItems.ContainsKey((string)GetCurveName(item.Curve)))
            {
                LineCurve curve = item.Curve;
                bool visible;
                this.curveItems[(string)GetCurveName(item.Curve)].IsVisible = visible = e.NewValue == CheckState.Checked;
                SetVisibleInRegByTime(curve, visible);
            }
            UpdateCurves2(this.graphControl);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleStartClick(object sender, EventArgs e)
        {
            this.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleStopClick(object sender, EventArgs e)
        {
            this.Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleIntervalChanged(object sender, EventArgs e)
        {
            // The box holds seconds and is scaled to milliseconds, so 1.5 gives 1500. Any value
            // that truncates to 0 ms stops polling instead of restarting the timer.
            int interval = (int)(this.intervalBox.Value * 1000m);
            if (interval != 0)
            {
                this.pollTimer.Interval = interval;
                this.pollTimer.Start();
            }
            else
            {
                this.pollTimer.Stop();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RealClose()
        {
            // The flag must be set before Close so that ConfirmFormClosing does not cancel. The
            // session is written before closing and disposed only afterwards.
            this.closeRequested = true;
            this.WriteTimeSession();
            base.Close();
            this.session.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveLayoutSettings()
        {
            // Size and location are saved only while the form is shown.
            if (!base.Visible)
            {
                return;
            }
            SaveUserSetting(base.Name + (string)LookupResource(5838), base.Size);
            UserSettings.Set(base.Name + (string)LookupResource(5852), base.Location);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NewActivation()
        {
            // Brings the mode combo in line with the mode stored in the configuration.
            SetSelectedEnumValue(this.modeCombo, GetRegByTimeMode());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfirmFormClosing(object sender, FormClosingEventArgs e)
        {
            // Layout is saved on every close attempt. Unless RealClose started it, the close is
            // cancelled: the form is hidden when not registering, and while registering a warning
            // is shown and the form stays open.
            this.SaveLayoutSettings();
            if (this.closeRequested)
            {
                return;
            }
            e.Cancel = true;
            if (!this.TimeRegistring)
            {
                base.Hide();
                return;
            }
            MessageBox.Show(Utils.Loc(StringTable.Strings.GetString(53338), (string)LookupResource(53382), (string)LookupResource(53464)), base.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateWriteButton(object sender, EventArgs e)
        {
            // Each call adds pendingRecord, when it is set, to addedRecords. The export button is
            // enabled once at least one record has been collected.
            if (this.pendingRecord != null)
            {
                this.addedRecords.Add(this.pendingRecord);
            }
            this.exportButton2.Enabled = this.addedRecords.Count > 0;
        }
    }
}

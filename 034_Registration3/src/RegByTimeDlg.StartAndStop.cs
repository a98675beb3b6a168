/*
 * Runs registration by time: a refresh tick builds a record, computes its channels and curves, and
 * passes it through UpdateCurves3. UpdateCurves3 feeds that record to the time LAS writer, the
 * movement detector, the open point while registering, the curve buffers and the list values.
 * Start opens a point at the current depth and opens the output file. Stop pauses the poll timer
 * and exchange, closes the point's depth range and saves the point in the way the mode selects. A
 * finally block restores the timer and the exchange flag.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Registration3
{
    public partial class RegByTimeDlg : Form
    {
        /// <summary>
        /// AcquireRecord passes currentRecord as lastrd, so the reads through the field and through
        /// the parameter see the same record.
        /// </summary>
        private void UpdateCurves3(Brideno.OneStepRecord lastrd)
        {
            if (((Brideno.Reg3Config)GetConfig()).AutoWriteTimeLas)
                AddTimeLasData(timeAutoWriter, lastrd);

            SetMovementDepth(movementDetector, lastrd.DestIndex, lastrd.Time);

            // Records join currentPoint only between Start, which sets TimeRegistring, and Stop,
            // which clears it.
            if (TimeRegistring)
                AddOneStepRecord(currentPoint, currentRecord);

            // repaintDue limits list repaints and graph refreshes to at most one per 200 ms of record
            // time, while buffers and values are still updated on every record.
            bool repaintDue = false;
            // The gap is measured in record time, not wall time. With records 150 ms apart, the
            // first gap is 150 and gives no repaint, the second is 300 and repaints, then the gap
            // counts again from that record.
            TimeSpan ts = currentRecord.Time - lastUpdateTime;
            if (ts.TotalMilliseconds > 200)
            {
                repaintDue = true;
                lastUpdateTime = currentRecord.Time;
            }

            foreach (string key in currentRecord.CurvesData.Keys)
            {
                // Keys without a buffer are skipped, so only curves that have a buffer collect
                // points.
                if (!curveBuffers.ContainsKey(key))
                    continue;
                curveBuffers[key].Add(currentRecord.Time.ToOADate(), currentRecord.CurvesData[key]);
                // Each time a buffer grows past 9900 points, Remove is called once.
                if (curveBuffers[key].Count > 9900)
                {
                    curveBuffers[key].Remove();
                }
            }

            ZedGraph.Scale scale = GetGraphPane().XAxis.Scale;
            // Auto scaling is turned off so the X range stays where CenterAxisOn or the user last
            // set it.
            scale.MinAuto = false;
            scale.MaxAuto = false;

            if (autoCheck.Checked)
            {
                double newestTime = lastrd.Time.ToOADate();
                // The axis is recentred only when the newest point leaves the visible range, so it
                // jumps in steps instead of scrolling on every record.
                if (newestTime > scale.Max || newestTime < scale.Min)
                    CenterAxisOn(lastrd.Time);
            }

            // List values change only when no cursor is on the graph; a curve missing from the
            // record keeps its previous value.
            if (GetCurrentCursor(graphControl) == null)
            {
                foreach (object localClItem in curveList.Items)
                {
                    CurveChecketItem clItem = localClItem as CurveChecketItem;
                    if (clItem == null) continue;
                    string curveName = (string)GetCurveName(clItem.Curve);
                    if (!lastrd.CurvesData.ContainsKey(curveName))
                        continue;
                    clItem.Value = lastrd.CurvesData[curveName];
                }

                if (repaintDue)
                {
                    curveList.SuspendLayout();
                    curveList.Invalidate();
                    curveList.ResumeLayout();
                }
            }

            if (repaintDue)
                UpdateCurves2(graphControl);
        }

        private void CenterAxisOn(DateTime center)
        {
            ZedGraph.Scale scale = GetGraphPane().XAxis.Scale;
            // The window is twice GetStabilityOADate wide, centred on the given time, measured in
            // OLE Automation days.
            scale.Min = center.ToOADate() - GetStabilityOADate();
            scale.Max = center.ToOADate() + GetStabilityOADate();
        }

        private void AcquireRecord()
        {
            CalculateChannels(currentRecord, Cfg, Planshet);
            CalculateCurves2(currentRecord, Planshet);
            // Both fields get CurrentDepth here; AppendRecord and the loop in Stop later overwrite
            // DestIndex with their own counters.
            currentRecord.DestIndex = CurrentDepth;
            currentRecord.TrueDepth = CurrentDepth;
            UpdateCurves3(currentRecord);
            // The finished record moves to pendingRecord and a fresh record replaces it, so the
            // next tick starts empty.
            pendingRecord = currentRecord;
            currentRecord = new Brideno.OneStepRecord(0L);
        }

        private void OnRefreshTick(object sender, EventArgs e)
        {
            // Ticks do nothing while the connected registrator has exchange suspended, which Stop
            // sets during its save.
            if (Brideno.Registrator.CurrentConnected && Brideno.Registrator.Current.SuspendExchange)
                return;

            if (IsDisposed)
                return;

            // A zero interval turns acquisition off without stopping the timer.
            if (intervalBox.Value != decimal.Zero)
                AcquireRecord();
        }

        public void Start()
        {
            if (((Brideno.Reg3Config)GetConfig()).AutoWriteTimeLas)
            {
                timeAutoWriter.WriteInterval = GetAutoWriteTimeLasInterval(GetConfig());
                StartTimeLasWriter(timeAutoWriter, Planshet);
            }

            // By this point the time LAS writer has already started, even when this check blocks
            // registration.
            if (GetRegByTimeMode() == Brideno.RegByTimeMode.Normal && IsRecording() && GetBlockTimeAndDepthRecord(GetConfig()))
            {
                MessageBox.Show(Resources2.Strings.Get(52712), this.Text);
                return;
            }

            startTime = DateTime.Now;
            Registration.StartRecordTime = DateTime.Now;
            TimeRegistring = true;

            currentPoint = new RegistredOnPoint();
            // The new point starts with a zero-length range at the current depth.
            SetDiapason(currentPoint, new Brideno.Registration.DepthDiapason(CurrentDepth, CurrentDepth));
            SetStabTime(movementDetector, ((Brideno.PriborConfig)GetPriborCfg()).StabTime);

            OpenOutputFile();
        }

        private void AppendRecord(Brideno.OneStepRecord record)
        {
            // With ImmStep 10 and depthAccumulator 0, three calls give DestIndex 0, 10 and 20.
            record.DestIndex = depthAccumulator;
            session.AddRecord(record);
            depthAccumulator += ImmStep;
        }

        private static void WriteLogLine(object o)
        {
            string fileName = GetBackUpPath() + LookupResource(52902);
            // The writer is opened once, on first use, in append mode with code page 1251. It is
            // flushed after every line.
            if (logWriter == null)
                logWriter = new StreamWriter(fileName, true, Encoding.GetEncoding(1251));
            logWriter.WriteLine(GetDateString(false) + LookupResource(3986) + o);
            logWriter.Flush();
        }

        public void Stop()
        {
            DisposeStream(Resources2.Strings.Get(52928));

            if (((Brideno.Reg3Config)GetConfig()).AutoWriteTimeLas)
                StopTimeLasWriter(timeAutoWriter);

            // The finally block closes the progress window only if this call showed it.
            bool progressShown = Brideno.Progress.Show((string)LookupResource(52946), false);
            isClosing = true;
            pollTimer.Stop();
            bool suspended = false;

            try
            {
                if (Brideno.Registrator.Current != null)
                {
                    suspended = Brideno.Registrator.Current.SuspendExchange;
                    // The earlier value is kept so that finally puts it back rather than forcing
                    // false.
                    Brideno.Registrator.Current.SuspendExchange = true;
                }

                if (autoModeCheck.Checked)
                {
                    if (pointList.Count > 0)
                        SetDiapason(pointList[pointList.Count - 1], new Brideno.Registration.DepthDiapason(CurrentDepth, lastDepthValue));

                    // With CurrentDepth 100 and lastDepthValue 120, the last point gets 100 to 120
                    // and the current point gets 100 to 140.
                    SetDiapason(currentPoint, new Brideno.Registration.DepthDiapason(CurrentDepth, Math.Max(CurrentDepth, lastDepthValue) + Math.Abs(CurrentDepth - lastDepthValue)));
                }

                lastDepthValue = CurrentDepth;
                TimeRegistring = false;

                // An empty point ends Stop here. The finally block still restarts the timer and
                // restores exchange.
                if (GetRegistredOnPointCount(currentPoint) <= 0)
                    return;

                Brideno.RegByTimeMode mode = GetRegByTimeMode();
                if (mode == Brideno.RegByTimeMode.Average)
                {
                    Brideno.OneStepRecord avgRecord = (Brideno.OneStepRecord)GetAvgRecord2(currentPoint);
                    avgRecord.TrueDepth = GetPointDepth();
                    AppendRecord(avgRecord);
                }
                else if (mode == Brideno.RegByTimeMode.Points)
                {
                    currentPoint.SetDepth(GetPointDepth());
                    pointList.Add(currentPoint);
                }

                // These two modes copy every record of the point into the session. DestIndex
                // counts from 0 in ImmStep steps, apart from depthAccumulator.
                if (GetRegByTimeMode() == Brideno.RegByTimeMode.Normal || GetRegByTimeMode() == Brideno.RegByTimeMode.Continuous)
                {
                    WriteLogLine(LookupResource(52984) + GetDataContainerCount(currentPoint.Data).ToString());

                    long depth = 0L;
                    int count = GetDataContainerCount(currentPoint.Data);
                    for (int i = 0; i < count; i++)
                    {
                        Brideno.OneStepRecord rec = currentPoint.Data.GetData(i);
                        rec.DestIndex = depth;
                        session.AddRecord(rec);
                        depth += ImmStep;

                        // StepCounter keeps counting across calls, so this fires each time its
                        // value before incrementing is a multiple of 1000, not once per stop.
                        if (StepCounter++ % 1000 == 0)
                            DisposeStream(LookupResource(53044) + i.ToString());

                        if (i % 100 == 0)
                            SetProgressValue(i, count);
                    }

                    WriteTimeSession();
                }

                // The point is replaced only after it has been saved.
                currentPoint = new RegistredOnPoint();
            }
            finally
            {
                isClosing = false;
                pollTimer.Start();

                if (progressShown)
                    CloseProgress();

                if (Brideno.Registrator.Current != null)
                    Brideno.Registrator.Current.SuspendExchange = suspended;
            }
        }
    }
}

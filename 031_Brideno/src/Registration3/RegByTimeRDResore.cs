/*
 * Rebuilds a time-based registration from a raw record file. Records are read in order, grouped
 * into buckets of timeStep seconds, and each bucket becomes one step of a RecSession backed by a
 * temporary file. Steps get evenly spaced indexes ImmStep apart instead of depths. The session is
 * then written as an .interval file in the configured intervals folder, and the registration's
 * plugins are notified. Errors and cancellation are shown in a message box, and the session is
 * cleared and closed in every case.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.IO;
using System.Windows.Forms;

namespace Registration3
{
    public class RegByTimeRDResore
    {
        public RegByTimeRDResore(Planshet plt, PriborConfig cfg, IRegistration registration)
        {
            Plt = plt;
            Cfg = cfg;
            Registration = registration;
        }

        /// <summary>
        /// Spacing between restored step indexes. It is read when each instance creates its
        /// session, so a change affects only instances built later.
        /// </summary>
        public static int ImmStep = 100;
        readonly RecSession TimeRecordSession = new RecSession(ImmStep);

        public Planshet Plt { get; }
        public PriborConfig Cfg { get; }
        public IRegistration Registration { get; }

        public void Restore(string fileName, double timeStep)
        {
            // The session writes into a temporary file in the application folder.
            TimeRecordSession.Start(RegPaths.App + "TimeRecordSessionRestore.temp", false);
            bool showProgress = Progress.Show("Обработка данных", false, false);

            try
            {
                long realDepth = 0;
                using (FileStream rd = File.OpenRead(fileName))
                {
                    bool first = true;
                    var nextTime = DateTime.Now;

                    var record = new OneStepRecord(0);
                    long oldDepth = 0;
                    while (rd.Position < rd.Length)
                    {
                        Progress.SetValue(rd.Position, rd.Length);
                        // Cancelling throws, and the catch below reports it like any other
                        // processing failure.
                        if (Progress.Canceling)
                            throw new CancelException();

                        var regData = RegData.Deserialize(rd);
                        if (first)
                        {
                            // The first record sets the first boundary. With timeStep 2 and a
                            // first record at 10:00:00, the first bucket closes on the first
                            // record later than 10:00:02.
                            nextTime = regData.Time.AddSeconds(timeStep);
                        }

                        first = false;

                        // Taken from the current record before the boundary test, so a closed
                        // bucket's TrueDepth is the depth of the record that closes it.
                        oldDepth = regData.DepthCM;

                        var rdReg = new RegistredData(regData, Cfg, Plt);

                        // A record later than the boundary closes the current bucket; a record
                        // exactly at the boundary stays in it.
                        if (regData.Time > nextTime)
                        {
                            record.CalculateChanels(Cfg, Plt);
                            record.CalculateCurves(Plt);
                            record.DestIndex = oldDepth;
                            record.TrueDepth = oldDepth;

                            // Indexes count steps rather than depth: the first bucket gets ImmStep
                            // and the next 2 * ImmStep, so with 100 they run 100, 200, 300.
                            realDepth += ImmStep;
                            record.DestIndex = realDepth;
                            TimeRecordSession.AddRecord(record);
                            nextTime = nextTime.AddSeconds(timeStep);
                            record = new OneStepRecord(0);
                            // The record that crossed the boundary opens the new bucket.
                            record.AddData(rdReg);
                        }
                        else
                        {
                            record.AddData(rdReg);
                        }
                    }
                    // The bucket still open at the end of the file is closed the same way, so its
                    // records are kept.
                    if (!first)
                    {
                        record.CalculateChanels(Cfg, Plt);
                        record.CalculateCurves(Plt);
                        record.TrueDepth = oldDepth;
                        realDepth += ImmStep;
                        record.DestIndex = realDepth;
                        TimeRecordSession.AddRecord(record);
                    }

                    // The output folder is the intervals root plus the configured subfolder,
                    // created if missing.
                    string savePath = Path.Combine(RegPaths.IntervalsPath, Reg3Config.Instance.IntervalsFolder);
                    if (!Directory.Exists(savePath))
                        Directory.CreateDirectory(savePath);


                    // The range covers the indexes actually written, at the session's step.
                    var range = new DepthDiapason(TimeRecordSession.MinIndex, TimeRecordSession.MaxIndex, TimeRecordSession.Step);


                    var interval = new IntervalInfo(Plt, range, TimeRecordSession, WellInfo.CurrentWellInfo);
                    if (Registrator.Current != null)
                        interval.RegistratorInfo = Registrator.Current.GetRecordInfo();

                    interval.RegistredByTime = true;

                    // The fileName parameter is reused for the generated name; the source stream
                    // was opened from it earlier.
                    fileName = FileNameFormatter.GetName(interval, Reg3Config.Instance.FileNameMask);

                    string path = Path.Combine(savePath, "[RD]" + fileName + ".interval");

                    // A session with a single step is neither written nor reported as saved.
                    if (TimeRecordSession.Count > 1)
                    {
                        RecordInterval.WriteInterval(TimeRecordSession, interval, path);
                        foreach (var p in Registration.Plugins)
                            p.WritingInterval(path, interval, Registration.Session);
                    }
                    if (showProgress)
                        Progress.Close();

                    if (TimeRecordSession.Count > 1)
                        MessageBox.Show("Файл сохранен по пути:\r\n" + path, "Восстановление через RD", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception e)
            {
                if (showProgress)
                    Progress.Close();

                // The message shows the exception text, including the one thrown when the user
                // cancels.
                MessageBox.Show("Не удалось выполнить обработку данных:\r\n" + e.Message, "Восстановление через RD", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on success and on failure, so the temporary session is closed either way.
                TimeRecordSession.Clear();
                TimeRecordSession.Close();
                if (showProgress)
                    Progress.Close();
            }

        }

        public void WriteTimeSession(string fileName)
        {

        }
    }
}

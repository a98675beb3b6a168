/*
 * Splits a stream of time-stamped step records into consecutive time windows and saves each window
 * as its own LAS file. Start creates an output folder and a first recording session. AddData
 * appends cloned records with a growing index until a record arrives more than WriteInterval
 * minutes after the window start. WriteLAS then swaps in a fresh session and saves the old one on
 * a background thread via a temp file. Stop flushes the remaining window.
 */
namespace Registration3
{
    using Brideno;
    using Brideno.Registration;
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;

    public class TimeLASAutoWriter
    {
        private Brideno.Registration.Planshet _plt;
        private string LASDirectory;
        private bool _isRegistered;
        /// <summary>
        /// Index given to the next record; it restarts at 0 for each window and grows by ImmStep.
        /// </summary>
        private int _depth;
        private Brideno.Registration.RecSession _lasRegistrator;
        /// <summary>
        /// Start time of the current window; the first record added to an empty session overwrites
        /// the constructor's value.
        /// </summary>
        private DateTime _timeOfLastWriting;

        // Интвервал записи от предыдущей в минутах
        private int _writeInterval;

        public TimeLASAutoWriter()
        {
            _timeOfLastWriting = DateTime.Now;
            _writeInterval = 30;
        }

        private string LASRootDirectory
        {
            get
            {
                return System.IO.Path.Combine(Brideno.RegPaths.TimeRecordsPath, GetResourceString(45650));
            }
        }

        public int WriteInterval
        {
            get
            {
                return _writeInterval;
            }
            set
            {
                _writeInterval = value;
            }
        }

        private static string GetResourceString(int id)
        {
            return Resources2.Strings.FqYXV7RdmY(id);
        }

        public void Start(Brideno.Registration.Planshet plt)
        {
            _plt = plt;
            _depth = 0;
            System.IO.Directory.CreateDirectory(LASRootDirectory);
            // The folder name joins "LAS", the formatted start time, a resource separator and the
            // planshet name, so each Start gets its own folder.
            LASDirectory = System.IO.Path.Combine(LASRootDirectory, "LAS" + DateTime.Now.ToString(GetResourceString(45668)) + GetResourceString(44152) + plt.Name);
            System.IO.Directory.CreateDirectory(LASDirectory);
            _lasRegistrator = new Brideno.Registration.RecSession(RegByTimeDlg.ImmStep);
            _lasRegistrator.Start(System.IO.Path.GetTempFileName(), false);
            // The flag is set last, so AddData ignores records until a session exists.
            _isRegistered = true;
        }

        public void Stop()
        {
            // The flag is cleared before the final flush, so later records are not added.
            _isRegistered = false;
            WriteLAS();
        }

        public void AddData(OneStepRecord r)
        {
            if (!_isRegistered)
                return;

            // The window is timed from its first record, not from Start.
            if (_lasRegistrator.Count == 0)
            {
                _timeOfLastWriting = r.Time;
            }

            TimeSpan span = r.Time - _timeOfLastWriting;
            // With a 30 minute interval and a start of 10:00, a record at 10:30:00 stays (30.0 is
            // not > 30), but one at 10:30:01 triggers a flush.
            if (span.TotalMinutes > WriteInterval)
            {
                WriteLAS();
                // The triggering record becomes index 0 of the new window.
                _timeOfLastWriting = r.Time;
                _depth = 0;
            }

            // Cloned so that setting DestIndex leaves the caller's record unchanged.
            r = (OneStepRecord)r.GetClone();
            r.DestIndex = _depth;
            _lasRegistrator.AddRecord(r);
            _depth += RegByTimeDlg.ImmStep;
        }

        public void WriteLAS()
        {
            RecSession sess = _lasRegistrator;
            _lasRegistrator = new Brideno.Registration.RecSession(RegByTimeDlg.ImmStep);
            _lasRegistrator.Start(System.IO.Path.GetTempFileName(), false);
            System.Threading.Thread clcThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(WriteLAS));
            // The window start travels with the session because AddData overwrites the field right
            // after this returns.
            clcThread.Start(Tuple.Create(sess, _timeOfLastWriting));
        }

        /// <summary>
        /// Accepts either a bare session, which uses the current window start for the name, or a
        /// session/start tuple.
        /// </summary>
        public void WriteLAS(object prm)
        {
            Brideno.Registration.RecSession sess = prm as Brideno.Registration.RecSession;
            DateTime intervalStart = _timeOfLastWriting;
            Tuple<Brideno.Registration.RecSession, DateTime> sessInfo = prm as Tuple<Brideno.Registration.RecSession, DateTime>;
            if (sessInfo != null)
            {
                sess = sessInfo.Item1;
                intervalStart = sessInfo.Item2;
            }

            if (sess == null)
                return;

            if (sess.Count == 0)
                return;

            Brideno.Registration.IntervalInfo interval;
            try
            {
                try
                {
                    string tmp;
                    string name;
                    Brideno.Registration.DepthDiapason diaposon = new Brideno.Registration.DepthDiapason(sess.MinIndex, sess.MaxIndex, sess.Step);
                    interval = new Brideno.Registration.IntervalInfo(_plt, diaposon, sess, Brideno.WellInfo.CurrentWellInfo);
                    if (Brideno.Registrator.Current != null)
                        interval.RegistratorInfo = Brideno.Registrator.Current.GetRecordInfo();

                    interval.RegistredByTime = true;

                    // The name uses the interval start captured when the session was swapped out,
                    // so later changes made by AddData do not affect it.
                    name = System.IO.Path.Combine(LASDirectory, "LAS" + intervalStart.GetDateString(true) + GetResourceString(44152) + _plt.Name + @".las");

                    Brideno.LasWritingParams param = null;
                    tmp = System.IO.Path.GetTempFileName();
                    // Makes save errors throw so the catch below reports them.
                    Brideno.Registration.RecSession.ThrowSavingException = true;
                    sess.ShowLASSavingProgress = false;
                    // Cloned so that clearing Sk leaves the planshet's own settings untouched.
                    param = _plt.LasWritingParams.CloneXml() as Brideno.LasWritingParams;
                    param.Sk = null;
                    sess.SaveCurvesToLAS(diaposon, _plt.LineCurves.Where(l => l.SaveCurveToLas).ToArray(), tmp, false, interval, param);

                    // Writing to a temp file first means the final name appears only once the LAS
                    // is complete.
                    File.Move(tmp, name);
                }
                catch (Exception ex)
                {
                    // On failure the window's file is not produced, and the error goes only to the
                    // console.
                    Console.WriteLine(ex.Message);
                }
            }
            finally
            {
                sess.Dispose();
            }
        }
    }
}

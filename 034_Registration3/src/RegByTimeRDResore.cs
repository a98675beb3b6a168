/*
 * Rebuilds a registration interval from a file of serialized RegData samples by grouping them into
 * consecutive time windows of a given length in seconds. Restore reads the file sample by sample
 * and accumulates samples into a OneStepRecord until one arrives past the current window's end. It
 * then closes the step and stores it in the instance's RecSession with an index that grows by
 * ImmStep per step. At the end it writes the session as an interval file, hands it to each
 * registered plugin, and reports the outcome in a message box. The small static helpers below each
 * wrap one library or application call.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Registration3
{
    public class RegByTimeRDResore
    {
        private readonly Planshet planshet;
        private readonly PriborConfig config;
        /// <summary>
        /// Index distance between consecutive restored steps; the static constructor sets it to
        /// 100.
        /// </summary>
        public static int ImmStep;
        /// <summary>
        /// Created with the ImmStep value current at construction time, so changing ImmStep later
        /// does not affect existing instances. The same session object is reused by every Restore
        /// call, which starts it at the beginning and clears and closes it in the finally block.
        /// </summary>
        private RecSession session = new RecSession(ImmStep);
        public RegByTimeRDResore(Planshet plt, PriborConfig cfg)
        {
            planshet = plt;
            config = cfg;
        }

        public Planshet Planshet => planshet;

        public PriborConfig Config => config;

        /// <summary>
        /// timeStep is the window length in seconds. With timeStep = 5 and a first sample at T0,
        /// samples up to T0+5 are collected into step 1. The first sample later than T0+5 closes
        /// step 1 at index 100 and opens step 2 with a deadline of T0+10. The deadline advances by
        /// only one timeStep per closed step, so after a long gap each following sample can close a
        /// step of its own until the deadline catches up.
        /// </summary>
        public void Restore(string fileName, double timeStep)
        {
            StartSession(session, ConcatTwoStrings(RegPaths.App, GetResourceString(45358)), false);
            // The returned flag records whether a progress window was opened; every CloseProgress
            // call below is guarded by it.
            bool progressShown = ShowProgress(GetResourceString(50), false);
            try
            {
                // Running index assigned to closed steps: 100 for the first, then 200, 300 and so
                // on with the default ImmStep.
                long destIndex = 0L;
                using (FileStream stream = (FileStream)OpenFile(fileName))
                {
                    // Stays true only while no sample has been read, which is how an empty file is
                    // told apart after the loop.
                    bool first = true;
                    // Placeholder deadline; it is replaced from the first sample's time before it
                    // is ever compared.
                    DateTime dateTime = GetNow();
                    OneStepRecord oneStepRecord = new OneStepRecord(0L);
                    // Holds the DepthCM of the most recently read sample.
                    long depth = 0L;
                    // The stream length is queried again on each pass, and a sample is read while
                    // any unread bytes remain.
                    while (stream.Position < GetStreamLength(stream))
                    {
                        // Position and length are passed as decimals so the progress bar tracks
                        // how far through the file reading has gone.
                        SetProgressValue(ToDecimal(stream.Position), ToDecimal(GetStreamLength(stream)));
                        // Cancelling raises CancelException, which is handled by the general catch
                        // below like any other error and shows its message.
                        if (IsProgressCanceling())
                            throw new CancelException();
                        RegData regData = RegData.Deserialize(stream);
                        if (first)
                        {
                            DateTime startTime = GetRegTime(regData);
                            // The first window ends timeStep seconds after the first sample's
                            // time.
                            dateTime = startTime.AddSeconds(timeStep);
                        }
                        first = false;
                        // The depth is taken before a possible step close, so a closed step's
                        // TrueDepth becomes the depth of the sample that starts the next step.
                        depth = GetRegDepth(regData);
                        RegistredData registredData = new RegistredData(regData, Config, Planshet);
                        // A sample exactly at the deadline still belongs to the current step; only
                        // a strictly later time closes it.
                        if (GetRegTime(regData) > dateTime)
                        {
                            // Channels are calculated before curves, and both run before the
                            // record is added to the session.
                            oneStepRecord.CalculateChanels(Config, Planshet);
                            oneStepRecord.CalculateCurves(Planshet);
                            SetDestIndex(oneStepRecord, depth);
                            SetTrueDepth(oneStepRecord, depth);
                            // The running index is increased first, so the first stored step gets
                            // ImmStep rather than zero.
                            destIndex += ImmStep;
                            // This sets DestIndex to the running step index, replacing the depth
                            // value assigned a few lines above.
                            SetDestIndex(oneStepRecord, destIndex);
                            AddSessionRecord(session, oneStepRecord);
                            dateTime = dateTime.AddSeconds(timeStep);
                            // The sample that crossed the deadline is not lost: it becomes the
                            // first sample of the new step.
                            oneStepRecord = new OneStepRecord(0L);
                            AddRegistredData(oneStepRecord, registredData);
                        }
                        else
                        {
                            AddRegistredData(oneStepRecord, registredData);
                        }
                    }
                    // The step still open at the end of the file is closed the same way, so its
                    // samples are kept.
                    if (!first)
                    {
                        oneStepRecord.CalculateChanels(Config, Planshet);
                        oneStepRecord.CalculateCurves(Planshet);
                        SetTrueDepth(oneStepRecord, depth);
                        destIndex += ImmStep;
                        SetDestIndex(oneStepRecord, destIndex);
                        AddSessionRecord(session, oneStepRecord);
                    }

                    // The target folder is built by plain concatenation of the intervals path, the
                    // configured intervals folder and a resource string, so any separators must
                    // already be part of these parts.
                    string folder = (string)ConcatThreeStrings(GetIntervalsPath(), GetIntervalsFolder(GetReg3Config()), GetResourceString(5874));
                    if (!DirectoryExists(folder))
                        EnsureDirectory(folder);
                    // The depth range for the interval comes from the session's minimum and
                    // maximum record indexes and its step.
                    DepthDiapason depthDiapason = new DepthDiapason(GetMinIndex(session), GetMaxIndex(session), GetSessionStep(session));
                    IntervalInfo intervalInfo = new IntervalInfo(Planshet, depthDiapason, session, (WellInfo)GetCurrentWellInfo());
                    // Registrator information is attached only when a current registrator exists;
                    // otherwise the property is left unset.
                    if (GetCurrentRegistrator() != null)
                        intervalInfo.RegistratorInfo = (LasInfoCollection)ReadRecordInfo(GetCurrentRegistrator());
                    // Marks the interval as one built from time-based grouping.
                    SetRegistredByTime(intervalInfo, true);
                    // The fileName parameter is reused here for the name produced from the
                    // configured mask; the input path is no longer needed at this point.
                    fileName = (string)FormatFileName(intervalInfo, ((Reg3Config)GetReg3Config()).FileNameMask);
                    // The final path is a resource prefix, the formatted name and a resource
                    // suffix, combined with the folder.
                    string path = (string)CombinePath(folder, ConcatThreeStrings(GetResourceString(45420), fileName, GetResourceString(7952)));
                    // Both the interval file and the plugins need at least two records. With zero
                    // or one record nothing is written and no success message is shown.
                    if (GetSessionCount(session) > 1)
                    {
                        WriteIntervalRecord(session, intervalInfo, path);
                        IRegPlugin[] plugins = (IRegPlugin[])GetPlugins();
                        for (int index = 0; index < plugins.Length; index++)
                            WriteIntervalToPlugin(plugins[index], path, intervalInfo, GetRegSession());
                    }
                    // The progress window is closed before the success message so the dialog is
                    // not shown behind it.
                    if (progressShown)
                        CloseProgress();
                    if (GetSessionCount(session) > 1)
                        ShowMessage(ConcatTwoStrings(GetResourceString(45432), path), GetResourceString(45484), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                if (progressShown)
                    CloseProgress();
                // Shows the exception's message after a resource prefix; this path also covers
                // user cancellation and file read errors.
                ShowMessage(ConcatTwoStrings(GetResourceString(45534), ex.Message), GetResourceString(45484), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs on success, error and cancellation alike, leaving the shared session empty
                // and closed for the next Restore call.
                ClearSession(session);
                CloseSession(session);
                if (progressShown)
                    CloseProgress();
            }
        }

        public void WriteTimeSession(string fileName)
        {
        }

        /// <summary>
        /// Runs before any instance is created, so the session field of each new instance sees 100
        /// unless ImmStep is reassigned first.
        /// </summary>
        static RegByTimeRDResore()
        {
            ImmStep = 100;
        }

        /// <summary>
        /// Looks up an application resource string by numeric key; the result is cast to string by
        /// callers.
        /// </summary>
        internal static object GetResourceString(int a)
        {
            return Resources2.Strings.FqYXV7RdmY(a);
        }

        internal static object ConcatTwoStrings(object a, object b)
        {
            return string.Concat((string)a, (string)b);
        }

        /// <summary>
        /// The bool argument is passed to RecSession.Start as given; Restore passes false.
        /// </summary>
        internal static void StartSession(object a, object b, bool c)
        {
            ((RecSession)a).Start((string)b, c);
        }

        /// <summary>
        /// Returns whatever Progress.Show reports, which Restore uses as the flag for closing the
        /// window later.
        /// </summary>
        internal static bool ShowProgress(object a, bool b)
        {
            return Brideno.Progress.Show((string)a, b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OpenFile(object a)
        {
            // File.OpenRead opens the file read-only and throws if it is missing, and that
            // exception reaches Restore's catch block.
            return File.OpenRead((string)a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal ToDecimal(long a)
        {
            return new decimal(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetStreamLength(object a)
        {
            return ((Stream)a).Length;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProgressValue(decimal a, decimal b)
        {
            Brideno.Progress.SetValue(a, b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsProgressCanceling()
        {
            return Brideno.Progress.Canceling;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetRegTime(object a)
        {
            return ((RegData)a).Time;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRegDepth(object a)
        {
            // Returns the sample's depth in centimetres as an int, widened to long by Restore.
            return ((RegData)a).DepthCM;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDestIndex(object a, long b)
        {
            ((OneStepRecord)a).DestIndex = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTrueDepth(object a, long b)
        {
            ((OneStepRecord)a).TrueDepth = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddSessionRecord(object a, object b)
        {
            ((RecSession)a).AddRecord((OneStepRecord)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddRegistredData(object a, object b)
        {
            ((OneStepRecord)a).AddData((RegistredData)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIntervalsPath()
        {
            return RegPaths.IntervalsPath;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReg3Config()
        {
            return Reg3Config.Instance;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetIntervalsFolder(object a)
        {
            return ((Reg3Config)a).IntervalsFolder;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatThreeStrings(object a, object b, object c)
        {
            return string.Concat((string)a, (string)b, (string)c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object a)
        {
            return Directory.Exists((string)a);
        }
        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders and does nothing if
        /// the folder already exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object EnsureDirectory(object a)
        {
            return Directory.CreateDirectory((string)a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetMinIndex(object a)
        {
            return ((RecSession)a).MinIndex;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetMaxIndex(object a)
        {
            return ((RecSession)a).MaxIndex;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSessionStep(object a)
        {
            return ((RecSession)a).Step;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentWellInfo()
        {
            return WellInfo.CurrentWellInfo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentRegistrator()
        {
            return Registrator.Current;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadRecordInfo(object a)
        {
            return ((Registrator)a).GetRecordInfo();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRegistredByTime(object a, bool b)
        {
            ((IntervalInfo)a).RegistredByTime = b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatFileName(object a, object b)
        {
            return FileNameFormatter.GetName((IntervalInfo)a, (string)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePath(object a, object b)
        {
            return Path.Combine((string)a, (string)b);
        }
        /// <summary>
        /// Restore checks this count twice: once before writing the interval and plugins, and once
        /// before the success message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetSessionCount(object a)
        {
            return ((RecSession)a).Count;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteIntervalRecord(object a, object b, object c)
        {
            RecordInterval.WriteInterval((RecSession)a, (IntervalInfo)b, (string)c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlugins()
        {
            // The array of registered plugins; each one receives the written path and interval
            // info in turn.
            return Registration.Plugins;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRegSession()
        {
            // Returns the application-wide registration session, which is what the plugins are
            // given rather than the local restored session.
            return Registration.Session;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteIntervalToPlugin(object a, object b, object c, object d)
        {
            ((IRegPluginBase)a).WritingInterval((string)b, (IntervalInfo)c, (RecSession)d);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseProgress()
        {
            Brideno.Progress.Close();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowMessage(object a, object b, MessageBoxButtons c, MessageBoxIcon d)
        {
            // Returns the dialog result, which Restore ignores because only an OK button is
            // offered.
            return MessageBox.Show((string)a, (string)b, c, d);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearSession(object a)
        {
            ((RecSession)a).Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseSession(object a)
        {
            ((RecSession)a).Close();
        }
    }
}

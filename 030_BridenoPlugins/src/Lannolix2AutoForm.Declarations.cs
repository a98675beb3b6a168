using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno.Registrators;

namespace Brideno.Plugins
{
    /// <summary>
    /// The declarations the other pieces of the form use and none of them holds, written from their uses.
    /// </summary>
    public partial class Lannolix2AutoForm : Form
    {
        #region Fields

        /// <summary>
        /// The form last made; IsInstanceNull/GetInstance read it.
        /// </summary>
        static Lannolix2AutoForm instance;

        /// <summary>
        /// Path of the form's settings file (set by the static constructor).
        /// </summary>
        public static string ConfigFile;

        /// <summary>
        /// Whether a table read sends the read command to the tool first (an unasked table frame
        /// starts a read that does not).
        /// </summary>
        static bool readSendsCommand;

        /// <summary>
        /// The form's settings.
        /// </summary>
        Lannolix2AutoConfig formConfig = new Lannolix2AutoConfig();

        /// <summary>
        /// Worker of the assembly table read (AutoWorker_DoWork).
        /// </summary>
        BackgroundWorker asmWorker;

        /// <summary>
        /// Worker of a test item run.
        /// </summary>
        BackgroundWorker testWorker;

        /// <summary>
        /// Worker of an automatic open/close step (bw_DoWork).
        /// </summary>
        BackgroundWorker bw;

        /// <summary>
        /// The last frame received, and whether a new one came since Wait last cleared the flag.
        /// </summary>
        RegData lastFrame;
        volatile bool dataUpdated;

        /// <summary>
        /// The table frame taken by the last read; null when the read failed.
        /// </summary>
        RegData tableFrame;

        /// <summary>
        /// While set, table frames received OK are collected in tableFrames; the last one is the table used.
        /// </summary>
        bool collectTableFrames;
        readonly List<RegData> tableFrames = new List<RegData>();

        /// <summary>
        /// Size of the telemetry data zone read after a table (word 2045 of a full frame); null when unknown.
        /// </summary>
        int? telemetryZoneSize;

        /// <summary>
        /// Set while a table read runs, so that table frames do not start another.
        /// </summary>
        bool tableReading;

        /// <summary>
        /// Set when a test item failed or was cancelled; RunAllTestItems then skips the rest.
        /// </summary>
        bool testFailed;

        /// <summary>
        /// Bad frames in a row (ReadResponse) and unreadable reads in a row (CheckReadErrors).
        /// </summary>
        int badFrameCount;
        int cntrReadLogErr;

        /// <summary>
        /// Set when an automatic step runs without confirmations; the start of the running step.
        /// </summary>
        bool execTempDance;
        DateTime eventStart;

        /// <summary>
        /// Preset commands of the detector, by the name shown in presetComboBox.
        /// </summary>
        readonly Dictionary<string, string> presetCommands = new Dictionary<string, string>();

        bool realClose;

        #endregion Fields

        public Lannolix2AutoForm()
        {
            InitializeComponent();
            instance = this;
            LoadConfig();
        }

        public Lannolix2AutoStatus Lannolix2AutoStatus { get; set; }

        public int MTVersion { get; set; }

        public Lannolix2AutoTablesData Table => formConfig.Table;

        /// <summary>
        /// The same settings as the WPF window's Lannolix2AutoConfig, copied to and from the form's own.
        /// </summary>
        Brideno.Plugins.Lannolix2AutoConfig ILannolix2AutoForm.Config
        {
            get => new Brideno.Plugins.Lannolix2AutoConfig { PowerType = (Lannolix2Auto.OpenClosePowerType)formConfig.PowerType, OpenVoltage = formConfig.OpenVoltage, CloseVoltage = formConfig.CloseVoltage, MaxOpenTimeS = formConfig.MaxOpenTimeS, Table = formConfig.Table };
            set
            {
                formConfig.PowerType = (OpenClosePowerType)value.PowerType;
                formConfig.OpenVoltage = value.OpenVoltage;
                formConfig.CloseVoltage = value.CloseVoltage;
                formConfig.MaxOpenTimeS = value.MaxOpenTimeS;
                formConfig.Table = value.Table;
            }
        }

        public void LoadConfig()
        {
            if (FileExists(ConfigFile))
            {
                try
                {
                    formConfig = LoadPluginConfig(ConfigFile, typeof(Lannolix2AutoConfig)) as Lannolix2AutoConfig ?? new Lannolix2AutoConfig();
                }
                catch
                { }
            }
            else
            {
                formConfig.Save(ConfigFile);
            }
        }

        public AsmAutoDetectEntry GetAsmEntry(Lannolix2Auto.OpenCloseParams prms)
        {
            return Table?.FirstOrDefault(en => en.PltEntry != null && prms.IsMyEntry(en));
        }

        /// <summary>
        /// The receive tuning run is the WPF model's (Lannolix2AutoFormModel.RunMtReceiveSet); no piece of this form holds one.
        /// </summary>
        public void StartReceiveTuning()
        {
            throw new NotSupportedException("Lannolix2AutoForm: receive tuning runs in Lannolix2AutoWindow.");
        }

        public void RealClose()
        {
            realClose = true;
            Close();
        }

        void Lannolix2AutoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing only hides the form; RealClose (the status plug-in on disconnect) closes it.
            if (!realClose)
            {
                e.Cancel = true;
                Hide();
            }
        }

        public void SetData(RegData rd)
        {
            if (!rd.HasNewData)
                return;
            lastFrame = rd;
            if (collectTableFrames && CheckReceiveOK(rd) && CheckData(rd))
                tableFrames.Add(rd.Clone());
            dataUpdated = true;
            statusLabel.Text = CheckReceiveOK(rd) ? "MT: OK" : "MT: error";
            statusLabel.ForeColor = CheckReceiveOK(rd) ? GetDarkGreenColor() : GetRedColor();
            // A table frame that nobody asked for starts a read that sends no command.
            if (!tableReading && CheckData(rd))
                StartReadAsm(false);
        }

        public void SetData(RegistredData data, RegData rd)
        {
            if (Table == null)
                return;
            var text = new System.Text.StringBuilder();
            foreach (AsmAutoDetectEntry entry in Table)
                if (entry.PltEntry != null)
                    text.Append(entry.PltEntry.Planshet.Name).Append(": ").Append(GetEnumDisplayName(GetEntryErrCodeState(entry, data))).Append("  ");
            moduleStateLabel.Text = text.ToString();
        }

        /// <summary>
        /// Starts the assembly table read (AutoWorker_DoWork); sendCmd: whether the read command goes to the tool.
        /// </summary>
        void StartReadAsm(bool sendCmd)
        {
            readSendsCommand = sendCmd;
            tableReading = true;
            if (Lannolix2AutoStatus != null)
                SetSuspendPlugins(Lannolix2AutoStatus, true);
            if (asmWorker != null)
                CancelWorker(asmWorker);
            asmWorker = NewWorker(AutoWorker_DoWork, AutoWorker_RunWorkerCompleted);
            tableFrame = null;
            buttonsPanel.Enabled = false;
            cancelButton.Visible = true;
            RunWorker(asmWorker);
        }

        BackgroundWorker NewWorker(DoWorkEventHandler work, RunWorkerCompletedEventHandler completed)
        {
            var worker = new BackgroundWorker();
            SetWorkerReportsProgress(worker, true);
            SetWorkerSupportsCancellation(worker, true);
            AddDoWorkHandler(worker, work);
            AddProgressChangedHandler(worker, new ProgressChangedEventHandler(Worker_ProgressChanged));
            AddRunWorkerCompletedHandler(worker, completed);
            return worker;
        }

        /// <summary>
        /// Workers hand their commands and messages to the UI thread: a command goes to the recorder, a text to the log.
        /// </summary>
        void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var state = GetProgressUserState(e);
            if (state is RegCommand cmd)
            {
                if (IsRegistratorConnected())
                    PerformRegistratorCommand(GetCurrentRegistrator(), cmd, null);
            }
            else if (state is string text)
            {
                SetStatusText(text);
                AppendLog(text);
            }
        }

        void Cancel_Click(object sender, EventArgs e)
        {
            testFailed = true;
            foreach (var worker in new[] { asmWorker, testWorker, bw })
                if (worker != null)
                    CancelWorker(worker);
        }

        void ReadAsm_Click(object sender, EventArgs e)
        {
            StartReadAsm(true);
        }

        /// <summary>
        /// Waits for count new frames, sleep ms a pass, up to maxCycle + 2 passes each; throws on cancel
        /// (unless ignoreCanceling) and when no frame comes.
        /// </summary>
        void Wait(BackgroundWorker w, int sleep, int maxCycle, int count, bool ignoreCanceling = false)
        {
            for (int i = 0; i < count; i++)
            {
                dataUpdated = false;
                int c = 0;
                while (!dataUpdated)
                {
                    if (!ignoreCanceling && IsCancellationPending(w))
                        throw new Exception("Cancelled.");
                    if (c++ > maxCycle)
                        throw new Exception("No answer from the recorder.");
                    SleepThread(sleep);
                }
            }
        }

        /// <summary>
        /// Counts bad frames in a row; three on a Vulcan recorder switch S1 to external power. Always true.
        /// </summary>
        bool ReadResponse(RegData rd, BackgroundWorker worker)
        {
            if (rd == null || !CheckReceiveOK(rd))
                badFrameCount++;
            else
                badFrameCount = 0;
            if (GetCurrentRegistrator() is VulcanRegistrator && badFrameCount >= 3)
            {
                ReportWorkerProgress(worker, 0, new RegCommand(RegCommandType.V3SwitchS1ToExPower));
                badFrameCount = 0;
            }
            return true;
        }

        /// <summary>
        /// A frame whose relay (word 3 bit 0) is in the ПС position, as the WPF model's IsPSState reads it.
        /// </summary>
        bool IsPSState(RegData rd)
        {
            return (rd.DataB[3] & 1) == 0;
        }

        void AppendLog(string text)
        {
            logTextBox.AppendText(DateTime.Now.ToLongTimeString() + "\r\n" + text + "\r\n\r\n");
        }

        void SetStatusText(string text)
        {
            SetControlText(statusLabel, text);
        }

        /// <summary>
        /// Sets the supply for a step: the step's opening or closing voltage with the given load (mA), then waits ms.
        /// </summary>
        void SetLoad(int load, int ms, AutoStep step)
        {
            int u = step.Action == ValveAction.Закрытие ? formConfig.CloseVoltage : formConfig.OpenVoltage;
            ReportWorkerProgress(bw, 0, new RegCommand(RegCommandType.SetVoltage, new decimal[] { load == 0 ? 0 : u, load }));
            if (ms > 0)
                SleepThread(ms);
        }

        /// <summary>
        /// Runs one test item on its own worker: waits until the tool's test-state word for the item
        /// says it was tested, and shows the result.
        /// </summary>
        void StartTestItem(bool stable, TestItemType type)
        {
            if (testWorker != null && IsWorkerBusy(testWorker))
                return;
            string name = type.GetType().Name.Replace("TestType", "") + (stable ? "" : " (unstable)");
            TestState result = TestState.NotTested;
            testWorker = NewWorker((s, e) =>
            {
                Attempt(name + ": waiting for the result...", testWorker);
                Identify(rd => GetTestState(rd, type) != TestState.NotTested, 20, name + ": no result.", null);
                result = GetTestState(lastFrame, type);
            }, (s, e) =>
            {
                if (e.Error != null)
                    testFailed = true;
                SetStatusText(e.Error != null ? e.Error.Message : name + ": " + result);
            });
            RunWorker(testWorker);
        }

        /// <summary>
        /// The tool's info words as characters (test-state flags from word 5 on).
        /// </summary>
        static class Info
        {
            public static object Get(RegData data)
            {
                return Array.ConvertAll(data.DataB, w => (char)w);
            }
        }

        private sealed partial class ModuleMatch
        {
            public ValveModule Module;
        }

        /// <summary>
        /// One step of an automatic open/close run (bw_DoWork): the command sent to the tool, its
        /// return command, the recorder values written for it and the module whose state it waits for.
        /// </summary>
        private class AutoStep
        {
            public ValveModule Module;
            public ValveAction Action;
            public int Temperature;
            public string Command;
            public string ReturnCommand;
            public bool HasFeedback;
            public int CoreOffset;
            public int Load;

            public int CoreValue => Module.GetCoreValue();
            public long ParamValue => Module.GetParamValue();

            public bool IsConnected(RegData rd) => Lannolix2AutoStatus.ReceiveOK(rd);
            public bool IsCommandAccepted(RegData rd) => Lannolix2AutoStatus.ReceiveOK(rd) && !Module.IsReplyError(rd);
            public bool IsReturned(RegData rd) => IsCommandAccepted(rd);
            public bool IsStopped(RegData rd) => Lannolix2AutoStatus.ReceiveOK(rd);
            public bool IsStateUnknown(RegData rd) => !Lannolix2AutoStatus.ReceiveOK(rd) || Module.IsReplyError(rd);
            public ValveState GetState(RegData rd) => Module.GetValveState(rd);
        }

        /// <summary>
        /// Result of one test item in the tool's info words (GetTestState).
        /// </summary>
        private enum TestState
        {
            NotTested,
            Passed,
            Failed
        }

        /// <summary>
        /// Kind of object a test item detects; Index is its place in the tool's test-state words.
        /// </summary>
        private abstract class TestItemType
        {
            public abstract int Index { get; }
        }

        private class AcceptTestType : TestItemType
        {
            public override int Index => 0;
        }

        private class RejectTestType : TestItemType
        {
            public override int Index => 1;
        }

        private class UnstableTestType : TestItemType
        {
            public override int Index => 2;
        }

        private class EmptyTestType : TestItemType
        {
            public override int Index => 3;
        }
    }
}

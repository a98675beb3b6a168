/*
 * Handles depth setting, the start of a record, well info editing and the temporary output file of
 * the main registration window. A depth picked in a dialog is scaled by 100 for the imitation
 * counter, the graph jump and the start threshold, and goes unscaled to the connected registrator
 * only when imitation is off. UpdateDepthDisplay starts a record: it sets Recording, makes sure a
 * run-by-time session exists, starts every plugin and may open a temporary stream. WriteData fills
 * that stream, and SetOutputPath later closes it, copies it to the final path and deletes it. The
 * click handlers pass straight on to these methods.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Brideno;
using Brideno.Dialogs;
using System.Xml.Serialization;
using System.Runtime;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Proxies;
using System.Text.Json;
using Brideno.Registration;
using Brideno.Plugins;


namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        public DateTime StartDateTime
        {
            // Backed by lastBlinkTime, which UpdateDepthDisplay sets to the current time whenever
            // a start gets past its blocking check.
            get { return lastBlinkTime; }
            set { lastBlinkTime = value; }
        }

        public DateTime EndDateTime
        {
            get { return RecordStartTime; }
            set { RecordStartTime = value; }
        }
                                                                          
        #region »нициализаци¤ формы, фактически установка пол¤ Well
        private void SetDepthAndSendCommand()
        {
            // When the config forbids depth changes during recording, an active record shows a
            // warning and returns before the dialog opens.
            if (Reg3Config.Instance.DepthChangeWhileReording == false)
                if (Registration.Recording)
                {
                    string msg = "ƒл¤ изменени¤ глубины необходимо прекратить запись";
                    ShowWarningMessageBox(msg, WindowCaption);
                    return;
                }
            SetDepthDlg frm = new SetDepthDlg();
            try
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    decimal depthv = frm.SelectedDepth;
                    RegCommand command;
                    // In imitation mode with a non-zero imitation speed, the imitated depth takes
                    // the chosen value times 100, rounded to an integer; 12.346 becomes 1235.
                    if (Reg3Config.Instance.ImDepthSpeed != 0 && depthImitationMode != DepthImitationMode.Off)
                        depthValue = Convert.ToDecimal(Convert.ToInt32(depthv * 100));

                    // The command goes to hardware only when a registrator is connected and
                    // imitation is off. The depth is passed unscaled, and DepthByMM only picks the
                    // command type.
                    if (GetCurrentRegistrator() != null && IsRegistratorConnected(GetCurrentRegistrator()) && depthImitationMode == DepthImitationMode.Off)
                    {
                        if (frm.DepthByMM)
                            command = new RegCommand(RegCommandType.DepthByMM, depthv);
                        else
                            command = new RegCommand(RegCommandType.Depth, depthv);
                        GetCurrentRegistrator().PerformComand(command, null);
                    }

                    // The cast truncates, so 12.346 gives 1234. The graph jumps only if the dialog
                    // asks for it and that depth is inside the browsable range.
                    long depth = (long)(frm.SelectedDepth * 100);
                    if (GetGoToDepthFlag(frm) && ((DepthDiapason)GetBrowsableDepth(graphPane)).DepthInDiapason(depth))
                        JumpGraphToDepth(graphPane, depth);
                }
            }
            finally
            {
                // Disposes the dialog even if sending the command throws.
                if (frm != null) frm.Dispose();
            }
        }

        private void OnSetDepthClick(object sender, EventArgs e)
        {
            // Uses a variant of the depth dialog with an empty caption and a hidden millimetre
            // checkbox; its value times 100 becomes the start threshold.
            SetDepthDlg dlg = new SetDepthDlg();
            dlg.Text = "";
            dlg.SaveValueContext = "";
            dlg.MM_checkBox.Visible = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                UpdateDepthDisplay((int)(dlg.SelectedDepth * 100));
            }
        }
        

        private void OnRegByTimeClick(object sender, EventArgs e)
        {
            // A new run-by-time dialog is built only when there is no default session or it was
            // disposed; otherwise the existing one is shown and activated again.
            if (GetDefaultSession() == null || GetDefaultSession().IsDisposed)
                RunRegByTimeDialog(new RegByTimeDlg((Planshet)GetPlanshet(), Registration.PriborCfg.CloneXml() as PriborConfig, Registration.Instance));
            ShowControl(GetRegByTimeWindow());
            StartNewActivation(GetRegByTimeWindow());
            BringWindowToFront(GetDefaultSession());
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            HandleRecordingStop();
        }

        private void OnClearDepthClick(object sender, EventArgs e)
        {
            ClearDepth();
        }

        private void OnReportClick2(object sender, EventArgs e)
        {
            SetupMainView();
        }

        private void OnWellInfoClick(object sender, EventArgs e)
        {
            ShowWellInfoDialog();
        }

        private void OnStopClick(object sender, EventArgs e)
        {
            Stop();
        }
        #endregion

        private void ShowWellInfoDialog()
        {
            // The dialog edits the result of CloneXml on the current well info.
            // NotifyWellInfoChanged still runs on OK even when the dialog returns no WellInfo.
            Brideno.Dialogs.Registration.WellInfoDlg frm = new Brideno.Dialogs.Registration.WellInfoDlg(GetCurrentWellInfo().CloneXml() as WellInfo) { Owner = this };
            if (frm.ShowDialog() != DialogResult.OK)
                return;
            if (frm.WellInfo != null)
            {
                SaveWellInfo(frm.WellInfo);
                SetCurrentWellInfo(frm.WellInfo);
                statusWellInfo.Text = GetGisGoalType(GetCurrentWellInfo());
            }
            NotifyWellInfoChanged();
        }

        private void OpenOutputFile()
        {
            // Closes any earlier stream before a new temp file is made; FileMode.Create truncates
            // a file that already exists.
            if (outputStream != null)
                outputStream.Close();
            filePath = (string)CreateTempFileName();
            outputStream = new FileStream(filePath, FileMode.Create);
        }

        private void SetOutputPath(string path)
        {
            path = LimitFileNameLength(path);
            // The stream is closed so the temp file can be copied. Nothing is copied when no temp
            // file was ever created, and the target directory is created on demand.
            if (outputStream != null)
                outputStream.Close();
            if (filePath == null)
                return;
            if (!File.Exists(filePath))
                return;
            string directory = Path.GetDirectoryName(path);
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            CopyFileWithProgress(filePath, path);
            File.Delete(filePath);
        }

        private void WriteData(RegData data)
        {
            // Data is dropped silently when no output file is open, for example after
            // SetOutputPath closed it or when the interval option is off.
            if (outputStream != null && outputStream.CanWrite)
                SerializeRegData(data, outputStream);
        }

        private void ClearDepth()
        {
            UpdateDepthDisplay(0);
        }

        private void UpdateDepthDisplay(int depthCm)
        {
            string depthText;
            string message;

            // Optionally wipes earlier recorded data after the user confirms, and then redraws the
            // graph.
            if (GetSuggestClearDataOnStart(Reg3Config.Instance) && ShowQuestionMessageBox("", WindowCaption, false))
            {
                Registration.ClearData();
                graphPane.Render();
            }
            planshetLabel = null;

            // Aborts before anything is started when time registration is running and the config
            // blocks time and depth recording together.
            if (GetRegByTimeWindow() != null && !GetDefaultSession().IsDisposed && IsTimeRegistering(GetDefaultSession())
                && Reg3Config.Instance.BlockTimeAndDepthRecord)
            {
                message = "";
                ShowMessageBox(message, WindowCaption);
                return;
            }

            StartupSequence();
            IsActive = false;
            lastBlinkTime = DateTime.Now;
            // StartupSequence and the timestamp have already run here, so a false IsRegistering
            // leaves them applied but does not set Recording.
            if (!IsRegistering())
                return;

            statusLabel2.Text = string.Concat(LocalizeText2("", "", ""), "", LocalizeText2("", "", ""), "", Utils.Loc("", "", ""));
            statusLabel2.ForeColor = Color.Red;
            Registration.Recording = true;

            if (GetRegByTimeWindow() == null || GetDefaultSession().IsDisposed)
                RunRegByTimeDialog(new RegByTimeDlg((Planshet)GetPlanshet(), Registration.PriborCfg.CloneXml() as PriborConfig, Registration.Instance));
            // The session is created first if needed, so the mode is always applied to a live
            // session.
            ApplyRegByTimeMode(GetDefaultSession());

            IRegPlugin[] plugins = (IRegPlugin[])GetPlugins();
            for (int i = 0; i < plugins.Length; i++)
                StartPluginRecord(plugins[i]);

            // The temporary output file is opened only when this config flag is set; otherwise
            // WriteData does nothing.
            if (GetRecordIntervalRd(Reg3Config.Instance))
                OpenOutputFile();

            if (GetPlanshetUserFormat(GetPlanshet()).Enabled
                && GetUserFormatRecMode(GetPlanshetUserFormat(GetPlanshet())) == UserDataRocordMode.EveryFrame)
                OpenUserFormatFile(GetPlanshetUserFormat(GetPlanshet()), GetXmlObjectName(GetPlanshet()));

            depthText = "";
            // A zero depthCm, or no current data, leaves the threshold at 0 and the depth text
            // empty. For 1234 the threshold is 1234 and the text shows 12.34; the reference level
            // always comes from the current data.
            ThresholdLevel = 0;
            if (currentData != null)
                ReferenceLevel = GetDepthCm(currentData);
            if (depthCm != 0 && currentData != null)
            {
                ThresholdLevel = depthCm;
                depthText = string.Concat("", (Convert.ToDecimal(depthCm) / 100).ToString(), "");
            }

            ShowNotification(Utils.Loc("", "", ""), LocalizeText2("", string.Concat("", depthText), null), NotifyIconType.Info, 2000);
            // Clears marks left from the previous record.
            Registration.M_Marks.Clear();

            // The remote provider is told about recording only when remoting is enabled and the
            // provider has started.
            if (Reg3Config.Instance.DoStartRemoting && IsWcfProviderStarted())
                SetWcfRecording(true);
        }
    }
}

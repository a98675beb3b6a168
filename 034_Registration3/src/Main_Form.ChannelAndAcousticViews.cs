/*
 * Handles the main registration window's calibration-expiry warnings, the stopping of a recording,
 * and the opening and closing of the channel and acoustic subwindows. The channel and acoustic
 * windows are created on first use, reused until disposed, and subscribed to Registration events
 * only when created. Stop tears down in order: the spectrum view, the recording, the status and
 * scroll bar, the concurrent plugins, the connected registrator, the running-hours counter and the
 * WCF state. Menu handlers switch the channel scale and the ruler visibility, and the ruler
 * choices are persisted through UserSettings.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BrineNor;
using Brideno;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno.Registration;
using Brideno.Properties;
using Brideno.WinForms;
using Registration3.Localization;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// Sorts each calibration into overdue or due within 14 days and shows one combined
        /// warning. For example, with an expiration time of 365 and a calibration 355 days old,
        /// about 10 days remain, so it is listed as due soon. At 350 days old, 15 days remain and
        /// it is not listed.
        /// </summary>
        private void BuildDatesMessage()
        {
            string waveDates = "";
            string line = "";

            // Without a calibration list no warning is shown at all.
            if (Planshet.ClbDatesFull == null)
                return;

            foreach (Brideno.Registration.Planshet.ClbDate data in Planshet.ClbDatesFull)
            {
                string s = data.Name + @"№ корр.:\t" + data.Num + "\t" + data.Date.ToShortDateString() + "\n";
                DateTime date = data.Date;
                // The remaining time is the calibration date plus the configured expiration
                // period, added as days, minus the current time.
                var dd = date.AddDays(Convert.ToDouble(GetClbExpirationTime(GetConfigInstance()))) - DateTime.Now;
                double i = dd.TotalDays;
                // A negative value means already overdue and goes into waveDates. Entries with 14
                // or more days left are dropped.
                if (i < 0)
                    waveDates += s;
                else if (i < 14)
                    line += s;
            }

            string message = "";

            if (waveDates.Length > 0)
                message = message + "Требуется пересчитать прибор!\n" + waveDates + "\n";

            if (line.Length > 0)
                message = message + "\nСкоро потребуется пересчитать прибор:\n" + line + "\n";

            // If both lists are empty, no message box appears.
            if (message.Length > 0)
                ShowWarningMessageBox(message, "Внимание");
        }

        private void Stop()
        {
            if (SpectrsView != null)
            {
                SpectrsView.Close();
            }

            HandleRecordingStop();

            statusLabel2.ForeColor = Color.Black;
            statusLabel2.Text = LocalizedStrings.Idle;

            // The depth scroll bar is enabled again only when auto scale is checked; otherwise its
            // state is left unchanged.
            if (AutoScaleMenu.Checked)
                gpcControl.DepthScrollBar.Enabled = true;

            SetRegistring2(false);

            if (Registration.HandlerCuncurentPlugin != null)
            {
                // Every plugin held by the concurrent handler is stopped one at a time.
                IRegPlugin[] plugs = Registration.HandlerCuncurentPlugin.GetPlugins();

                for (int i = 0; i < plugs.Length; ++i)
                    Registration.StopPlugin(plugs[i]);
            }

            if (Registrator.CurrentConnected)
                Registrator.Current.OnStopRegistring(null);

            StopToolRunningHours();

            // The WCF registering flag is cleared only when remoting start is enabled and the
            // provider has been started.
            if (IsRemotingStartEnabled(GetConfigInstance()) && Brideno.WcfDataProvider.Startred)
                SetWcfRegistring(false);
        }

        private void OnRegistrationRefresh(object sender, EventArgs e)
        {
            SaveSessionCurves(GetSession(), Planshet);
        }

        public void CloseChannelsView()
        {
            if (ChanelsViewDlg != null && !ChanelsViewDlg.IsDisposed)
                ChanelsViewDlg.Close();
        }

        private void OpenChannelsView(object sender, EventArgs e)
        {
            // Event handlers are attached only when a new dialog is built, so reopening a live
            // dialog does not subscribe it twice.
            if ((ChanelsViewDlg == null) || ChanelsViewDlg.IsDisposed)
            {
                ChanelsViewDlg = new ChanelsViewDlg(Planshet, PriborConfig);
                Registration.ChannelsCalculated += ChanelsViewDlg.OnRawData;
                Registration.NewDataAtDepth += ChanelsViewDlg.OnNewDataAtDepth;
                // Timer-calculated data goes to the same handler as data that arrives at a depth.
                Registration.DataCalcByTimer += ChanelsViewDlg.OnNewDataAtDepth;
            }

            ChanelsViewDlg.Show();

            Utils.ActivateWindow(ChanelsViewDlg);
        }

        private void ResetGraph(object sender, EventArgs e)
        {
            RecalculateSession(Registration.Session, Planshet);

            gpcControl.Refresh();
        }

        private void OnJumpToDepthClick(object sender, EventArgs e)
        {
            SetDepthDlg dlg = new SetDepthDlg();
            try
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                    JumpGraphToDepth(gpcControl, (long)(GetSetDepth(dlg) * 100));
            }
            finally
            {
                // The dialog is disposed even if the jump throws.
                if (dlg != null)
                    dlg.Dispose();
            }
        }

        #region AcousticViewForm members

        private void ShowAcousticsIfAvailable(object sender, EventArgs e)
        {
            // The command does nothing when the tablet has no acoustic channels.
            if (Planshet.Acoustics.Count > 0)
                ShowAcousticView(true);
        }

        #endregion

        private void SavePlanshet(object sender, EventArgs e)
        {
            Planshet.Save();
        }
        #region Subwindow open/close

        public void CloseAcousticWindow()
        {
            // RealClose is called instead of Close.
            if (acousticViewForm != null && !acousticViewForm.IsDisposed)
                acousticViewForm.RealClose();
        }

        /// <summary>
        /// When show is false, a new form is created but not displayed. In either case the waves at
        /// the cursor depth are drawn if a form exists.
        /// </summary>
        private void ShowAcousticView(Boolean show)
        {
            if (acousticViewForm == null || acousticViewForm.IsDisposed)
            {
                if (Planshet.Acoustics.Count > 0)
                {
                    acousticViewForm = new AcousticViewForm(Planshet, Registration.Plugins);
                    Registration.RawDataReceived += acousticViewForm.OnRawDataReceived;
                    acousticViewForm.RegCommandSent += AcousticWindowOnRegCommandSent;
                    acousticViewForm.NeedSavePlanshet += SavePlanshet;

                    if (show)
                        acousticViewForm.Show();
                }
            }
            else if (show)
            {
                // A minimized window is restored before it is shown and activated.
                if (acousticViewForm.WindowState == FormWindowState.Minimized)
                    acousticViewForm.WindowState = FormWindowState.Normal;

                acousticViewForm.Show();
                acousticViewForm.Activate();
            }

            // Drawing is skipped when there is no cursor or no record at the cursor depth.
            object cursor = GetCursorPosition(GetMainGraph(gpcControl));
            if (cursor == null)
                return;

            OneStepRecord record = Registration.Session.GetData((long)GetCursorDepth2(cursor));
            if (record == null)
                return;

            if (acousticViewForm != null)
                acousticViewForm.DrawWaves(record);
        }

        #endregion

        private void OpenIntervalDialog(object sender, EventArgs e)
        {
            OpenIntervalDlg dlg = new OpenIntervalDlg();
            // The chosen file is passed to the host as an "-open" command.
            if (dlg.ShowDialog() == DialogResult.OK)
                RunHostCommand(new string[] { "-open", dlg.SelectedFile });
        }

        private void UpdateChannelMenuItems(object sender, EventArgs e)
        {
            // The clicked item acts like a radio button: it is checked and its Tag, converted to
            // an int, sets the scale. All other items are unchecked.
            foreach (ToolStripMenuItem item in channelsMenu.DropDownItems)
            {
                if (sender == item)
                {
                    item.CheckState = CheckState.Checked;
                    SetScale(GetConfigInstance(), Convert.ToInt32(item.Tag));
                }
                else
                {
                    item.CheckState = CheckState.Unchecked;
                }
            }

            SyncChannelMenu();
        }

        private void OnRulerMenuClick(object sender, EventArgs e)
        {
            gpcControl.VRulerVisible = rulerMenuItem.Checked;
            // The ruler visibility is stored under the "ShowHzIcon" key, so the choice persists.
            Brideno.UserSettings.Set("ShowHzIcon", gpcControl.VRulerVisible);
        }


        private void OnDepthScrollMenuClick(object sender, EventArgs e)
        {
            gpcControl.HRulerVisible = depthScrollMenuItem.Checked;
            // The depth ruler visibility is stored under the "ShowVtIcon" key.
            Brideno.UserSettings.Set("ShowVtIcon", gpcControl.HRulerVisible);
        }

        /// <summary>
        /// An empty handler that accepts clicks and does nothing.
        /// </summary>
        private void OnNoOpClick(object sender, EventArgs e)
        {
        }
    }
}

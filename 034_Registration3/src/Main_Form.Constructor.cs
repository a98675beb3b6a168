using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Brideno;
using Brideno.Controls.Registration;
using Brideno.Dialogs.Registrators;
using Brideno.Registration;

namespace Registration3
{
    #region Main form

    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// The caption is read from RegPaths.Reg3VerTitle on every access, so it stays the same
        /// when SetCaptionText changes the form's Text.
        /// </summary>
        public string WindowCaption { [MethodImpl(MethodImplOptions.NoInlining)] get { return RegPaths.Reg3VerTitle; } }

        /// <summary>
        /// Every field is created before the wiring calls run. The notifier receives its
        /// back-reference, the form registers itself as the main registration window, and only then
        /// do Init1 and InitializeForm run, so those calls find the timers, queue, dictionary and
        /// recorder already built.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Main_Form()
        {
            random = new Random();
            startTime = DateTime.Now;
            dataTimer = new Timer();
            ServerChatForm = new RalnoRia.ChatWindow();
            channelValues = new Dictionary<string, double>();
            lastRecordTime = DateTime.Now;
            dataRecorder = new DataRecorder();
            notifier = new NotifyProc();
            receiveErrorTimer = new Timer();
            idleTimer = new Timer();
            pendingData = new Queue<RegData>();
            lastBlinkTime = DateTime.Now;
            RecordStartTime = DateTime.Now;
            // The form starts in the ready state; captionText starts empty rather than null.
            isReady = true;
            captionText = string.Empty;

            // This must be set before ShowNotifyMessage can route anything through notifier.
            notifier.MainForm = this;
            SetMainRegWindow(this);
            MainForm.MainWindowHelper.Init1();
            InitializeForm();
        }

        /// <summary>
        /// This static wrapper over Registration.RegOnPoint makes the by-time dialog shared state
        /// held by Registration, not by this form instance. It is null when no dialog has been
        /// assigned.
        /// </summary>
        private static RegByTimeDlg RegByTimeWindow
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Registration.RegOnPoint; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Registration.RegOnPoint = value; }
        }

        /// <summary>
        /// Depth is divided by 100 as a decimal, so a Depth of 12345 is shown as 123.45 in
        /// FloatFormat. The acoustic view is redrawn only while it exists and is not disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateCursorReadout(object sender, SetCursorEventArgs e)
        {
            statusLabel4.Text = sizes.sample_label + ": " +
                ((decimal)e.Depth / 100).ToString(Brideno.Specific.OTMR4.SigProc2.FloatFormat) + sizes.time_unit + ", " +
                Reg3Config.Instance.DepthUnits;
            if (acousticViewForm == null || acousticViewForm.IsDisposed) return;
            acousticViewForm.DrawWaves((long)e.Depth, graphPane.RecordSession);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void SyncChannelMenu()
        {
            // Each combo item's text is parsed as a decimal from index 3 on. Because the loop does
            // not stop at a match, the last item equal to Scale is selected. Text shorter than
            // three characters, or non-numeric after index 3, makes Substring or Convert throw.
            for (int i = 0; i < channelCombo.Items.Count; i++)
                if (Convert.ToDecimal(channelCombo.Items[i].ToString().Substring(3)) == Reg3Config.Instance.Scale) channelCombo.SelectedIndex = i;

            // Each menu item's Tag is compared with Scale, so the item that matches is checked and
            // every other item is unchecked.
            foreach (ToolStripMenuItem i in channelsMenu.DropDownItems)
                i.CheckState = Convert.ToDecimal(i.Tag) == (decimal)Reg3Config.Instance.Scale ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ClearStatusText(object sender, EventArgs e)
        {
            statusLabel4.Text = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowServerMessage(string caption, string message, NotifyIconType icon)
        {
            ShowNotification(caption, message, icon);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnServerTextMessage(object sender, TextMessageEventArgs e)
        {
            // Invoke runs the chartState delegate on the form's UI thread with title, message and
            // icon in that order. The raising thread waits until the delegate returns.
            Invoke(chartState, new object[] { e.Title, e.Message, e.Icon });
        }

        #region Вывод графических данных

        /// <summary>
        /// These rendering members only forward to graphPane or its TablePane and add no checks of
        /// their own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MainPanelRender()
        {
            graphPane.Render();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MainPanelTablePaneRender()
        {
            graphPane.TablePane.Render();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MainPanelTablePaneDrawDataToTable(OneStepRecord osr)
        {
            graphPane.TablePane.DrawDataToTable(osr);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MainPanelDrawData(OneStepRecord odr, RecSession session)
        {
            graphPane.DrawData(odr, session);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPlanshet(Planshet plt)
        {
            graphPane.Planshet = plt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRegistring(bool registring)
        {
            graphPane.Registring = registring;
        }



        #endregion

        #region Main window methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowNotifyMessage(string title, string msg, NotifyIconType icon, int time)
        {
            // Information is the default, so an icon value not listed in the switch still shows
            // the information icon.
            Icon dlgIcon = SystemIcons.Information;
            switch (icon) { case NotifyIconType.Info: dlgIcon = SystemIcons.Information; break; case NotifyIconType.Warning: dlgIcon = SystemIcons.Warning; break; case NotifyIconType.Error: dlgIcon = SystemIcons.Error; break; };

            notifier.ShowMessage(title, msg, dlgIcon, time);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetReceiveErrorState(string text, bool blinkSate)
        {
            ReceiveError_toolStripLabel.Text = text;
            // Callers alternate blinkSate to make the label blink between red and indian red.
            ReceiveError_toolStripLabel.ForeColor = blinkSate ? Color.Red : Color.IndianRed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCaptionText(string caption)
        {
            Text = caption;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowMessageBox(string msg, string caption)
        {
            MessageBox.Show(this, msg, caption);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShowQuestionMessageBox(string msg, string caption, bool warning = false)
        {
            // The method returns true only for Yes. The warning flag changes just the icon, not
            // the buttons.
            return MessageBox.Show(this, msg, caption, MessageBoxButtons.YesNo, warning ? MessageBoxIcon.Warning : MessageBoxIcon.Question) == DialogResult.Yes;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowWarningMessageBox(string msg, string caption)
        {
            MessageBox.Show(this, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowErrorMessageBox(string msg, string caption)
        {
            MessageBox.Show(this, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DisableToolBox()
        {
            RegParams_toolStrip.Enabled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EnableToolBox()
        {
            RegParams_toolStrip.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CloseRegByTimeWindow()
        {
            // Nothing happens when no by-time dialog has been assigned.
            if (RegByTimeWindow != null)
                RegByTimeWindow.RealClose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRegByTimeStabTime(int time)
        {
            if (RegByTimeWindow != null)
                RegByTimeWindow.StabTimeSec = time;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsTimeRegistring()
        {
            // Null and IsDisposed are checked before TimeRegistring is read, so a closed dialog
            // reports false rather than being touched.
            return RegByTimeWindow != null && !RegByTimeWindow.IsDisposed && RegByTimeWindow.TimeRegistring;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddRegByTimeData(RegData rd, RegistredData data, bool newData)
        {
            // When the by-time dialog is missing or disposed, the data is dropped without any
            // notice to the caller.
            if (RegByTimeWindow != null && !RegByTimeWindow.IsDisposed)
                RegByTimeWindow.AddData(rd, data, newData);
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Shutdown work is passed to the helper. FormClosingEventArgs is not touched, so
            // closing is never cancelled here.
            MainForm.MainWindowHelper.OnClosing();
        }
    }

    #endregion
}

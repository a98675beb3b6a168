/*
 * Holds menu and worker handlers for the main registration window: they open helper windows,
 * prompt for a value and scan files, or switch the layout of the current planshet. Windows that
 * need live data are subscribed here to Registration events (RawDataReceived, NewDataAtDepth,
 * DataCalcByTimer) right after they are created. A background worker loop runs a licence-gated
 * calibration update about every ten seconds until the form is disposed. Dispose releases the
 * designer components before the base form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Windows.Forms;

using Brideno;
using Brideno.Dialogs;
using Brideno.Plugins;
using BrineNor;
using Brideno.Registration;

namespace Registration3
{
    public partial class Main_Form : Form,IMainRegWindow
    {
        #region KeybMidFirstMidLastSens

        private void OpenKbImmForm(object sender, EventArgs e)
        {
            new Brideno.Dialogs.Registrators.KbImmForm().Show();
        }

        private void OpenSettingsCompareForm(object sender, EventArgs e)
        {
            new SettingsCompareForm(Registration.Planshet, (PriborConfig)GetPriborConfig()).Show();
        }

        private void OnWarningMenuClick(object sender, EventArgs e)
        {
            EnsureStayWarningShown();
        }

        /// <summary>
        /// Keeps a single warning window: a live instance is brought forward, and a new one is
        /// created only when none exists or the old one was disposed.
        /// </summary>
        private void EnsureStayWarningShown()
        {
            if (stayWarningForm != null && !stayWarningForm.IsDisposed)
            {
                BringWindowToFront(stayWarningForm);
                return;
            }
            stayWarningForm = new StayWarningForm();
            // The handler is attached before Show so the new window receives raw data from its
            // first frame on.
            Registration.RawDataReceived += stayWarningForm.Registration_RawDataReceived;
            stayWarningForm.Show();
        }

        #endregion
        #region RegByDepth
        /// <summary>
        /// Runs in three steps: choose a raw data file, enter a time, then restore. Cancelling
        /// either dialog or entering text that does not parse ends the handler with no message.
        /// </summary>
        private void RestoreDataByTime(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Filter = (string)GetRawDataFileFilter();
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            GetStringDlg getStringDlg = new GetStringDlg();
            getStringDlg.Text = (string)LookupString(21728);
            if (getStringDlg.ShowDialog() != DialogResult.OK)
                return;
            double time = 0;
            // The entered text goes through NormalizeDecimal before double.TryParse, which reads
            // it with the current culture's number format.
            if (!double.TryParse((string)NormalizeDecimal(getStringDlg.Selected), out time))
                return;
            // The restorer is built from the current planshet, the device config and the running
            // Registration instance, then handed to RestoreFromFile with the chosen path and time.
            RestoreFromFile(new RegByTimeRDResore((Brideno.Registration.Planshet)GetPlanshet(), (PriborConfig)GetPriborConfig(), Registration.Instance), openFileDialog1.FileName, time);
        }
        #endregion
        #region WinFormsMethods
        private void OpenPressureWindow(object sender, EventArgs e)
        {
            // The helper may return null, in which case no event is subscribed.
            PressureClbWindow nData = OpenWindowsHelper.OpenClbPressureWindow(GetControlHandle(this), (Brideno.Registration.Planshet)GetPlanshet());
            if (nData != null)
            {
                Registration.RawDataReceived += nData.Registration_RawDataReceived;
                Registration.NewDataAtDepth += nData.Registration_NewDataAtDepth;
                Registration.DataCalcByTimer += nData.Registration_DataCalcByTimer;
            }
        }
        #endregion
        #region обработка таблицы
        /// <summary>
        /// Shifts the number in every channel name by an entered offset, which may be negative.
        /// </summary>
        private void RenumberChannels(object sender, EventArgs e)
        {
            GetStringDlg frm = new GetStringDlg();
            if (frm.ShowDialog() != DialogResult.OK)
                return;
            int id = 0;
            if (!int.TryParse(frm.Selected, out id))
                return;
            Brideno.Registration.Planshet planshet = Registration.Planshet;
            foreach (Brideno.ChanelInfo chi in (List<Brideno.ChanelInfo>)GetChannelInfos(planshet))
            {
                int oldInt = 0;
                // The first two characters of the name are skipped and the rest must be an
                // integer; for example, a rest of "5" with offset 3 gives the looked-up prefix
                // followed by "8". Names whose rest is not a number, including names of exactly
                // two characters, keep their old value.
                if (int.TryParse(chi.Name.Substring(2), out oldInt))
                {
                    chi.Name = (string)LookupString(3728) + (oldInt + id).ToString();
                }
            }
        }
        /// <summary>
        /// Searches every subfolder of the planshet path for files matching the looked-up pattern
        /// and lists those whose PriborName equals the entered text.
        /// </summary>
        private void FindMatchingPlanshetFiles(object sender, EventArgs e)
        {
            GetStringDlg getStringDlg = new GetStringDlg();
            getStringDlg.Text = "Input string to search in file name";
            if (getStringDlg.ShowDialog() != DialogResult.OK)
                return;
            string nameParam = "";
            foreach (string file in Directory.GetFiles((string)GetPlanshPath(), (string)LookupString(14164), SearchOption.AllDirectories))
            {
                string fileName = file;
                try
                {
                    Planshet newPlanchet = Planshet.FromFile(fileName);
                    // Both sides are trimmed and lowered with the current culture, so the match
                    // ignores case and surrounding spaces.
                    if (newPlanchet.PriborName.Trim().ToLower() == getStringDlg.Selected.Trim().ToLower())
                    {
                        nameParam = nameParam + newPlanchet.RelativeFileName + "\r\n";
                    }
                }
                catch
                {
                }
            }
            // With no match, the result list is replaced by a looked-up message so the box is
            // never empty.
            if (nameParam.Length == 0)
            {
                nameParam = (string)LookupString(21614);
            }
            ShowMessageBox(nameParam, "Select calibration offline");
        }
        /// <summary>
        /// Lists device configs whose V3DriverB equals the entered text; unlike the planshet search
        /// it scans only the top level of CfgPath.
        /// </summary>
        private void LoadMatchingPriborConfig(object sender, EventArgs e)
        {
            GetStringDlg getStringDlg = new GetStringDlg();
            getStringDlg.Text = (string)LookupString(21544);
            if (getStringDlg.ShowDialog() != DialogResult.OK)
                return;
            string nameParam = "";
            foreach (string file in Directory.GetFiles(RegPaths.CfgPath, (string)LookupString(16418)))
            {
                PriborConfig config = (PriborConfig)LoadPriborConfig(file);
                if (config.V3DriverB.Trim().ToLower() == getStringDlg.Selected.Trim().ToLower())
                {
                    nameParam = nameParam + ((XmlSerrializedObject)config).Name + "\r\n";
                }
            }
            if (nameParam.Length == 0)
            {
                nameParam = (string)LookupString(21614);
            }
            ShowMessageBox(nameParam, "Select calibration offline");
        }
        #endregion
        #region обновление IMMv3, калибровок, 
        /// <summary>
        /// Worker loop: each cycle waits 100 slices of 100 ms, about ten seconds, checking disposal
        /// after every slice so the loop ends within about 100 ms of the form closing.
        /// </summary>
        private void CheckLicenceInBackground(object sender, DoWorkEventArgs e)
        {
            while (!IsControlDisposed2(this))
            {
                for (int i = 0; i < 100; i++)
                {
                    Thread.Sleep(100);
                    if (IsControlDisposed2(this))
                        return;
                }
                try
                {
                    // The update runs only when this copy has a licence that includes the
                    // SyncRestart feature; any exception is swallowed so the loop keeps running.
                    if (Brideno.BridenoLicence.ThisReg3HasLicence() && Brideno.BridenoLicence.LicenceHasFeature(Brideno.BridenoLicenceFeature.SyncRestart))
                    {
                        PlanshetConfigs.UpdateFromComputerMainUnitToCalib();
                    }
                }
                catch
                {
                }
            }
        }
        private void OnPlaceholderClick(object sender, EventArgs e)
        {

        }
        private void OnToolStripItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }
        private void OnCloseSessionClick(object sender, EventArgs e)
        {
            CloseSession();
        }
        #endregion
        #region GeoClient
        private void ShowConnectionStatus(object sender, EventArgs e)
        {
            GeoClientHost.ShowConnectionStatusWindow();
        }
        #endregion
        #region Menu MenuStrip
        /// <summary>
        /// The menu item's Tag carries the layout to apply; items without a PlanshetForm tag are
        /// ignored.
        /// </summary>
        private void OpenPlanshetFormFromMenu(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi == null)
                return;
            if (!(tsmi.Tag is PlanshetForm))
                return;
            Planshet this_Planchet = (Planshet)GetPlanshet();
            PlanshetForm planshetForm = tsmi.Tag as PlanshetForm;
            PlanshetForms this_iPlanshetForms = (PlanshetForms)LoadPlanshetForm(this_Planchet);
            // Picking the layout already active does nothing, so the current layout is not saved
            // and re-rendered needlessly.
            if (StringEquals(GetActualFormName(this_Planchet), GetFormName(planshetForm)))
                return;
            // The current layout is saved only when one is active, before the new one replaces it.
            if (GetActualFormName(this_Planchet) != null)
            {
                SaveCurrentPlanshetForm(this_iPlanshetForms, this_Planchet);
            }
            ApplyPlanshetForm(planshetForm, this_Planchet);
            // The graph pane is rendered before its table pane after the new layout is applied.
            RenderGraphPane(graphPaneControl);
            RenderTablePane(graphPaneControl.TablePane);
        }
        private void RefreshGraphPane(object sender, EventArgs e)
        {
            RefreshPanes(GetControlHandle(this));
        }
        #endregion
        #region GeneralRegistrator
        /// <summary>
        /// Designer components are disposed only on an explicit dispose, not from a finalizer, and
        /// the base form is always disposed after them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}

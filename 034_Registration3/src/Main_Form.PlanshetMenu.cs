/*
 * Handles the main window's layout ("Planshet") menu actions: creating, editing, opening and
 * reopening layouts, configuring acoustic windows and curve sets, and the device status label.
 * Most handlers work on the shared Registration.Planshet object. They replace it through
 * SetPlanshet2 or LoadPlanshet and persist it with Save. The configuration dialogs edit an XML
 * clone of the settings, so cancelling leaves the live object untouched; on OK the edited object
 * is written back. ValidateRegistration gates leaving registration by checking the recording and
 * device state, asking for confirmation, offering to save a modified layout and then stopping the
 * current registrator.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;
using System.IO;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno.Registration;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// Does nothing unless the layout is flagged Changed; otherwise it asks with the file name
        /// in the message. On yes it saves the layout first and then the form state built from it.
        /// </summary>
        private void SavePlanshet()
        {
            if (!Registration.Planshet.Changed)
                return;

            string msg = Lang.g(nameof(Resources.PlanshetIsModifedDuringMeasurement)) + Registration.Planshet.FileName + Lang.g(nameof(Resources.PlanshetIsModifed_Q));
            if (!ShowQuestionMessageBox(msg, Lang.g(nameof(Resources.QuestionMessageBoxCaption)), false))
                return;

            Registration.Planshet.Save();
            SaveCurrentPlanshetForm(LoadPlanshetForm(Registration.Planshet), Registration.Planshet);
        }

        /// <summary>
        /// True means registration may be left. If errorReportShown is set, it returns true at once
        /// and skips every check and prompt. It returns false while recording, when a connected
        /// device refuses to disconnect, or when the user declines. SavePlanshet may then ask a
        /// second question, but only for a changed layout.
        /// </summary>
        private bool ValidateRegistration()
        {
            if (errorReportShown)
                return true;

            if (IsRecording())
            {
                ShowMessageBox(Lang.g(nameof(Resources.AcousticViewForm_IsOpen)), WindowCaption);
                return false;
            }

            if (IsRegistratorConnected() && !CanDisconnectRegistrator(Registrator.Current))
                return false;

            if (!ShowQuestionMessageBox(Lang.g(nameof(Resources.DataIsChanged_Save_Q)),
                Lang.g(nameof(Resources.QuestionMessageBoxCaption)), false))
                return false;

            SavePlanshet();

            // Any exception from stopping the registrator is discarded, so the method still
            // returns true.
            try
            {
                if (Registrator.Current != null)
                    Registrator.Current.OnStopRegistring(null);
            }
            catch
            {
            }

            return true;
        }

        private void ActivateMainWindow(object sender, MouseEventArgs e)
        {
            Utils.ActivateWindow(this);
        }

        private void HandleNoOp(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The tooltip always holds the full number, with each separator replaced by a line break.
        /// The label shows at most 30 characters. For a 45-character number it shows the first 30
        /// followed by the suffix. A number of exactly 30 characters also gets the suffix, because
        /// only lengths under 30 skip truncation.
        /// </summary>
        public void SetPriborNumber(string num)
        {
            const int maxL = 30;
            string f_SUT099_ToolStripStatusLabel_Text = Lang.g(nameof(Resources.Priborname));
            priborStatusLabel.ToolTipText = f_SUT099_ToolStripStatusLabel_Text + Environment.NewLine
                                                                        + num.Replace(LookupString(7436).ToString(),
                                                                            Environment.NewLine);

            if (num.Length < maxL)
            {
                priborStatusLabel.Text = f_SUT099_ToolStripStatusLabel_Text + num;
                return;
            }

            priborStatusLabel.Text = f_SUT099_ToolStripStatusLabel_Text + num.Substring(0, maxL) + LookupString(7426);
        }

        private void OnRefreshClick(object sender, EventArgs e)
        {
            CreateDevicesReport();
        }

        /// <summary>
        /// Shows the full text from the tooltip in a message box, but only when it is non-empty.
        /// </summary>
        private void OnStatusLabelClick(object sender, EventArgs e)
        {
            if (priborStatusLabel.ToolTipText == null)
                return;
            if (priborStatusLabel.ToolTipText.Length <= 0)
                return;
            ShowMessageBox(priborStatusLabel.ToolTipText, Lang.g(nameof(Resources.PriborName)));
        }

        /// <summary>
        /// The menu item is enabled only when the layout has at least one acoustic entry and is not
        /// an assembly.
        /// </summary>
        private void OnConfigMenuOpening(object sender, EventArgs e)
        {
            configMenuItem.Enabled = Registration.Planshet.Acoustics.Count > 0
                                 && !Registration.Planshet.IsAssembly;
        }

        /// <summary>
        /// Edits a clone, so Cancel leaves the stored parameters unchanged. After OK, an open
        /// acoustic view gets its base re-read from the stored parameters, and the layout is saved.
        /// </summary>
        private void OnAcousticWindowsConfigClick(object sender, EventArgs e)
        {
            ConfigForm frm = new ConfigForm(CloneObjectXml(GetAcWinsParams(Registration.Planshet))) {Text = configMenuItem.Text};
            if (frm.ShowDialog() != DialogResult.OK)
                return;
            SetAcWinsParams(Registration.Planshet, frm.SelectedObject as CalcAcWinsParams);
            if (acousticViewForm != null)
                acousticViewForm.SetBase(Convert.ToDecimal(((CalcAcWinsParams)GetAcWinsParams(Registration.Planshet)).Base));
            Registration.Planshet.Save();
        }

        /// <summary>
        /// After OK, the edited curve set becomes current and is saved to the curves file. The
        /// current layout is then re-applied through SetPlanshet2.
        /// </summary>
        private void OnCurvesConfigClick(object sender, EventArgs e)
        {

            ConfigForm cf = new ConfigForm(CloneObjectXml(CommonCurvesExtentions.Current), false, PropertySort.NoSort);
            cf.Text = Lang.g(nameof(Resources.CurveSet));

            if (cf.ShowDialog() != DialogResult.OK)
                return;
            CommonCurvesExtentions.Current = cf.SelectedObject as CommonCurves;
            CommonCurvesExtentions.Current.Save((string)GetCurvesFileName());
            SetPlanshet2(Registration.Planshet);
        }

        #region File

        private void OnOpenRecentPlanshetClick(object sender, EventArgs e)
        {
            List<string> fl = new List<string>();
            // AddRecentPlanshet puts the newest entry, the current layout, first, so the loop
            // skips it and lists the rest newest first; with one or no entries nothing is listed.
            for (int i = 1; i < Reg3Config.Instance.RecentPlanshets.Count; i++)
                fl.Add(Reg3Config.Instance.RecentPlanshets[i]);

            RecentPlanshetsForm rf = new RecentPlanshetsForm(fl);
            if (rf.ShowDialog() != DialogResult.OK)
                return;

            // A missing selection or a file that no longer exists is ignored silently.
            // OnRecentItemClick instead reports a missing file.
            if (rf.SelectedItem == null)
                return;
            if (!File.Exists(rf.SelectedItem.FileName))
                return;
            LoadPlanshet(Planshet.FromFile(rf.SelectedItem.FileName));
        }

        private void RebuildRecentMenu()
        {
            CalibrationMenu.DropDownItems.Clear();
            // Same order as the recent-layouts dialog: the first (current) entry is skipped and the
            // rest are added newest first, so the menu is rebuilt from scratch each time.
            for (int i = 1; i < Reg3Config.Instance.RecentPlanshets.Count; i++)
            {
                string f = Reg3Config.Instance.RecentPlanshets[i];
                ToolStripMenuItem item = new ToolStripMenuItem(Path.GetFileNameWithoutExtension(f));
                // The Tag keeps the full path for OnRecentItemClick, while the text shows only the
                // name without its extension.
                item.Tag = f;
                CalibrationMenu.DropDownItems.Add(item);
                item.Click += OnRecentItemClick;
            }
        }

        private void OnRecentItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null) return;
            string fileName = item.Tag as string;
            if (fileName == null) return;
            if (!File.Exists(fileName))
            {
                string fx = Lang.g(nameof(Resources.CannotOpenFile));
                ShowMessageBox(fx + fileName, WindowCaption);
                return;
            }

            LoadPlanshet(Planshet.FromFile(fileName));
        }

        /// <summary>
        /// The assembly file path is built from the layout's directory and parts from
        /// GetAssemblyFile. If that file does not exist, nothing happens.
        /// </summary>
        private void OpenPlanshetFile()
        {
            string asmFile = Path.GetDirectoryName(Registration.Planshet.FileName) + LookupString(5874)
                             + GetAssemblyFile(Registration.Planshet) + LookupString(4406);
            if (!File.Exists(asmFile))
                return;

            AssemblySelectorForm selector = new AssemblySelectorForm(XmlSerrializedObject.FromFile<Asm>(asmFile));
            if (selector.ShowDialog() != DialogResult.OK)
                return;

            Planshet current = Registration.Planshet;
            // The current layout is saved before the selected assembly builds a new layout from
            // it.
            current.Save();
            Planshet created = ((Asm)GetSelectedAssembly(selector)).CreatePlanshet(current);
            // A created layout takes over the current file name, is saved over that file, and
            // replaces the current layout. If none is created, the old one stays.
            if (created != null)
            {
                created.FileName = Registration.Planshet.FileName;
                created.Save();
                Registration.Planshet = created;
            }

            // Plugins are notified after any confirmed selection, including when no new layout was
            // created.
            PriborConfig config = (PriborConfig)GetPriborConfig();
            IRegPlugin[] plugins = (IRegPlugin[])GetPlugins();
            for (int i = 0; i < plugins.Length; i++)
                InvokeAfterSetAsm(plugins[i], Registration.Planshet, config);
        }

        private void OnOpenPlanshetClick(object sender, EventArgs e)
        {
            OpenPlanshetFile();
        }

        #endregion

        /// <summary>
        /// The new layout gets a road distance of 8 before the editor opens. It is applied only on
        /// OK, and the using block disposes the editor either way.
        /// </summary>
        private void OnNewPlanshetClick(object sender, EventArgs e)
        {

            Planshet pl = new Planshet();
            AddRoadDistance(GetRoads(pl), 8m);
            using (PlanshEditor_Form pf = new PlanshEditor_Form(pl))
            {
                if (pf.ShowDialog() == DialogResult.OK)
                {
                    SetPlanshet2(pl);
                }
            }
        }

        private void OnEditPlanshetClick(object sender, EventArgs e)
        {

            // The editor works on a clone. A second clone is kept as a backup.
            PlanshEditor_Form pf = new PlanshEditor_Form((Registration.Planshet.GetClone()));

            try
            {
                pf.RenderPlanshet += OnRenderPlanshRequested;
                Planshet backup = Registration.Planshet.GetClone();
                if (pf.ShowDialog() == DialogResult.OK)
                {
                    SetPlanshet2(GetEditorCurrentPlanshet(pf));
                    Registration.Planshet.Save();
                }
                else
                {
                    // On cancel, Registration.Planshet is reset to the backup taken before the
                    // dialog. This undoes anything that replaced or altered it while the dialog
                    // was open.
                    Registration.Planshet = backup;
                }
            }
            finally
            {
                // The finally block disposes the editor even if showing or applying it throws.
                if (pf != null)
                    pf.Dispose();
            }
        }
    }
}

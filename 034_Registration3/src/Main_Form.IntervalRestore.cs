/*
 * Handles the main registration window's menu actions. It runs interval restores over files picked
 * in a dialog, optionally opening a physical-data reader first, and starts device-specific flash
 * restores. It runs a two-step depth calibration: ReadDepthSettings stores a depth reference in
 * depthCm and baselineDepthCm, and ShowRegistrationReport later compares current data against that
 * reference. It rebuilds a menu of side-panel visibility toggles and launches a downloaded updater
 * before closing the form.
 */
using Brideno.Plugins;
using Brideno.Dialogs.Registration;
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Brideno;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        void OnRestoreClick(object sender, EventArgs e)
        {
            RunIntervalRestore(false);
        }

        /// <summary>
        /// When byTime is true, an MtPhysDataReader is created and must open, or the method returns
        /// without restoring anything. When byTime is false, df stays null and the restorers
        /// receive null.
        /// </summary>
        void RunIntervalRestore(bool byTime)
        {
            using (OpenIntervalDlg o = new OpenIntervalDlg())
            {
                o.TopMost = true;
                o.HideRestore = true;
                if (o.ShowDialog() == DialogResult.OK)
                {
                    using (MtPhysDataReader df = byTime ? new MtPhysDataReader() : null)
                    {
                        if (df != null && !df.Open())
                            return;

                        // Every restorer is given the full selection in a first pass. The second
                        // pass calls RestoreInterval only on restorers whose Files list ended up
                        // non-empty.
                        UniversalRestorer[] rs = CreateRestorers();
                        foreach (UniversalRestorer r in rs)
                        {
                            r.SetFiles(o.SelectedFiles);
                        }
                        foreach (UniversalRestorer r in rs)
                        {
                            if (r.Files.Count > 0)
                                r.Restorer.RestoreInterval(r.Files.ToArray(), df);
                        }
                    }
                }
            }
        }

        void OnRestoreAllClick(object sender, EventArgs e)
        {
            RunIntervalRestore(true);
        }

        void OnSas90RestoreClick(object sender, EventArgs e)
        {
            new Sas90FlashDataRestorer().RestoreInterval();
        }

        void OnSap1RestoreClick(object sender, EventArgs e)
        {
            new SAP1FlashReader().RestoreInterval();
        }

        void OnAmk2000RestoreClick(object sender, EventArgs e)
        {
            new AMK2000SKUFlashDataRestorer().RestoreInterval();
        }

        void OnLannolix2RestoreClick(object sender, EventArgs e)
        {
            new Lannolix2AutoFlashDataRestorer().RestoreInterval();
        }

        /// <summary>
        /// Captures the reference for a later ShowRegistrationReport call. Without current data it
        /// only shows a message and leaves the previously stored reference unchanged.
        /// </summary>
        void ReadDepthSettings()
        {
            string caption = "Compare to current";
            RegData data = currentData;
            if (data != null)
            {
                depthCm = data.DepthCM;
                baselineDepthCm = GetNabeg(data);
            }
            else
            {
                ShowMessageBox("Compare to current Started.", caption);
            }
        }

        void ShowRegistrationReport()
        {
            Reg3Config config = (Reg3Config)GetConfigInstance();
            string unit = string.Concat(" ", EnumTypeConverter.GetEnumName(config.DepthUnits).ToLower());
            string caption = Utils.Loc("CompareToCurrent", "Compare to current", "Сравнение с текущото");

            RegData data = currentData;
            if (data == null)
            {
                ShowMessageBox("Compare to current Started.", caption);
                return;
            }

            // Change in GetNabeg since the reference was stored; it is compared against the change
            // in DepthCM.
            int nabegDiff = GetNabeg(data) - baselineDepthCm;
            if (depthCm == data.DepthCM)
            {
                ShowMessageBox(Utils.Loc("DepthNotChanged", "The depth has not changed since the reference was stored.", null), caption);
                return;
            }
            decimal currentCoefficient = config.DepthCoefficient;
            decimal newCoefficient = 100 + 100m * nabegDiff / (depthCm - data.DepthCM);
            newCoefficient = newCoefficient * (currentCoefficient / 100);

            // The nabeg difference is divided by 100m, so it is shown as a decimal in the
            // configured depth unit.
            string informationString = $"{Utils.Loc("DepthCalibration", "Depth calibration", "Калибриране на дълбочината")}{Environment.NewLine}{Utils.Loc("DepthInterval", "Depth interval", "Интервал на дълбочината")}: {depthCm / 100}{unit} - {data.DepthCM / 100}{unit}{Environment.NewLine}{Utils.Loc("DepthDifference", "Difference", "Разлика")}: {nabegDiff / 100m}{unit}{Environment.NewLine}{Utils.Loc("CurrentCoefficient", "Current coefficient, %: ", "Текущ коефициент, %: ")}{currentCoefficient.ToString("0.0")}{Environment.NewLine}{Utils.Loc("NewCoefficient", "New coefficient, %: ", "Нов коефициент, %: ")}{newCoefficient.ToString("0.0")}{Environment.NewLine}{Utils.Loc("SaveNewCoefficient", "Save the new coefficient?", "Да се запише ли новият коефициент?")}";

            if (!ShowQuestionMessageBox(informationString, caption, false))
                return;

            // The coefficient is only written after the user confirms. If a registrator is
            // connected, SkIn1M scaled by 100 / coefficient is sent to it; for example, SkIn1M 500
            // with coefficient 125 sends 400.
            config.DepthCoefficient = newCoefficient;
            if (IsRegistratorConnected())
                GetCurrentRegistrator().SetSkIn1M(config.SkIn1M * 100 / config.DepthCoefficient, false);

            ShowMessageBox(Utils.Loc("CoefficientSaved", "The new coefficient has been saved.", null), caption);
        }

        void OnDepthSettingsClick(object sender, EventArgs e)
        {
            ReadDepthSettings();
        }

        void OnReportClick(object sender, EventArgs e)
        {
            ShowRegistrationReport();
        }

        void OnGraphPaneResetClick(object sender, EventArgs e)
        {
            zgp.EnableAllSidePanels();
        }

        void OnDisableSidePanelsClick(object sender, EventArgs e)
        {
            zgp.DisableAllSidePanels();
        }

        void RebuildSidePanelMenu(object sender, EventArgs e)
        {
            // Removes every ToolStripMenuItem from the help menu's drop-down, leaving entries of
            // other types, so repeated rebuilds do not duplicate the toggles.
            ToolStripMenuItem[] items = helpMenuItem.DropDownItems.Cast<object>().Where(x => x is ToolStripMenuItem).Select(y => y as ToolStripMenuItem).Where(z => z != null).ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                helpMenuItem.DropDownItems.Remove(items[i]);
            }

            if (zgp.SideElements.Count > 0)
            {
                var p = zgp.SideElements.Keys.GetEnumerator();
                while(p.MoveNext())
                {
                    // One checkable item per side element, titled by its key and checked by its
                    // current visibility. The element itself is kept in Tag for Item_Click.
                    ToolStripMenuItem item = new ToolStripMenuItem(p.Current);

                    item.CheckOnClick = true;
                    item.Checked = zgp.SideElements[p.Current].Visible;

                    item.Click += Item_Click;

                    item.Tag = zgp.SideElements[p.Current];

                    helpMenuItem.DropDownItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Applies the item's new checked state to the control stored in its Tag. Items whose Tag
        /// is not a Control are ignored.
        /// </summary>
        private void Item_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem item = sender as ToolStripMenuItem;
                if (item.Tag is Control)
                    (item.Tag as Control).Visible = item.Checked;
            }
        }

        /// <summary>
        /// Nothing happens if the download fails or the user declines installation.
        /// </summary>
        void OnInstallUpdateClick(object sender, EventArgs e)
        {
            if (!TryDownloadUpdate())
                return;

            if (!ShowQuestionMessageBox("An update has been downloaded. Install it now?", WindowCaption, false))
                return;

            Process process = new Process();
            // Updater.exe and its config are copied from the Update subfolder into the application
            // folder, overwriting existing copies, and the updater is started from there.
            File.Copy(Path.Combine(GetAppPath(), "Update\\Updater.exe"), Path.Combine(GetAppPath(), "Updater.exe"), true);
            File.Copy(Path.Combine(GetAppPath(), "Update\\Updater.exe.config"), Path.Combine(GetAppPath(), "Updater.exe.config"), true);
            process.StartInfo.FileName = Path.Combine(GetAppPath(), "Updater.exe");
            process.Start();

            // The flag is set before Close so it is already in place when the form closes.
            errorReportShown = true;
            Close();
        }
    }
}

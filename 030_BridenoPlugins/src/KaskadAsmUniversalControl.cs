/*
 * Shows the status of each device module and lets the operator switch module polling on or off.
 * SetModuleStatuses reduces the curve values to per-module status texts and creates or updates one
 * KaskadModuleErrControl per module in the flow panel, looking each one up by its Tag string. The
 * button handler edits the Enabled flags of the active plugin's SelecteModules through a selection
 * dialog. UpdateAsm then resends the program, recomputes the device cycle and, if needed, sends
 * the acoustic command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Brideno;
using Brideno.Plugins.KaskadAsmUviversal;



namespace Brideno.Plugins
{
    /// <summary>
    /// Контроль устройства "КАСКАД-АСМ-УНИВЕРСАЛ"
    /// </summary>
    public partial class KaskadAsmUniversalControl : UserControl
    {
        /// <summary>
        /// Прибор КАСКАДА-АСМ-универсал
        /// </summary>
        public KaskadAsmUniversal KaskadAsmUniversal;
        #region состояние модулей
        public void SetModuleStatuses(Registration.Planshet plt, Dictionary<string, double> curvesData)
        {

            Dictionary<string, string> mods = new Dictionary<string, string>();

            foreach (string s in curvesData.Keys)
            {
                if (s.ToUpper().Contains("ПРИЕМ")) //это модуль
                {
                    string m = s.ToUpper().Trim(); //имя без пробелов
                    // Example: key "прием 3" becomes "ПРИЕМ 3", then " 3", then "3". Names that
                    // contain the word but do not start with it keep their full upper-cased name.
                    if (m.StartsWith("ПРИЕМ")) m = m.Substring(5).Trim();
                    double v = curvesData[s]; //значение
                    // NaN values are skipped, so that module's control keeps its previous status.
                    if (!double.IsNaN(v)) //значение есть
                    {

                        Registration.LineCurve curve = plt.LineCurves.FirstOrDefault(c => c.Name == s);
                        string txt = "";
                        // With no matching curve the status text stays empty.
                        if (curve != null)
                            txt = curve.GetTableValueText(v, false);


                        // If two keys reduce to the same module name, the later one overwrites the
                        // earlier.
                        mods[m] = txt;
                    }
                }
            }

            foreach (string s in mods.Keys)
            {
                // Cast requires every child of the panel to be a KaskadModuleErrControl.
                var ctr = Err_flowLayoutPanel.Controls.Cast<KaskadModuleErrControl>()
                        .FirstOrDefault(c => c.Tag?.ToString() == s);
                if (ctr == null)
                {
                    ctr = new KaskadModuleErrControl(s);
                    Err_flowLayoutPanel.Controls.Add(ctr);
                }
                ctr.SetStatus(mods[s]);

            }

        }
        #endregion
        public KaskadAsmUniversalControl(KaskadAsmUniversal kaskadAsmUniversal)
        {
            InitializeComponent();
            this.KaskadAsmUniversal = kaskadAsmUniversal;
        }


        private void Params_button_Click(object sender, EventArgs e)
        {
            KaskadAsmUniversal.ShowParams();
        }

        /// <summary>
        /// Does nothing without an active plugin. The command is sent only after the program and
        /// cycle are updated, with a one-second pause on the calling thread.
        /// </summary>
        void UpdateAsm(string acCmd)
        {
            var plugin = KaskadAsmUniversal.ActivePlugin;
            if (plugin != null)
            {
                plugin.SendAsmToVulcan();
                plugin.PriborConfig.DeviceCicle = plugin.CalcCycle();
                if (!string.IsNullOrEmpty(acCmd))
                {
                    Thread.Sleep(1000);
                    plugin.SendCmd(new Brideno.RegCommand(acCmd));
                }
            }
        }


        private void ModulesON_OFF_button_Click(object sender, EventArgs e)
        {
            var plugin = KaskadAsmUniversal.ActivePlugin;
            if (plugin != null)
            {
                var items = plugin.SelecteModules.ToList();
                var dlg = new ItemsSelectionDlg(items, false);
                dlg.SetSelected(items.Where(m => m.Enabled).ToList());
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string acCmd = "";
                    // acCmd keeps only the last acoustic module's state: "0" when it is enabled,
                    // "1" when it is disabled. It stays empty when there is no acoustic module,
                    // and UpdateAsm then sends no command.
                    foreach (KaskadAsmUniversalItemParam item in plugin.SelecteModules)
                    {
                        item.Enabled = dlg.SelectedItems.Contains(item);
                        if (item.IsAcoustic)
                            acCmd = "write_adr 206 " + (item.Enabled ? "0" : "1");

                    }
                    UpdateAsm(acCmd);
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}

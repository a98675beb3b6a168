/*
 * Shows the spectra of a Planshet in a window, one SpectrControl per window group of visible
 * spectra, stacked in the rows of Graphs_tableLayoutPanel, with plugin controls in a side panel.
 * The constructor builds the group controls and a View menu item for each group. Checking or
 * unchecking an item hides or shows its row, stores the choice in the Planshet and rebuilds the
 * row heights. During registration OnDataReceive sums each selection window of every visible
 * spectrum into named channels and forwards the raw data to the group controls. SetData replays a
 * recorded session instead. The window can only be closed by RealClose or when AllowClose is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Brideno.Controls.Registration;
using Brideno.Registration;
using System.Windows.Forms.Integration;
using Brideno;
using System.IO;
using Brideno.Dialogs;

namespace Brideno.Dialogs
{
    public partial class SpectrsForm : Form, ISpectrsWindow
    {
        public void SetPluginControl(IRegPlugin[] plugins)
        {
            // Each plugin is asked for its control with a null argument. Results may be WinForms
            // controls, WPF controls or neither; anything that is neither is dropped below.
            var uiElements = plugins.Select(p => p.GetControl(null)).ToList();

            // WinForms controls come first, then the WPF ones wrapped in an ElementHost, so the
            // row order does not follow the plugin order when both kinds are present.
            List<System.Windows.Forms.Control> controls = uiElements.OfType<System.Windows.Forms.Control>().ToList();
            foreach (var control in uiElements.OfType<System.Windows.Controls.Control>().ToList())
            {
                if (control != null)
                {
                    var elHost = new ElementHost() { AutoSize = true };
                    elHost.Child = control;
                    controls.Add(elHost);
                }
            }
            
            // Each control gets its own auto-sized row, so the panel grows to fit its content.
            Plugins_tableLayoutPanel.RowCount = controls.Count;
            Plugins_tableLayoutPanel.RowStyles.Clear();

            for (int i = 0; i < controls.Count; i++)
            {
                Plugins_tableLayoutPanel.Controls.Add(controls[i]);
                Plugins_tableLayoutPanel.SetRow(controls[i], i);

                Plugins_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
        }

        Planshet _Planshet;
        public Planshet Planshet { get { return _Planshet; } set { _Planshet = value; } }


        public void DisableSelections()
        {
            foreach (var c in Graphs_tableLayoutPanel.Controls)
            {
                if (c is SpectrControl)
                {
                    (c as SpectrControl).DisableSelections();
                }
            }
        }

        /// <summary>
        /// Holds the window sums computed from the last batch of new data, keyed by lower-case
        /// channel name; OnDataReceive fills it.
        /// </summary>
        Dictionary<string, double> SumChanels = new Dictionary<string, double>();
        public SpectrsForm(Planshet plt)
        {
            InitializeComponent();

            Planshet = plt;

            Text = StringExtentions.Loc("Spectrums ", "Спектры ", "Spektrlər ") + plt.Name;


            // Groups are kept in order of first appearance among visible spectra, which fixes
            // their row and menu order. Invisible spectra never create a group.
            List<string> groups = new List<string>();
            Dictionary<string, int> counts = new Dictionary<string, int>();
            foreach (Spectr s in plt.Spectrs)
            {
                if (s.Visible)
                {
                    if (!groups.Contains(s.WindowGroup))
                    {
                        groups.Add(s.WindowGroup);
                        counts.Add(s.WindowGroup, 0);
                    }
                }
            }
            // A group's selection count is the largest SelectionCount among its visible spectra,
            // starting from 0.
            foreach (Spectr s in plt.Spectrs)
            {
                if (s.Visible)
                {
                    if (s.SelectionCount > counts[s.WindowGroup])
                    {
                        counts[s.WindowGroup] = s.SelectionCount;
                    }
                }
            }

            Graphs_tableLayoutPanel.RowCount = groups.Count;            
            int i = 0;
            foreach (string group in groups)
            {
                int count = counts[group];
                 


                // This query has no Visible filter, so a group's control receives every spectrum
                // in that group.
                Spectr[] spectrs = (from s in Planshet.Spectrs where s.WindowGroup == @group select s).ToArray();
                SpectrControl sc = new SpectrControl(spectrs, count, group);
                sc.Dock = DockStyle.Fill;
                sc.Margin = new Padding(1);
                Graphs_tableLayoutPanel.Controls.Add(sc, 0, i);
                


                string name = (i + 1).ToString() + ". " + group;
                ToolStripMenuItem mi = new ToolStripMenuItem(name);
                mi.Name = name;
                mi.Checked = true;
                mi.CheckOnClick = true;
                mi.Tag = sc;
                // Shortcuts cover only the first 18 groups: i = 0..8 map to Ctrl+D1..Ctrl+D9, and
                // i = 9..17 to Ctrl+F1..Ctrl+F9 (e.g. i = 9 gives "F" + 1). Later groups get no
                // shortcut.
                if (i < 18)
                {
                    System.Windows.Forms.Keys key = (i < 9) ? (Keys)Enum.Parse(typeof(Keys), "D" + (i + 1).ToString()) : (Keys)Enum.Parse(typeof(Keys), "F" + (i - 8).ToString());
                    mi.ShortcutKeys = (Keys.Control | key);
                }
                // The stored visibility overrides the earlier Checked = true. It is set before
                // CheckedChanged is subscribed, so building the menu neither saves the Planshet
                // nor relayouts.
                mi.Checked = sc.Visible = Planshet.SpectrsGroupsVisibleSettings.GetValue(group);
                mi.CheckedChanged += OnViewMenuCheckChanged;
                viewToolStripMenuItem.DropDownItems.Add(mi);

                i++;
            }


            viewToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
            ToolStripMenuItem sms = new ToolStripMenuItem("Выбрать...");
            sms.Click += SelectMenu_Click;
            viewToolStripMenuItem.DropDownItems.Add(sms);

            if (viewToolStripMenuItem.DropDownItems.Count < 2)
            {
                viewToolStripMenuItem.DropDownItems.Clear();
                viewToolStripMenuItem.Visible = false;
            }
        }



        private void SelectMenu_Click(object sender, EventArgs e)
        {

            // Gathers the group items only. The separator is not a ToolStripMenuItem, and the
            // sender (the "Выбрать..." item itself) is skipped.
            List<ToolStripMenuItem> menus = new List<ToolStripMenuItem>();
            foreach (var i in viewToolStripMenuItem.DropDownItems)
            {
                if (i is ToolStripMenuItem && i != sender)
                {
                    menus.Add(i as ToolStripMenuItem);
                }
            }


            Brideno.ItemsSelectionDlg d = new ItemsSelectionDlg(menus.Select(i => i.Text).ToList(), false);
            d.SetSelected(menus.Where(i => i.Checked).Select(i => i.Text).ToList());

            if (d.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (var m in menus)
                {
                    bool check = d.SelectedItems.Contains(m.Text);
                    // Only changed items are touched, because each Checked change raises
                    // OnViewMenuCheckChanged, which saves the Planshet and rebuilds the layout.
                    if (m.Checked != check)
                    {
                        m.Checked = check;
                    }
                }
            }
        }

        private void OnViewMenuCheckChanged(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem mi = sender as ToolStripMenuItem;
                if (mi.Tag is SpectrControl)
                {
                    var sc = mi.Tag as SpectrControl;
                    sc.Visible = mi.Checked;
                    Planshet.SpectrsGroupsVisibleSettings.SetValue(sc.Group, sc.Visible);
                    // Visibility is written to disk only for a Planshet that already has a file.
                    // Otherwise the setting stays in memory.
                    if (File.Exists(Planshet.FileName))
                    {
                        Planshet.Save();
                    }
                    UpdateTablePanel();
                }
            }
        }

        private void UpdateTablePanel()
        {


            // One row style is added per control, and each control sits in the row given by its
            // index from the constructor. That is what makes RowStyles[row] below address the
            // right row.
            SpectrControl[] controls = Graphs_tableLayoutPanel.Controls.Cast<Control>().Where(c => c is SpectrControl).Select(c => c as SpectrControl).ToArray();
            int viscount = controls.Count(s => s.Visible);
                        
            Graphs_tableLayoutPanel.RowStyles.Clear();

            for (int i = 0; i < controls.Length; i++)
            {
                Graphs_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100)); //Высота компонента


            }


            foreach (var c in controls)
            {
                int row = Graphs_tableLayoutPanel.GetRow(c);
                // Visible rows share the height in whole percents through integer division, e.g. 3
                // visible rows get 33 each. Hidden rows collapse to 0 pixels. The division only
                // runs for a visible control, so viscount is at least 1 there.
                Graphs_tableLayoutPanel.RowStyles[row] = c.Visible ? new RowStyle(SizeType.Percent, 100 / viscount) : new RowStyle(SizeType.Absolute, 0);
            }
        }

        public void OnDataReceive(object sender, RawDataReceivedEventArgs e)
        {
            if (IsDisposed)
                return;
            // The sums added here are those computed from the previous batch that had new data,
            // since SumChanels is refilled only further down.
            foreach (var k in SumChanels.Keys)
            {
                e.RegistredData.Chanels.Add(k, SumChanels[k]);
            }

            if (!e.RegData.HasNewData) return;

            int index = 1;

            SumChanels.Clear();
            
            foreach (var spectr in Planshet.Spectrs)
            {
                if (spectr.Visible)
                {
                    // A channel name starting with ":" restarts the numbering. Otherwise numbering
                    // continues from the previous spectrum, e.g. "Gk" with two windows gives
                    // gk_sum1 and gk_sum2, and a following ":Nk" gives nk_sum1.
                    if (spectr.IntegralSaveCh.StartsWith(":"))
                    {
                        index = 1;
                    }

                    float[] arr = spectr.GetFloatArray(e.RegData);
                    foreach (var window in spectr.Windows)
                    {
                        double sum = 0;
                        // Window ends may come in either order. The range is inclusive, and
                        // indexes outside the array are skipped, so a window lying wholly outside
                        // sums to 0.
                        int min = Math.Min(window.X, window.Y);
                        int max = Math.Max(window.X, window.Y);

                        for (int j = min; j <= max; j++)
                        {
                            if (j >= 0 && j < arr.Length)
                            {
                                sum += arr[j];
                            }
                        }
                        string name = spectr.IntegralSaveCh.Trim().TrimStart(':') + "_sum" + index.ToString();
                        // Dictionary.Add throws if two windows produce the same lower-cased name.
                        SumChanels.Add(name.ToLower(), sum);
                        index++;
                    }
                }
            }

            foreach (var c in Graphs_tableLayoutPanel.Controls)
            {
                if (c is SpectrControl)
                {
                    (c as SpectrControl).SetData(e.RegData, e.RegistredData);
                }
            }
        }

        public void SetData(RecSession s, int depth)
        {
            foreach (var c in Graphs_tableLayoutPanel.Controls)
            {
                if (c is SpectrControl)
                {
                    (c as SpectrControl).SetData(s, depth);
                }
            }
        }

        public void RealClose()
        {
            _RealClose = true;
            this.Close();
        }

        private void SpectrsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (AllowClose)
                return;

            // Unless AllowClose is set, every close is cancelled until RealClose has set the flag.
            // The message is shown only for user-initiated closes, not for system or owner closes.
            e.Cancel = !_RealClose;
            if (e.CloseReason == CloseReason.UserClosing && !_RealClose)
            {
                MessageBox.Show(StringExtentions.Loc("Stop registration to close this window", "Остановите регистрацию, чтобы закрыть окно", "Aynanın bağlanması üçün, qeydiyyatı saxlayın"), this.Text);
            }
        }

        private void SpectrsForm_Shown(object sender, EventArgs e)
        {
            UpdateTablePanel();
        }

        public bool AllowClose { get; set; }
        bool _RealClose;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == System.Windows.Forms.Keys.Escape)
            {
                // Escape minimizes the window instead of closing it, and the key is still passed
                // on to the base handling.
                this.WindowState = FormWindowState.Minimized;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}

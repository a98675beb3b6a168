/*
 * Computes how far to move a module string relative to a depth mark, using four depths entered in
 * numeric fields and the total length of the modules listed in a flow panel. The worked text goes
 * to a read-only box, from which it can be copied or exported. The constructor restores the field
 * values and the module list from user settings keyed by the form's Text, and closing writes them
 * back. Modules are added through AddModuleDlg and shown as Module_Control items, each of which
 * removes itself through its OnDelete event. While the asterisk toggle is pressed, OnCursor copies
 * an incoming cursor depth into the mark depth field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs
{
    public partial class PerfCalcZENRARADlg : Form
    {
        /// <summary>
        /// Does nothing unless the toggle is pressed. After taking one depth it releases the
        /// toggle, which hides Help_label through GetGepth_checkBox_CheckedChanged, and then brings
        /// this dialog to the front.
        /// </summary>
        public void OnCursor(object sender, Brideno.Registration.SetCursorEventArgs e)
        {
            if (GetGepth_checkBox.Checked)
            {
                UIUtils.SetValue(REP_F_numericUpDown, e.DepthM);
                GetGepth_checkBox.Checked = false;
                Brideno.UIUtils.ActivateWindow(this);
            }
        }
        public PerfCalcZENRARADlg(Planshet plt)
        {
            InitializeComponent();
            // Each key joins the form's Text, which InitializeComponent sets, with the control
            // name. These loads must therefore follow that call and must match the keys used in
            // PerfCalcZENRARADlg_FormClosing.
            UIUtils.LoadValue(UP_X_numericUpDown, this.Text + @"UP_X_numericUpDown");
            UIUtils.LoadValue(DOWN_Y_numericUpDown, this.Text + @"DOWN_Y_numericUpDown");
            UIUtils.LoadValue(REP_F_numericUpDown, this.Text + @"REP_F_numericUpDown");
            UIUtils.LoadValue(GK_N_numericUpDown, this.Text + @"GK_N_numericUpDown");
            // A missing or differently typed setting becomes null through the as cast, which
            // leaves the panel empty.
            PVR_Module[] lastModules = UserSettings.Get(this.Text + "Modules") as PVR_Module[];

            if (lastModules != null)
            {
                foreach(PVR_Module m in lastModules)
                {
                    AddPrvModule(m);
                }
            }

            // Names are upper-cased and compared with Cyrillic ГК and Latin GK. The loop does not
            // stop at a match, so the last matching curve's RecordPoint overrides the restored
            // GK_N value.
            foreach (LineCurve cpd in plt.LineCurves)
            {
                if (cpd.Name.ToUpper() == @"ГК" || cpd.Name.ToUpper() == @"GK")
                {
                    UIUtils.SetValue(GK_N_numericUpDown, cpd.RecordPoint);
                }
            }
        }

        private void Add_button_Click(object sender, EventArgs e)
        {
            Brideno.Dialogs.PerfCalcZENRARA.AddModuleDlg dlg = new Brideno.Dialogs.PerfCalcZENRARA.AddModuleDlg();

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                AddPrvModule(dlg.SelectedModule);
            }
        }

        /// <summary>
        /// The panel is the only list of modules: Modules reads them back from its Module_Control
        /// children.
        /// </summary>
        private void AddPrvModule(PVR_Module m)
        {
            Brideno.Dialogs.PerfCalcZENRARA.Module_Control param = new Brideno.Dialogs.PerfCalcZENRARA.Module_Control(m) ;

            param.OnDelete += C_OnDelete;
            Modules_flowLayoutPanel.Controls.Add(param);
        }

        private void C_OnDelete(object sender, EventArgs e)
        {
            Control c  = sender as Control;

            // The Contains check turns a repeated or stray delete event into a no-op.
            if(c != null && Modules_flowLayoutPanel.Controls.Contains(c))
            {
                Modules_flowLayoutPanel.Controls.Remove(c);
            }
        }

        /// <summary>
        /// Rebuilt from the panel's Module_Control children, in panel order, on every read; other
        /// controls are skipped.
        /// </summary>
        private PVR_Module[] Modules
        {
            get
            {
                List<Brideno.Dialogs.PVR_Module> modules = new List<Brideno.Dialogs.PVR_Module>();

                foreach(Control c in Modules_flowLayoutPanel.Controls.Cast<Control>())
                {
                    if(c is Brideno.Dialogs.PerfCalcZENRARA.Module_Control)
                    {
                        modules.Add((c as Brideno.Dialogs.PerfCalcZENRARA.Module_Control).SelectedModule);
                    }
                }
                return modules.ToArray();
            } 
        }

        /// <summary>
        /// usl is the mark depth f minus the GK record point n plus the summed module length, and s
        /// is usl minus x. Example: f = 1500 and n = 2.5 with modules of 3 and 1.5 give len = 4.5
        /// and usl = 1502. With x = 1498 this gives s = 4, which takes the positive branch.
        /// </summary>
        void Calc()
        {
            StringBuilder sb = new StringBuilder();

            decimal len = 0;

            // An empty panel leaves len at 0, so usl reduces to f - n.
            if(Modules.Length > 0)
            {
                len = Modules.Sum(m => m.Len);
            }

            decimal f = REP_F_numericUpDown.Value; // Видимая метка по ГК
            decimal x = UP_X_numericUpDown.Value;
            decimal y = DOWN_Y_numericUpDown.Value;
            decimal n = GK_N_numericUpDown.Value; // точка записи ГК

            decimal usl = f - n + len;

            decimal s = usl - x;

            // y appears only in this header line and takes no part in the calculation.
            sb.AppendLine(@"Интервал (" + x.ToString() + @" м  -  " + y.ToString() + @" м):");
            sb.AppendLine();

            string mods = "";

            // Each module adds one " + length (name)" term, so the printed formula lists the same
            // lengths that were summed into len.
            foreach( PVR_Module module in Modules)
            {
                mods += @" + "  + module.Len.ToString() + @" м (" + module.Name + @")";
            }

            sb.AppendFormat("{0} м (видимая метка по ГК) – {1} м (точка записи зонда ГК){2}\r\n= {3} м - глубина нижнего заряда перфоратора по установленной реперной метке\r\n", f, n, mods, usl);

            sb.AppendLine();

            sb.AppendFormat(@"{0} м - {1} м = {2} м - глубина смещения компоновки относительно установленной реперной метки" + "\r\n", usl, x, s);

            sb.AppendLine();

            // Positive and negative s choose opposite wording. An s of exactly zero adds no
            // instruction line.
            if (s > 0)
            {
                // От видимой метки отмеряем в сторону устья  {Х} м и доподнимаем перфоратор (где нижнее отверстие перфоратора будет соответствовать подошве интервала перфорации)

                sb.AppendFormat(@"От видимой метки отмеряем в сторону устья {0} м и доподнимаем перфоратор" + "\r\n(где нижнее отверстие перфоратора будет соответствовать подошве интервала перфорации)\r\n", s);
            }
            if (s < 0)
            {
                // От видимой метки отмеряем в сторону подъемника {Х} м и доспускаем перфоратор (где нижнее отверстие перфоратора будет соответствовать подошве интервала перфорации)

                sb.AppendFormat(@"От видимой метки отмеряем в сторону подъемника {0} м и доспускаем перфоратор" + "\r\n(где нижнее отверстие перфоратора будет соответствовать подошве интервала перфорации)\r\n", s);
            }

            Calc_textBox.Text = sb.ToString();
        }

        private void Calc_button_Click(object sender, EventArgs e)
        {
            Calc();
        }

        private void CopyToClipboard_button_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(Calc_textBox.Text);
        }

        private void Export_button_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog()
            {
                Filter = @"Text files (*.txt) | *.txt"
            };

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // Writes with code page 1251, the Windows Cyrillic encoding, so the Russian text
                // is stored one byte per character.
                File.WriteAllText(sfd.FileName, Calc_textBox.Text,Encoding.GetEncoding(1251));
            }
        }

        private void GetGepth_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            Help_label.Visible = GetGepth_checkBox.Checked;
        }

        private void ClearModules_button_Click(object sender, EventArgs e)
        {
            // Clears the panel directly, so the next read of Modules returns an empty array.
            Modules_flowLayoutPanel.Controls.Clear();
        }

        /// <summary>
        /// Saves the same keys the constructor loads, plus the current module array, so the next
        /// dialog restores them.
        /// </summary>
        private void PerfCalcZENRARADlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            UIUtils.SaveValue(UP_X_numericUpDown, this.Text + @"UP_X_numericUpDown");
            UIUtils.SaveValue(DOWN_Y_numericUpDown, this.Text + @"DOWN_Y_numericUpDown");
            UIUtils.SaveValue(REP_F_numericUpDown, this.Text + @"REP_F_numericUpDown");
            UIUtils.SaveValue(GK_N_numericUpDown, this.Text + @"GK_N_numericUpDown");
            UserSettings.Set(this.Text + @"Modules", Modules);
        }
    }

    /// <summary>
    /// Holds only Name and Len. Calc sums Len and prints Name in the formula text.
    /// </summary>
    [Serializable]
    public class PVR_Module
    {
        public string Name { get; set; }
        public Decimal Len { get; set; }
    }
}

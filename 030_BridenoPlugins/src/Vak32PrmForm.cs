/*
 * Edits a VAK32Prm in place. The constructor loads the time-mode flag and depth step into the
 * controls, then builds one tab per entry in Modes, each holding a PropertyGrid that edits that
 * mode object directly. OK writes the flag and step back into the same object and returns
 * DialogResult.OK. Cancel only closes, so grid edits already made to the modes stay.
 */
using System;
using System.Windows.Forms;


namespace Brideno.Plugins
{
    public partial class Vak32PrmForm : Form
    {
        VAK32Prm prm;
        public VAK32Prm SelectedPrm { get { return prm; } }

        public Vak32PrmForm(VAK32Prm prm)
        {
            InitializeComponent();
            this.prm = prm;
            checkBox1.Checked = prm.ModeByTime;
            // Throws if DepthStep is outside the control's range of 1 to the default maximum of
            // 100.
            depthStepNumericUpDown.Value = prm.DepthStep;
            UpdateForm();
        }

        void UpdateForm()
        {
            
            int n = prm.Modes.Length;
            // Clearing first means a rerun rebuilds the tabs instead of appending.
            tabControl.TabPages.Clear();
            for (int i = 0; i < n; i++)
            {
                TabPage tp = new TabPage();
                tp.Text = string.Format(Devices.GetDLLString(154696), (i + 1));
                PropertyGrid pg = new PropertyGrid();
                pg.Dock = DockStyle.Fill;
                pg.PropertySort = PropertySort.NoSort;
                pg.ToolbarVisible = false;
                pg.SelectedObject = prm.Modes[i];
                tp.Controls.Add(pg);
                tabControl.TabPages.Add(tp);
            }
        }

        private void Cancel_button_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Ok_button_Click(object sender, EventArgs e)
        {
            SelectedPrm.ModeByTime = checkBox1.Checked;
            SelectedPrm.DepthStep = (int)depthStepNumericUpDown.Value;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

/*
 * Modal dialog that reads a decimal depth plus the MM and GoToDepth check boxes, restoring the
 * last depth and MM state from UserSettings on load and storing them on confirmation. Load fills
 * the controls, the OK button or Enter runs OK(), which validates the text, saves the depth and
 * closes with DialogResult.OK, while Escape or the exit button close without saving the depth.
 */
using System;
using System.Windows.Forms;


namespace Brideno.Registration
{
    public partial class SetDepthDlg : Form
    {
        public SetDepthDlg()
        {
            InitializeComponent();
            // The key is built from the form's ToString() result, so every instance producing the
            // same text shares one stored depth; the "_MM" key uses the same prefix.
            SaveValueContext = this.ToString() + "_LastDepth";
            Depth_label.Text = Brideno.Reg3Config.Instance.DepthUnits.ToString().ToUpper();
        }

        public string SaveValueContext { get; set; }

        public decimal SelectedDepth
        {
            get
            {
                decimal ret;
                // If parsing fails, TryParse sets ret to 0, so invalid text reads as depth 0; only
                // OK() rejects bad input.
                decimal.TryParse(Depth_textBox.Text.NormalizeDecimal(), out ret);
                return ret;
            }
            set
            {
                Depth_textBox.Text = value.ToString();
                // Focusing and selecting the whole text lets the user type a new depth over the
                // restored one.
                Depth_textBox.Select();
                Depth_textBox.SelectAll();
            }
        }
        public bool DepthByMM
        {
            get { return MM_checkBox.Checked; }
        }
        public bool GoToDepth
        {
            get { return GoToDepth_checkBox.Checked; }
        }

        private void OK()
        {
            decimal dep;
            // Bad input shows a message and returns, leaving the dialog open with the text
            // selected for correction.
            if (!decimal.TryParse(Depth_textBox.Text.NormalizeDecimal(), out dep))
            {
                System.Windows.Forms.MessageBox.Show("Неверно указана глубина", "Ввод глубины");
                Depth_textBox.SelectAll();
                Depth_textBox.Select();
                return;
            }
            // SelectedDepth parses the same text again, so the stored value equals dep.
            UserSettings.Set(SaveValueContext, SelectedDepth);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void OK_button_Click(object sender, EventArgs e)
        {
            // The MM state is saved before validation, so it is kept even when the depth is then
            // rejected.
            UserSettings.Set(this.ToString() + "_MM", MM_checkBox.Checked);
            OK();
        }
        private void SetDepthDlg_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Close();
                return;
            }
            if (e.KeyData == Keys.Enter)
            {
                OK();
            }
        }

        private void Exit_button_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }

        private void SetDepthDlg_Load(object sender, EventArgs e)
        {
            // When no entry is stored, the cast gives null and the check box keeps its designer
            // state.
            var mm = (bool?)UserSettings.Get(this.ToString() + "_MM");
            if (mm.HasValue)
                MM_checkBox.Checked = mm.Value;
            var v = UserSettings.Get(SaveValueContext);
            // Anything but a stored decimal, including no entry, resets the box to 0.
            if (v is decimal)
                SelectedDepth = (decimal)v;
            else
                SelectedDepth = decimal.Zero;
        }
    }
}

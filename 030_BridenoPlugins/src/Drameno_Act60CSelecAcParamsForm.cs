/*
 * Lets the user choose a division and a sample length with radio buttons whose Tag strings hold
 * the stored codes. The constructor checks the buttons that match two user settings, the Selected
 * properties parse the checked button's Tag, and OK writes both values back before closing.
 */
using System;
using System.Linq;
using Brideno;

namespace Brideno.Plugins
{
    public partial class Drameno_Act60CSelecAcParamsForm : System.Windows.Forms.Form
    {
        public Drameno_Act60CSelecAcParamsForm()
        {
            this.InitializeComponent();
            this.loadControl();
        }

        /// <summary>
        /// Returns 1 when no division button is checked; a Tag that fails to parse yields 0, since
        /// TryParse zeroes its output.
        /// </summary>
        public int SelectedDelta
        {
            get
            {
                int result = 1;
                foreach (var gb in this.DivisionSetting.Controls.Cast<System.Windows.Forms.RadioButton>())
                {
                    if (gb.Checked)
                        int.TryParse(gb.Tag.ToString(), out result);
                }
                return result;
            }
        }
        public int SelectedLen
        {
            get
            {
                int result = 1;
                foreach (var gb in this.SampleLengthSetting.Controls.Cast<System.Windows.Forms.RadioButton>())
                {
                    if (gb.Checked)
                        int.TryParse(gb.Tag.ToString(), out result);
                }
                return result;
            }
        }
        private void loadControl()
        {
            // With the default 2, no Division Tag matches ("0" and "3"), so both division buttons
            // end up unchecked; for sample length, 2 checks 40cm.
            int initValue = Brideno.UserSettings.GetInt32("A/C_NSP16_DIVISION", 2);
            foreach (var rbnot in this.DivisionSetting.Controls.Cast<System.Windows.Forms.RadioButton>())
            {
                rbnot.Checked = ((string)rbnot.Tag).ToString() == initValue.ToString();
            }
            initValue = Brideno.UserSettings.GetInt32("Drameno_Act50D_SAMPLELENGTH", 2);
            foreach (var rbnot in this.SampleLengthSetting.Controls.Cast<System.Windows.Forms.RadioButton>())
            {
                rbnot.Checked = ((string)rbnot.Tag).ToString() == initValue.ToString();
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.saveSelectValue();
            this.Close();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void saveSelectValue()
        {
            // These are the same keys loadControl reads, so the next form opens with this choice.
            Brideno.UserSettings.Set("A/C_NSP16_DIVISION", this.SelectedDelta);
            Brideno.UserSettings.Set("Drameno_Act50D_SAMPLELENGTH", this.SelectedLen);
        }
    }
}

/*
 * Dialog with three public numeric fields, of which only the CPM value is loaded from a stored
 * setting when the form is built and saved back when OK is pressed.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class KatkoTomDepthForm : Form
    {
        public KatkoTomDepthForm()
        {
            InitializeComponent();

            Brideno.UIUtils.LoadValue(CPM_numericUpDown, global::Brideno.Resources.CpmDef);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Brideno.UIUtils.SaveValue(CPM_numericUpDown, global::Brideno.Resources.CpmDef);

            // Lets a ShowDialog caller see OK; the cancel button closes with Cancel instead.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}

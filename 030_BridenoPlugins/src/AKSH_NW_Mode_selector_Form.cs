/*
 * Dialog for picking a mode from a drop-down: call SetMode, show the dialog, then read
 * SelectedMode if it closed with OK.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class AKSH_NW_Mode_selector_Form : Form
    {
        public AKSH_NW_Mode_selector_Form()
        {
            InitializeComponent();
        }

        public void SetMode(AKSH_NW_Mode mode)
        {
            // Mode values run one above list indexes, so mode 1 selects the first entry and mode 0
            // gives index -1, which clears the selection.
            comboBoxMode.SelectedIndex = (int)mode - 1;
        }

        public AKSH_NW_Mode SelectedMode
        {
            // With nothing selected the index is -1, which yields mode value 0.
            get { return (AKSH_NW_Mode)(comboBoxMode.SelectedIndex + 1); }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}

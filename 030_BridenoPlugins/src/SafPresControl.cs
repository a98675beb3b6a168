/*
 * Lets the user pick a SAF or IPC file, stores its path in user settings under "SafPathName" and
 * shows it, displays text the host passes in, and raises OnAddCurves from the data label's context
 * menu.
 */
using System;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins
{
    public partial class SafPresControl : UserControl
    {
        private string selectedFile;

        public event EventHandler<EventArgs> OnAddCurves;

        public SafPresControl()
        {
            InitializeComponent();
            // Restores the last saved path; with nothing stored the default null leaves the label
            // empty.
            SelectedFile = UserSettings.GetString("SafPathName", null);
            if (null != SelectedFile)
                lblSelectedFile.Text = SelectedFile;
        }

        public void SetSafDataText(string txt)
        {
            lblSafData.Text = txt;
        }

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = 
                new OpenFileDialog() { Filter = "SAF Files (*.saf)|*.saf|Ipc Files (*.ipc)|*.ipc" };
            // On cancel the previous path and setting stay unchanged.
            if (DialogResult.OK == dlg.ShowDialog())
            {
                SelectedFile = dlg.FileName;
                UserSettings.Set("SafPathName", SelectedFile);
                lblSelectedFile.Text = SelectedFile;
            }
        }

        private void mnuAddToList_Click(object sender, EventArgs e)
        {
            // The event carries no data, so handlers must read what they need from the control.
            OnAddCurves?.Invoke(this, new EventArgs());
        }


        /// <summary>
        /// The setter only stores the value; updating the label and settings is left to callers.
        /// </summary>
        public String SelectedFile
        {
            get
            {
                return selectedFile;
            }
            set
            {
                selectedFile = value;
            }
        }
    }
}

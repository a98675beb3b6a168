/*
 * Lets the user pick a folder, saves it in user settings as "InitialPath", and fills four
 * drop-down rows with that folder's file names, without extensions. The constructor restores the
 * saved path and fills the rows. Choosing a folder saves it and refills the rows; the refresh
 * button only refills them.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.IO;

namespace Brideno.Plugins
{
    public partial class ACMMonitorControl : UserControl
    {
        public ACMMonitorControl()
        {
            InitializeComponent();
            var ss = Brideno.UserSettings.Get("InitialPath");
            if (ss is string path)
            {
                lblSelected.Text = path;
            }
            RefreshNumbers();
        }

        /// <summary>
        /// The label's text is the only place the folder path is held.
        /// </summary>
        public string MainFolder { get { return lblSelected.Text;  } }

        ComboBox[] Rows => new[] { ComboRow1, ComboRow2, ComboRow3, ComboRow4 };
        public string[] SelectedNumbers =>
            Rows.Select(x => x.SelectedItem?.ToString()).ToArray();

        void RefreshNumbers()
        {
            // A missing folder, such as the label's starting "..." text, leaves the rows as they
            // were.
            if (!Directory.Exists(MainFolder))
            {
                return;
            }
            string[] xNumbers = Directory.GetFiles(MainFolder, "*").Select(x => Path.GetFileNameWithoutExtension(x)).ToArray();
            foreach (var combo in Rows)
            {
                combo.Items.Clear();
                // The blank first entry means "none". Selecting it makes SelectedNumbers return ""
                // for that row rather than null.
                combo.Items.Add("");
                combo.Items.AddRange(xNumbers);
                combo.SelectedIndex = 0;
            }
        }

        void OnChooseDir(object sender, EventArgs arg)
        {
            var ofd = new FolderBrowserDialog();
            if (ofd.ShowDialog() != DialogResult.OK) return;
            lblSelected.Text = ofd.SelectedPath;
            Brideno.UserSettings.Set("InitialPath",MainFolder);
            RefreshNumbers();
        }
        void OnRefreshDir(object sender, EventArgs arg) => RefreshNumbers();
    }


}

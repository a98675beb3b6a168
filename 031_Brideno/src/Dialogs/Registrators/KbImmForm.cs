/*
 * Sends prepared data profiles to the current registrator. Each subfolder of KbImmProfiles under
 * the registration data path appears as a group in the combo box. Choosing a group rebuilds the
 * panel with one button per .txt profile in that folder. A button click builds data from its
 * profile and sends it to a VulcanTrain registrator, or as a load_kb message to a V6 one, then
 * shows the profile as the current mode.
 */
using Brideno.Registrators;
using Brideno.Registrators.KbImm;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
    public partial class KbImmForm : Form
    {
        public KbImmForm()
        {
            InitializeComponent();
            LoadGroups();
        }

        string FilesPath => Path.Combine(RegPaths.RegistrationDataPath, "KbImmProfiles");

        private void LoadGroups()
        {
            // The folder is created if missing, since GetDirectories throws when it does not exist.
            Directory.CreateDirectory(FilesPath);
            var dirs = Directory.GetDirectories(FilesPath);
            Group_comboBox.Items.Clear();
            Group_comboBox.Items.AddRange(dirs.Select(d => Path.GetFileNameWithoutExtension(d)).ToArray());
            // Changing SelectedIndex from the cleared -1 to 0 raises SelectedIndexChanged, which
            // loads the first group's buttons.
            if (Group_comboBox.Items.Count > 0)
                Group_comboBox.SelectedIndex = 0;
        }

        private void LoadCommands()
        {
            Commands_flowLayoutPanel.Controls.Clear();
            var dir = Path.Combine(FilesPath, Group_comboBox.Text);
            if(Directory.Exists(dir))
            {
                var files = Directory.GetFiles(dir, "*.txt");
                foreach (var file in files)
                {
                    var kbImm = new KbImmProfile();
                    // Each profile is read once here and kept in the button's Tag, so later edits
                    // to the file appear only after the group is reloaded.
                    kbImm.Load(file);
                    var button = new Button()
                    {
                        Text = Path.GetFileNameWithoutExtension(file),
                        Tag = kbImm,
                        AutoSize = true,
                        Dock = DockStyle.Top,
                    };
                    button.Click += Btn_Click;
                    Commands_flowLayoutPanel.Controls.Add(button);
                }
            }
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            var kbImm = (sender as Button)?.Tag as KbImmProfile;
            if(kbImm != null)
            {
                // The two type checks are independent. For a registrator of neither type nothing
                // is sent, but the label below still updates.
                if(Registrator.Current is VulcanTrainRegistrator)
                {
                    (Registrator.Current as VulcanTrainRegistrator).SetImmData(kbImm.MakeData());
                }
                if(Registrator.Current is V6Registrator)
                {
                    var reg = Registrator.Current as V6Registrator;
                    var msg = new V6TcpMessage("load_kb");
                    msg.Data = kbImm.MakeData();
                    reg.SendMessageToV6(msg, true);
                }
                LastCmd_label.Text = kbImm.ToString();
            }
        }

        private void Group_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadCommands();
        }

        private void Refresh_button_Click(object sender, EventArgs e)
        {
            var selectedIndex = Group_comboBox.SelectedIndex;
            LoadGroups();
            // Restores the earlier selection when that index still exists after reloading;
            // otherwise the first group stays selected. If nothing was selected before, -1 clears
            // the selection.
            if (selectedIndex < Group_comboBox.Items.Count)
                Group_comboBox.SelectedIndex = selectedIndex;
        }
    }
}

using Brideno.Registrators;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class SovaAsmSvedForm : Form
    {
        public SovaAsmSvedForm()
        {
            this.InitializeComponent();
        }

        private void OpenHrz_button_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Файлы RD(*.rd)|*.rd";
            ofd.Multiselect = true;
            ofd.InitialDirectory = SovaAsm_TR.RdRecPath;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                foreach (string file in ofd.FileNames)
                {
                    FileInfo fi = new FileInfo(file);
                    ListViewItem li = new ListViewItem(Path.GetFileName(file));
                    li.Tag = fi;
                    decimal sz = (decimal)fi.Length / 1024 / 1024;
                    li.SubItems.Add($"{sz:0.00} Мб");
                    this.AksAFiles_listView.Items.Add(li);
                    this.MakeFiles_button.Enabled = this.AksAFiles_listView.Items.Count > 0;
                }
            }
        }

        private async void MakeFiles_button_Click(object sender, EventArgs e)
        {
            if (!this.lasDepthTimeSelector1.FileOpened)
            {
                MessageBox.Show("Файл глубин не указан", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (this.lasDepthTimeSelector1.FileOpened && !this.lasDepthTimeSelector1.IntervalsSelected)
            {
                MessageBox.Show("Выберите интервалы времени", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            foreach (ListViewItem lwi in this.AksAFiles_listView.Items.Cast<ListViewItem>())
            {
                if (lwi.Tag is FileInfo && this.lasDepthTimeSelector1.FileOpened)
                {
                    foreach (var interval in this.lasDepthTimeSelector1.TimeIntervals)
                    {
                        if (SovaAsm_TR.Active != null)
                        {
                            await SovaAsm_TR.Active.Sved((lwi.Tag as FileInfo).FullName, interval, this.lasDepthTimeSelector1.Times);
                        }
                    }
                }
            }
        }
    }
}

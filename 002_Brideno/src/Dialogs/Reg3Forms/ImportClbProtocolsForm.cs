using System;
using System.IO;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs
{
    /// <summary>
    /// Imports calibration protocol files (.clb) into the calibrations folder
    /// (RegPaths.CalibrationsPath); a file that is already there is replaced after a question.
    /// </summary>
    public class ImportClbProtocolsForm : Form
    {
        private readonly ListBox files_listBox = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };

        public ImportClbProtocolsForm()
        {
            Text = "Импорт протоколов калибровки";
            Width = 600;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(files_listBox);
            var add = new Button { Text = "Добавить файлы...", Dock = DockStyle.Bottom };
            add.Click += (s, e) =>
            {
                using (var dlg = new OpenFileDialog { Multiselect = true, Filter = new Calibration().FileFilter })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        files_listBox.Items.AddRange(dlg.FileNames);
            };
            var import = new Button { Text = "Импортировать", Dock = DockStyle.Bottom };
            import.Click += (s, e) => Import();
            Controls.Add(add);
            Controls.Add(import);
        }

        private void Import()
        {
            int n = 0;
            Directory.CreateDirectory(RegPaths.CalibrationsPath);
            foreach (string f in files_listBox.Items)
            {
                string target = Path.Combine(RegPaths.CalibrationsPath, Path.GetFileName(f));
                if (File.Exists(target) && MessageBox.Show(this, "Заменить " + target + "?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    continue;
                try
                {
                    File.Copy(f, target, true);
                    n++;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, f + ": " + ex.Message, Text);
                }
            }
            MessageBox.Show(this, "Импортировано файлов: " + n, Text);
            files_listBox.Items.Clear();
        }
    }
}

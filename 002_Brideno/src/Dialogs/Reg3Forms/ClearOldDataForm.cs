using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Deletes registration data files (RegPaths.RegistrationDataPath and its subfolders) that
    /// were last written more than the given number of days ago. Main_Form's "clear old data"
    /// menu shows it modally.
    /// </summary>
    public class ClearOldDataForm : Form
    {
        private readonly NumericUpDown days_numericUpDown = new NumericUpDown { Minimum = 1, Maximum = 3650, Value = 30, Dock = DockStyle.Top };
        private readonly ListBox files_listBox = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
        private readonly Button find_button = new Button { Text = "Найти", Dock = DockStyle.Bottom };
        private readonly Button delete_button = new Button { Text = "Удалить", Dock = DockStyle.Bottom };

        public ClearOldDataForm()
        {
            Text = "Удаление старых данных";
            Width = 600;
            Height = 450;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(files_listBox);
            Controls.Add(new Label { Text = "Старше, дней:", Dock = DockStyle.Top });
            Controls.Add(days_numericUpDown);
            Controls.Add(find_button);
            Controls.Add(delete_button);
            find_button.Click += (s, e) => FindFiles();
            delete_button.Click += (s, e) => DeleteFiles();
        }

        private string[] GetOldFiles()
        {
            string dir = RegPaths.RegistrationDataPath;
            if (!Directory.Exists(dir))
                return new string[0];
            DateTime limit = DateTime.Now.AddDays(-(double)days_numericUpDown.Value);
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => File.GetLastWriteTime(f) < limit).ToArray();
        }

        private void FindFiles()
        {
            files_listBox.Items.Clear();
            files_listBox.Items.AddRange(GetOldFiles());
        }

        private void DeleteFiles()
        {
            string[] files = GetOldFiles();
            if (files.Length == 0 || MessageBox.Show(this, "Удалить файлов: " + files.Length + "?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            foreach (string f in files)
            {
                try { File.Delete(f); }
                catch (Exception ex) { MessageBox.Show(this, f + ": " + ex.Message, Text); }
            }
            FindFiles();
        }
    }
}

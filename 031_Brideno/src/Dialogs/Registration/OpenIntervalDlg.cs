using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Выбор интервала (файлов *.interval в RegPaths.IntervalsPath) с отбором по времени изменения.
    /// </summary>
    public class OpenIntervalDlg : Form
    {
        private ComboBox Time_comboBox;
        private ListBox Files_listBox;
        private Button OK_button;
        private Button File_button;
        private Button Cancel_button;

        /// <summary>Файл, выбранный в окне проводника</summary>
        private string FileOpenedInExplorer;

        public OpenIntervalDlg()
        {
            Time_comboBox = new ComboBox() { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            Files_listBox = new ListBox() { Dock = DockStyle.Fill, IntegralHeight = false };
            OK_button = new Button() { Text = "OK", Width = 90 };
            File_button = new Button() { Text = "File...".Loc("Файл..."), Width = 90 };
            Cancel_button = new Button() { Text = "Cancel".Loc("Отмена"), DialogResult = DialogResult.Cancel, Width = 90 };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { Cancel_button, OK_button, File_button });
            Controls.Add(Files_listBox);
            Controls.Add(Time_comboBox);
            Controls.Add(buttons);
            Text = "Open interval".Loc("Открыть интервал");
            ClientSize = new System.Drawing.Size(480, 460);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = OK_button;
            CancelButton = Cancel_button;

            Time_comboBox.Items.AddRange(new object[]
            {
                new TimeItem() { Name = "All".Loc("Все"), All = true },
                new TimeItem() { Name = "Last day".Loc("Последние сутки"), Days = 1 },
                new TimeItem() { Name = "Last week".Loc("Последняя неделя"), Days = 7 },
                new TimeItem() { Name = "Last month".Loc("Последний месяц"), Days = 30 },
            });
            Time_comboBox.SelectedIndexChanged += (s, e) => UpdateFiles();
            Files_listBox.DoubleClick += OK_button_Click;
            OK_button.Click += OK_button_Click;
            File_button.Click += File_button_Click;
            Load += (s, e) =>
            {
                Files_listBox.SelectionMode = MultiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
                // The default filter is the last day.
                Time_comboBox.SelectedIndex = 1;
            };
        }

        /// <summary>
        /// Разрешить выделение нескольких файлов
        /// </summary>
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Скрывать файлы, в имени которых есть "[restore]"
        /// </summary>
        public bool HideRestore { get; set; }

        private string SelectedPath => RegPaths.IntervalsPath;

        /// <summary>
        /// Выделенный файл (если MultiSelect = false)
        /// </summary>
        public string SelectedFile
        {
            get
            {
                if (FileOpenedInExplorer != null) return FileOpenedInExplorer;
                string file = Files_listBox.SelectedItem as string;
                return file != null ? Path.Combine(SelectedPath, file) + ".interval" : null;
            }
        }

        /// <summary>
        /// Выделенные файлы (если MultiSelect = true)
        /// </summary>
        public string[] SelectedFiles => FileOpenedInExplorer != null ? new[] { FileOpenedInExplorer }
            : Files_listBox.SelectedItems.Cast<string>().Select(file => Path.Combine(SelectedPath, file) + ".interval").ToArray();

        private bool MatchTime(string fileName, TimeItem time)
        {
            if (HideRestore && fileName.ToLower().Contains("[restore]")) return false;
            if (time.All) return true;
            return (DateTime.Now - new FileInfo(fileName).LastWriteTime).TotalDays < time.Days;
        }

        private void UpdateFiles()
        {
            Files_listBox.Items.Clear();
            var time = Time_comboBox.SelectedItem as TimeItem;
            if (time == null || !Directory.Exists(SelectedPath)) return;
            foreach (string f in Directory.GetFiles(SelectedPath, "*.interval").Where(f => MatchTime(f, time)))
                Files_listBox.Items.Add(Path.GetFileNameWithoutExtension(f));
        }

        private void OK_button_Click(object sender, EventArgs e)
        {
            if (MultiSelect ? Files_listBox.SelectedItems.Count > 0 : SelectedFile != null)
                DialogResult = DialogResult.OK;
        }

        private void File_button_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog() { Filter = RegFilters.Interval, InitialDirectory = SelectedPath })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    FileOpenedInExplorer = dlg.FileName;
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Период отбора файлов по времени изменения
        /// </summary>
        private class TimeItem
        {
            public bool All { get; set; }
            public string Name { get; set; }
            public int Days { get; set; }
            public override string ToString() => Name;
        }
    }
}

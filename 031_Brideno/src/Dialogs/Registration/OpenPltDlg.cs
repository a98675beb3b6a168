using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Выбор планшета: категория (папка в RegPaths.PlanshPath) и планшет в ней
    /// </summary>
    public class OpenPltDlg : Form
    {
        private ComboBox Category_comboBox;
        private ListBox Planshets_listBox;
        private Button Search_button;
        private Button FromFile_button;
        private Button OK_button;
        private Button Cancel_button;

        /// <summary>
        /// Выбранный планшет (null, если ничего не выбрано)
        /// </summary>
        public Planshet SelectedPlanshet { get; private set; }

        public Planshet Planshet => SelectedPlanshet;

        public OpenPltDlg()
        {
            InitializeComponent();

            // Only subfolders that hold at least one .planshet file are categories; the last opened
            // category, when still present, is selected instead of the first.
            var categories = Directory.Exists(RegPaths.PlanshPath)
                ? Directory.GetDirectories(RegPaths.PlanshPath).Where(d => Directory.GetFiles(d, "*.planshet").Length > 0)
                    .Select(d => Path.GetFileName(d).ToUpper()).ToArray()
                : new string[0];
            Category_comboBox.Items.AddRange(categories);
            if (Category_comboBox.Items.Count > 0)
                Category_comboBox.SelectedIndex = 0;
            if (Planshet.LastOpenedCategory != null && categories.Contains(Planshet.LastOpenedCategory.ToUpper()))
                Category_comboBox.SelectedItem = Planshet.LastOpenedCategory.ToUpper();
        }

        private void InitializeComponent()
        {
            Category_comboBox = new ComboBox() { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            Planshets_listBox = new ListBox() { Dock = DockStyle.Fill, IntegralHeight = false };
            Search_button = new Button() { Text = "Search".Loc("Поиск"), Width = 90 };
            FromFile_button = new Button() { Text = "From file".Loc("Из файла"), Width = 90 };
            OK_button = new Button() { Text = "OK", Width = 90 };
            Cancel_button = new Button() { Text = "Cancel".Loc("Отмена"), Width = 90, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { Cancel_button, OK_button, FromFile_button, Search_button });

            Category_comboBox.SelectedIndexChanged += Category_comboBox_SelectedIndexChanged;
            Planshets_listBox.DoubleClick += OK_button_Click;
            OK_button.Click += OK_button_Click;
            Search_button.Click += Search_button_Click;
            FromFile_button.Click += FromFile_button_Click;

            Text = "Open planshet".Loc("Открыть планшет");
            ClientSize = new System.Drawing.Size(420, 460);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = OK_button;
            CancelButton = Cancel_button;
            Controls.Add(Planshets_listBox);
            Controls.Add(Category_comboBox);
            Controls.Add(buttons);
        }

        private static bool ShowPlt(string file)
        {
            return !PltList.PltListEnabled || PltList.PltExist(file);
        }

        private void FillPlanshets()
        {
            Planshets_listBox.Items.Clear();
            string folder = Path.Combine(RegPaths.PlanshPath, Category_comboBox.SelectedItem?.ToString() ?? "");
            if (Directory.Exists(folder))
                foreach (var f in Directory.GetFiles(folder, "*.planshet").Where(ShowPlt).OrderBy(f => f))
                    Planshets_listBox.Items.Add(new PltItem(f));
        }

        private void Category_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillPlanshets();
            // The assembly planshet ("СБОРКА") is preferred, otherwise the first one.
            var items = Planshets_listBox.Items.Cast<PltItem>().ToList();
            Planshets_listBox.SelectedItem = items.FirstOrDefault(i => i.Name.Contains("СБОРКА")) ?? items.FirstOrDefault();
        }

        private void OK_button_Click(object sender, EventArgs e)
        {
            if (Planshets_listBox.SelectedItem is PltItem pi)
                SelectedPlanshet = Planshet.FromFile(pi.FileName);
            if (SelectedPlanshet != null)
                DialogResult = DialogResult.OK;
        }

        private void Search_button_Click(object sender, EventArgs e)
        {
            using (var dlg = new SearchPltForm())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK || dlg.SelectedFile == null)
                    return;
                Category_comboBox.SelectedItem = Path.GetFileName(Path.GetDirectoryName(dlg.SelectedFile)).ToUpper();
                FillPlanshets();
                string name = Path.GetFileNameWithoutExtension(dlg.SelectedFile).ToUpper();
                Planshets_listBox.SelectedItem = Planshets_listBox.Items.Cast<PltItem>().FirstOrDefault(i => i.Name == name);
            }
        }

        private void FromFile_button_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog() { Filter = RegFilters.Plansh, InitialDirectory = Path.Combine(RegPaths.PlanshPath, Category_comboBox.Text) })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK && File.Exists(dlg.FileName))
                {
                    SelectedPlanshet = Planshet.FromFile(dlg.FileName);
                    DialogResult = DialogResult.OK;
                }
            }
        }

        private class PltItem
        {
            public PltItem(string fileName)
            {
                FileName = fileName;
                Name = Path.GetFileNameWithoutExtension(fileName).ToUpper();
            }
            public string Name { get; }
            public string FileName { get; }
            public override string ToString() => Name;
        }
    }
}

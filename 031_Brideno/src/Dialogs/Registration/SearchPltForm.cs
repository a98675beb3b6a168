using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Форма выбора планшета по простой строке поиска
    /// </summary>
    public partial class SearchPltForm : Form
    {
        /// <summary>
        /// Все планшеты
        /// </summary>
        private Dictionary<string, string> Planshets = new Dictionary<string, string>();
        /// <summary>
        /// Показать столько результатов
        /// </summary>
        private int ShowCount = 100;
        /// <summary>
        /// Создать экземпляр
        /// </summary>
        public SearchPltForm()
        {
            // Scan reads the folder tree once, while the form is built, so layout files added
            // later only appear in a new instance of this form.
            InitializeComponent();
            Scan();
        }
        /// <summary>
        /// Перебор
        /// </summary>
        private void Scan()
        {
            // Keys are display names, and values are full paths. When two files produce the same
            // display name, the first one found is kept and the rest are skipped.
            Planshets = new Dictionary<string, string>();
            foreach (string fileName in Directory.GetFiles(RegPaths.PlanshPath, "*.planshet", SearchOption.AllDirectories))
            {
                string name = GetPltName(fileName);
                if (!Planshets.ContainsKey(name))
                    Planshets.Add(name, fileName);
            }
        }
        /// <summary>
        /// Получить имя планшета
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        private string GetPltName(string f)
        {
            // Upper-casing first makes display names that differ only in case share one key.
            // Example: "...\Well\gk.planshet" becomes "GK [WELL]".
            f = f.ToUpper();
            return Path.GetFileNameWithoutExtension(f) + " [" + Path.GetFileName(Path.GetDirectoryName(f)) + "]";
        }
        /// <summary>
        /// Выбранный файл
        /// </summary>
        public string SelectedFile { get; set; }
        /// <summary>
        /// Подходит ли наименование файла под паттерн
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        private bool IsMatch(string fileName, string filter)
        {
            // Only the file name is tested, so text typed to match the "[FOLDER]" part of the
            // display name never matches.
            fileName = Path.GetFileNameWithoutExtension(fileName);
            if (filter.Contains("*"))
            {
                // '*' becomes ".*" and everything else is literal. The pattern is not anchored, so
                // "G*K" matches anywhere in the name.
                Regex r = new Regex(Regex.Escape(filter).Replace("\\*", ".*"), RegexOptions.IgnoreCase);
                return r.IsMatch(fileName);
            }
            // Search has already upper-cased the filter. An empty filter matches every file.
            return fileName.ToUpper().Contains(filter);
        }
        /// <summary>
        /// Поиск
        /// </summary>
        private void Search()
        {
            string search = SearchName_textBox.Text.Trim().ToUpper();
            var items = Planshets.Values.Where(f => IsMatch(f, search)).OrderBy(f => Path.GetFileNameWithoutExtension(f)).ToArray();
            // The note is shown only when matches exceed ShowCount. Its text reports the full
            // match count.
            Many_label.Visible = items.Length > ShowCount;
            Many_label.Text = "Показаны первые " + ShowCount + " результатов из " + items.Length;
            listBox.SuspendLayout();
            listBox.Items.Clear();
            // At most ShowCount items are listed. GetPltName of a stored path gives back its
            // dictionary key, which is what OK looks up.
            for (int i = 0; i < ShowCount; i++)
                if (i < items.Length)
                    listBox.Items.Add(GetPltName(items[i]));
            listBox.ResumeLayout();
        }
        /// <summary>
        /// Поиск
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchName_textBox_TextChanged(object sender, EventArgs e)
        {
            Search();
        }
        /// <summary>
        /// Нажатие на кнопку зелёную
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OK_button_Click(object sender, EventArgs e) => OK();

        /// <summary>
        /// Применить
        /// </summary>
        private void OK()
        {
            if (listBox.SelectedItem == null)
                return;
            string file = listBox.SelectedItem.ToString();
            if (Planshets.ContainsKey(file))
                SelectedFile = Planshets[file];
            Close();
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Нажатие на кнопку красную
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_button_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Смена выбранного планшета
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OK is available only while an item is selected.
            OK_button.Enabled = listBox.SelectedItem != null;
        }
        /// <summary>
        /// Двойной клик по элементу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click that leaves nothing selected does nothing.
            if (listBox.SelectedItem != null)
                OK();
        }
    }
}

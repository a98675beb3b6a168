/*
 * A search dialog that, once loaded, scans the RegPaths.PlanshPath tree in the background for
 * .planshet files, indexing each path under an uppercase "NAME [PARENTFOLDER]" key. Each edit of
 * the filter text re-filters those paths off the UI thread, sorts them by name, lists at most
 * ShowCount keys and shows the status line when more matched. OK or double-click maps the chosen
 * key back to its path in SelectedFile.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Brideno;
using RalnoRia;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для SearchPlanshetWindow.xaml
    /// </summary>
    public partial class SearchPlanshetWindow : Window
    {
        /// <summary>
        /// Keys come from GetPltName and values are full paths; when two files give the same key,
        /// the first one enumerated is kept.
        /// </summary>
        public Dictionary<string, string> Planshets { get; set; } = new Dictionary<string, string>();
        ObservableCollection<string> Filtered = new ObservableCollection<string>();

        public SearchPlanshetWindow()
        {
            InitializeComponent();
            PlanshListBox.ItemsSource = Filtered;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            await Task.Run(() => Scan());
            FilterTextBox.Focus();
        }

        void Scan()
        {
            Planshets = new Dictionary<string, string>();

            foreach (string f in Directory.GetFiles(RegPaths.PlanshPath, "*.planshet", SearchOption.AllDirectories))
            {
                string plt = GetPltName(f);

                if (!Planshets.ContainsKey(plt))
                {
                    Planshets.Add(plt, f);
                }
            }
        }

        string GetPltName(string f)
        {
            // Uppercasing first makes keys ignore case, e.g. "C:\Data\Rig1\well.planshet" gives
            // "WELL [RIG1]".
            f = f.ToUpper();
            return Path.GetFileNameWithoutExtension(f)
                        + " [" + Path.GetFileName(Path.GetDirectoryName(f)) + "]";
        }

        public string SelectedFile { get; private set; }

        public int ShowCount { get => 100; }
        public int FoundCount { get; private set; }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            // Without a matching selection the dialog still returns true, so callers must check
            // SelectedFile for null.
            var k = PlanshListBox.SelectedItem?.ToString();

            if (k != null && Planshets.ContainsKey(k))
            {
                SelectedFile = Planshets[k];
            }

            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        public string StatusText { get => $"Показаны первые {ShowCount} из {FoundCount}"; }

        private bool IsMatch(string fileName, string filter)
        {
            var title = Path.GetFileNameWithoutExtension(fileName);

            // The caller has already uppercased the filter, and an empty filter matches every
            // title. The wildcard pattern is unanchored, so "A*B" matches anywhere in the title.
            if (filter.Contains("*"))
            {
                var rx = new Regex(Regex.Escape(filter).Replace("\\*", ".*"), RegexOptions.IgnoreCase);
                return rx.IsMatch(title);
            }
            else
            {
                return title.ToUpper().Contains(filter);
            }
        }

        private async void FilterTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            string s = FilterTextBox.Text.Trim().ToUpper();
            string[] files = new string[0];

            // files is written inside the task and read only after the await, back on the UI
            // thread where Filtered can be changed.
            await Task.Run(() =>
            {
                files = Planshets.Values.Where(f => IsMatch(f, s))
                        .OrderBy(f => Path.GetFileNameWithoutExtension(f))
                        .ToArray();
            });

            FoundCount = files.Length;
            // The status line appears only when more than 100 matched.
            StatusTextBlock.Visibility = (FoundCount > ShowCount) ? Visibility.Visible : Visibility.Collapsed;
            StatusTextBlock.UpdateTextBinding();

            Filtered.Clear();

            foreach (string f in files.Take(ShowCount))
            {
                // Display text is rebuilt with GetPltName so that it matches the Planshets keys
                // used by OK and double-click.
                Filtered.Add(GetPltName(f));
            }
        }

        private void PlanshListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var k = PlanshListBox.SelectedItem?.ToString();

            // Unlike OK, a double-click closes the dialog only when the selection resolves to a
            // file.
            if (k != null && Planshets.ContainsKey(k))
            {
                SelectedFile = Planshets[k];
                DialogResult = true;
            }

        }
    }
}

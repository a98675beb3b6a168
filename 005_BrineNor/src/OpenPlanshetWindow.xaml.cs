/*
 * Lets the user pick a planshet file. Categories are subdirectories of RegPaths.PlanshPath that
 * hold at least one *.planshet file, shown upper-cased, and choosing a category fills Planshets
 * with that folder's files filtered through PltList. The chosen file is loaded with
 * Planshet.FromFile into SelectedPlanshet before DialogResult is set, so callers read
 * SelectedPlanshet after ShowDialog returns true. A file can also come from the search window or a
 * file-open dialog.
 */
using System;
using static Brideno.GlobalUI;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using Brideno.Registration;
using Brideno;

namespace BrineNor
{
    public partial class OpenPlanshetWindow : Window
    {
        public ObservableCollection<PltListInfo> Planshets { get; private set; } = new ObservableCollection<PltListInfo>();
        public Planshet SelectedPlanshet { get; private set; }

        public OpenPlanshetWindow()
        {
            InitializeComponent();

            var categories = Directory.GetDirectories(RegPaths.PlanshPath)
                .Where(d => Directory.GetFiles(d, "*.planshet").Count() > 0).Select(d => Path.GetFileName(d).ToUpper()).ToArray();
            CategoryComboBox.ItemsSource = categories;

            // Selecting an index raises SelectionChanged, which fills the list. The last opened
            // category then overrides the first one if it is among the upper-cased names.
            if (CategoryComboBox.Items.Count > 0)
                CategoryComboBox.SelectedIndex = 0;

            if (Planshet.LastOpenedCategory != null && categories.Contains(Planshet.LastOpenedCategory.ToUpper()))
                CategoryComboBox.SelectedItem = Planshet.LastOpenedCategory.ToUpper();
        }

        /// <summary>
        /// Closes with true even when nothing is selected, in which case SelectedPlanshet stays as
        /// it was and may be null.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var pi = PlanshetsListBox.SelectedItem as PltListInfo;
            if (pi != null)
                SelectedPlanshet = Planshet.FromFile(pi.FileName);
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// With PltList disabled every file is shown; otherwise only files PltList reports as
        /// existing.
        /// </summary>
        private bool ShowPlt(string file)
        {
            return !PltList.PltListEnabled || PltList.PltExist(file);
        }

        /// <summary>
        /// Clears the list first, so a missing category folder leaves it empty.
        /// </summary>
        private void FillPlanshets()
        {
            Planshets.Clear();
            string folder = Path.Combine(RegPaths.PlanshPath, CategoryComboBox.SelectedItem.ToString());
            if (Directory.Exists(folder))
            {
                foreach (var pi in Directory.GetFiles(folder, "*.planshet").Where(f => ShowPlt(f)).Select(f => new PltListInfo() { Name = Path.GetFileNameWithoutExtension(f).ToUpper(), FileName = f }).ToArray())
                    Planshets.Add(pi);
            }
        }

        /// <summary>
        /// Prefers the first planshet whose name contains the literal "СБОРКА" and scrolls to it;
        /// otherwise selects the first item, or nothing if the folder is empty.
        /// </summary>
        private void CategoryComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            FillPlanshets();

            var defPlt = Planshets.FirstOrDefault(i => i.Name.Contains("СБОРКА"));
            if (defPlt != null)
            {
                PlanshetsListBox.SelectedItem = defPlt;
                PlanshetsListBox.ScrollIntoView(defPlt);
            }
            else
            {
                PlanshetsListBox.SelectedItem = Planshets.FirstOrDefault();
            }

            PlanshetsListBox.Focus();
        }

        /// <summary>
        /// Closes the dialog only when a planshet has been loaded.
        /// </summary>
        private void PlanshetsListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var pi = PlanshetsListBox.SelectedItem as PltListInfo;
            if (pi != null)
                SelectedPlanshet = Planshet.FromFile(pi.FileName);
            if (SelectedPlanshet != null)
                DialogResult = true;
        }

        /// <summary>
        /// The category is the upper-cased name of the file's parent folder, so a file
        /// "…/Pumps/A1.planshet" selects category "PUMPS" and item "A1". The explicit FillPlanshets
        /// call covers the case where that category was already selected and no SelectionChanged
        /// fires.
        /// </summary>
        private void SearchButton_Click(object sender, RoutedEventArgs e)
        {
            var window = new SearchPlanshetWindow() { Owner = this };
            if (window.ShowDialog() == true)
            {
                string file = window.SelectedFile;
                string category = Path.GetFileName(Path.GetDirectoryName(file)).ToUpper();
                CategoryComboBox.SelectedItem = category;

                FillPlanshets();
                string selPlt = Path.GetFileNameWithoutExtension(file).ToUpper();

                PlanshetsListBox.SelectedItem = Planshets.FirstOrDefault(i => i.Name == selPlt);
                PlanshetsListBox.ScrollIntoView(PlanshetsListBox.SelectedItem);
            }
        }

        /// <summary>
        /// The dialog starts in the current category's folder. Only an existing file is loaded and
        /// closes the window, so a dialog that returns no valid path changes nothing.
        /// </summary>
        private void FromFileButton_Click(object sender, RoutedEventArgs e)
        {
            var file = UI.OpenFile("Specify the file".Loc("Выбор файла"), RegFilters.Plansh, Path.Combine(RegPaths.PlanshPath, CategoryComboBox.Text));
            if (File.Exists(file))
            {
                SelectedPlanshet = Planshet.FromFile(file);
                
                DialogResult = true;
            }
        }
    }
}

/*
 * Lets the user move entries from the assembly's Available list into its Selected list. The
 * Available list can be narrowed by named filters. Each filter is a "*.filter" text file beside
 * the assembly file, with one entry name per line. The chosen filter is remembered in UserSettings
 * for each assembly. FillFilter fills the combobox, where index 0 is the "Нет" placeholder meaning
 * no filter. FillAvailable rebuilds FiltredItems from Available through the current filter.
 * Selection changes store the choice and refilter, and OK saves the assembly when DoSaveAsm is
 * true.
 */
using Brideno;
using static Brideno.GlobalUI;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static RalnoRia.MessageBoxWindow;
using RalnoRia;

#pragma warning disable CA1416 // Проверка совместимости платформы

namespace BrineNor
{
    public partial class AsmSelectorWindow : Window
    {
        /// <summary>
        /// When false, OK closes with DialogResult true without calling Asm.Save.
        /// </summary>
        public bool DoSaveAsm { get; set; } = true;

        /// <summary>
        /// Bound list of the entries that pass the current filter; only FillAvailable clears and
        /// refills it.
        /// </summary>
        public ObservableCollection<AsmEntry> FiltredItems { get; set; } = new ObservableCollection<AsmEntry>();

        /// <summary>
        /// Combobox source: "Нет" at index 0, then each filter file's name without its extension.
        /// </summary>
        readonly List<string> Filters = new List<string>();

        public AsmSelectorWindow(Asm asm)
        {
            InitializeComponent();
            OpenWindowsHelper.LimitWindowHeight(this);
            DataContext = this;
            this.Asm = asm;
            // Asm is set first because both fill methods read it, and FillFilter runs before
            // FillAvailable so the combobox selection that GetFilter reads is already set.
            FillFilter();
            FillAvailable();
        }

        public Asm Asm { get; private set; }

        private void DeleteFilterButton_Click(object sender, RoutedEventArgs e)
        {
            // Index 0 is the placeholder, which has no file behind it and cannot be deleted.
            if (FilterCombobox.SelectedIndex > 0 && FilterCombobox.SelectedItem != null)
            {
                var name = FilterCombobox.SelectedItem.ToString();
                var msg = "Вы действительно хотите удалить " + name + "?";
                if (Question(this, msg, "Удаление фильтра", IconImage.Question) == true)
                {
                    File.Delete(GetFilterFileName(name));
                    Filters.Remove(name);
                    // FillFilter rescans the directory; once no filter files remain, it hides the
                    // filter panel.
                    FillFilter();
                    FilterCombobox.Items.Refresh();
                    FilterCombobox.SelectedIndex = 0;
                }
            }
        }

        private void EditFilterButton_Click(object sender, RoutedEventArgs e)
        {
            // If no file exists for the selected name, EditFilter finds no filter and does
            // nothing.
            var name = FilterCombobox.SelectedItem.ToString();
            EditFilter(name);
        }

        private void AddFilterMenuItem_Click(object sender, RoutedEventArgs e)
        {
            GetStringWindow w = new GetStringWindow()
            {
                Title = "Название фильтра",
                Owner = this,
            };
            if (w.ShowDialog() == true)
            {
                var name = w.SelectedString;
                if (!string.IsNullOrWhiteSpace(name))
                {
                    var fileName = GetFilterFileName(name);
                    // An empty file is created first so that FillFilter lists it and EditFilter,
                    // which needs the file to exist, opens the selection dialog.
                    if(!File.Exists(fileName))
                    {
                        File.Create(fileName).Close();
                        FillFilter();
                        FilterCombobox.Items.Refresh();
                        FilterCombobox.SelectedItem = name;
                        EditFilter(name);
                    }
                    else
                    {
                        ErrorMessage(this, "Фильтр с данным именем уже существует", null);
                    }

                }
                else
                {
                    ErrorMessage(this, "Необходимо указать название", null);
                }
            }
        }

        private void FillFilter()
        {
            var files = Directory.GetFiles(Path.GetDirectoryName(Asm.FileName), "*.filter");
            // With no filter files, Filters and the combobox are left as they were and only the
            // panel is hidden.
            if(files.Length > 0)
            {
                Filters.Clear();
                Filters.Add("Нет");
                Filters.AddRange(files.Select(f => Path.GetFileNameWithoutExtension(f)).ToArray());
                FilterCombobox.ItemsSource = Filters;
                // The settings key is the assembly file name plus "_Filter", e.g. "Tool.asm" gives
                // "Tool_Filter".
                var asmFilter = UserSettings.Get(Path.GetFileNameWithoutExtension(Asm.FileName) + "_Filter");
                // A stored name whose file has gone falls back to the placeholder.
                if (asmFilter is string asmFilterName && Filters.Contains(asmFilterName))
                {
                    FilterCombobox.SelectedItem = asmFilter;
                }
                else
                {
                    FilterCombobox.SelectedIndex = 0;
                }
                FilterStackPanel.Visibility = Visibility.Visible;
            }
            else
            {
                FilterStackPanel.Visibility = Visibility.Collapsed;
            }
        }

        private void FilterCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores null when nothing is selected.
            UserSettings.Set(Path.GetFileNameWithoutExtension(Asm.FileName) + "_Filter", FilterCombobox.SelectedItem?.ToString());
            FillAvailable();
        }

        private string GetFilterFileName(string filterName)
        {
            var fileName = Path.Combine(Path.GetDirectoryName(Asm.FileName), filterName);
            // E.g. filter "Main" maps to "Main.filter" in the assembly's directory.
            return $"{fileName}.filter";
        }

        private List<string> GetFilter(string filterName)
        {
            var fileName = GetFilterFileName(filterName);
            // A missing file yields null, which callers treat as no filter.
            if (fileName != null && File.Exists(fileName))
            {
                return File.ReadAllLines(fileName).ToList();
            }
            return null;
        }

        private List<string> GetFilter()
        {
            // Index 0 (placeholder) and -1 (no selection) both mean no filter.
            if (FilterCombobox.SelectedIndex > 0)
            {
                return GetFilter(FilterCombobox.SelectedItem.ToString());
            }
            return null;
        }

        private void FillAvailable()
        {
            FiltredItems.Clear();

            // Sorting rewrites Asm.Available itself by GetName, not just the displayed list.
            if (Asm.SortElements)
            {
                var lst = new List<AsmEntry>(Asm.Available);
                Asm.Available.Clear();
                Asm.Available.AddRange(lst.OrderBy(e => e.GetName()).ToArray());
            }
            var filter = GetFilter();
            foreach (AsmEntry ae in Asm.Available)
            {
                // Names match exactly. A null filter passes every entry, while an empty filter
                // file gives an empty list that passes none.
                if (filter == null || filter.Contains(ae.GetName()))
                {
                    FiltredItems.Add(ae);
                }
            }
        }
        private void EditFilter(string filterName)
        {
            var filter = GetFilter(filterName);
            // The dialog offers every Available name, not only those the current filter shows.
            var fullList = Asm.Available.Select(a => a.GetName()).ToList();

            if (filter != null)
            {
                var win = new ItemsSelectionWindow(fullList, false)
                {
                    Owner = this,
                    Title = "Выбор элементов"
                };
                win.SetSelected(filter.Cast<object>().ToList());
                if (win.ShowDialog() == true)
                {
                    var list = win.SelectedObjects.Select(i => i.ToString()).ToList();
                    // Names are saved sorted, one per line, in the same format GetFilter reads
                    // back.
                    list.Sort();
                    File.WriteAllLines(GetFilterFileName(filterName), list);
                    FillAvailable();
                }
            }

        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            if (DoSaveAsm)
            {
                Asm.Save();
            }
            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private async void ParamsButton_Click(object sender, RoutedEventArgs e)
        {
            // A null result leaves the current assembly in place.
            Asm asm = await UI.EditObjectProps<Asm>(Asm, "Параметры сборки");
            if (asm != null)
            {
                Asm = asm;
                // Clearing and resetting DataContext makes the bindings re-read the replaced Asm.
                DataContext = null;
                DataContext = this;
                FillAvailable();
            }
        }


        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            if (AvallableItemsListBox.SelectedItems.Count > 0)
            {
                // Each selected entry is appended to Asm.Selected without checking whether it is
                // already there.
                foreach (AsmEntry si in AvallableItemsListBox.SelectedItems)
                {
                    Asm.Selected.Add(si);
                }
                // Both refreshes redraw the Selected list and the info text after it changed.
                SelectedItemsListBox.Items.Refresh();
                InfoTextBlock.UpdateTextBinding();
            }
        }

        private void ListButtonsControl_Deleted(object sender, EventArgs e)
        {
        }

        private void SelectedItemsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListButtonsControl.UpdateSelection();
        }

        private void AsmImageButton_Click(object sender, RoutedEventArgs e)
        {
            // The image bytes from GetAsmImage, scaled by AsnImageYCoef, are decoded into a Bitmap
            // through a MemoryStream.
            AsmImageWindowForm form = new AsmImageWindowForm(new System.Drawing.Bitmap(new System.IO.MemoryStream(Asm.GetAsmImage(Asm.AsnImageYCoef))));
            form.ShowDialog();
        }
    }
}

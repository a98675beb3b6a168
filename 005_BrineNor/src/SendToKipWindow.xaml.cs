/*
 * Lists the intervals found by a KIP scan, lets the user filter them by age, select them and turn
 * the selection into files in a chosen folder. On load the window awaits Kip.Scan, then selects a
 * filter entry, which fills the list from Kip.FoundIntervals. Selection is read back from the list
 * view's current items, so filtering limits what Select All and file creation act on. File
 * creation asks an options dialog for the folder, reads each selected interval, writes the files,
 * remembers the folder choices in UserSettings and reports the collected errors at the end.
 */
using Brideno;
using Brideno.Registration;
using RalnoRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Diagnostics;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для SendToKipWindow.xaml
    /// </summary>
    public partial class SendToKipWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Scan source shared with the list; its FoundIntervals collection is edited in place when
        /// well info changes.
        /// </summary>
        public Brideno.Standard.KIP.SendToKIP_Base Kip { get; }

        public SendToKipWindow(Brideno.Standard.KIP.SendToKIP_Base kip)
        {
            InitializeComponent();
            OpenWindowsHelper.LimitWindowHeight(this);
            Kip = kip;
        }

        private void SelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            // Only items left by the current filter are touched; each raises IsSelected itself so
            // its checkbox binding refreshes.
            foreach (var item in AllVisibleKipItems)
            {
                item.IsSelected = true;
                item.OnPropertyChanged("IsSelected");
            }
            SelectedCountTexkBlock.UpdateTextBinding();
        }

        private void UnSelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in AllVisibleKipItems)
            {
                item.IsSelected = false;
                item.OnPropertyChanged("IsSelected");
            }
            SelectedCountTexkBlock.UpdateTextBinding();
        }

        /// <summary>
        /// Recomputed from the list view on every access, so each use sees the current filter and
        /// checkboxes.
        /// </summary>
        public List<KipIntervalItem> SelectedKipItems => AllVisibleKipItems.Where(item => item.IsSelected).ToList();

        List<KipIntervalItem> AllVisibleKipItems => IntervalsListView.Items.Cast<KipIntervalItem>().ToList();

        /// <summary>
        /// A days value of 0 keeps every interval; e.g. 7 keeps those that started less than 7 days
        /// before now. Clearing ItemsSource first makes the list rebuild even when the new list
        /// holds the same items.
        /// </summary>
        void ApplyFilter(int days)
        {
            IntervalsListView.ItemsSource = null;
            IntervalsListView.ItemsSource = Kip.FoundIntervals.Where(i => days == 0 ||
                                        (DateTime.Now - i.Info.StartDateTime).TotalDays < days).ToList();
        }

        private void ApplyFilter()
        {
            var selected = FilterCombobox.SelectedItem as ComboBoxItem;

            int filter = 0;
            // A missing or non-numeric Tag leaves filter at 0, which means no filtering.
            int.TryParse(selected?.Tag?.ToString(), out filter);
            ApplyFilter(filter);
        }

        private void FilterCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ApplyFilter();
        }

        public string KipPath => Path.Combine(RegPaths.RegistrationDataPath, "KIP");

        /// <summary>
        /// CurrentFolder raises no change notification, so code that sets it must raise
        /// CanOpenFolder itself.
        /// </summary>
        public bool CanOpenFolder => Directory.Exists(CurrentFolder);
        public string CurrentFolder { get; set; }

        private void MakeFilesButton_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedKipItems.Count > 0)
            {
                // LAS writing settings come from the first selected interval only and are applied
                // to every file written.
                var setting = SelectedKipItems[0].Info.Planshet.LasWritingParams;
                bool isNewFolder = true;
                bool isWellFolder = false;
                // This folder is only the default offered to the options dialog; the folder
                // actually used is worked out again after the intervals are read.
                string saveFolder = KipPath;
                saveFolder = Path.Combine(saveFolder, StringExtentions.GetDateString(true) + " (" + SelectedKipItems[0].Info.DeviceName + ")\\");

                var obj = UserSettings.Get("KIP_IsSelectedFolder");
                // The setting holds the opposite of IsNewFolder, matching how it is saved at the
                // end.
                if (obj is bool)
                    isNewFolder = !(bool)obj;

                obj = UserSettings.Get("KIP_SelectedFolder");
                if (obj is string)
                    saveFolder = (string)obj;

                obj = UserSettings.Get("KIP_WellNumFolder");
                if (obj is bool)
                    isWellFolder = (bool)obj;

                SendToKipOptionsWindow dlg = new SendToKipOptionsWindow(setting, saveFolder, isNewFolder, isWellFolder) { Owner = this };
                if (dlg.ShowDialog() == true)
                {
                    isNewFolder = dlg.IsNewFolder;
                    isWellFolder = dlg.IsWellFolder;
                    // A custom folder is taken from the dialog only when the user did not ask for
                    // a new dated folder.
                    if (!isNewFolder)
                        saveFolder = dlg.SaveFolder;

                    bool needclose = Progress.Show("Creating file".Loc("Создание файлов", "Faylların yaradılması"), false, false);

                    StringBuilder errors = new StringBuilder();

                    try
                    {
                        IsEnabled = false;

                        Progress.SetCaption("Reading intervals".Loc("Чтение интервалов", "İntervalın oxunması"));
                        List<RecordInterval> intervals = new List<RecordInterval>();

                        List<string> wells = new List<string>();
                        int globalvalue = 0;
                        // A failure on one interval is logged and collected, and the loop moves on
                        // to the next one.
                        foreach (KipIntervalItem item in SelectedKipItems)
                        {
                            Progress.SetGlobalValue(globalvalue++, SelectedKipItems.Count);
                            //собрать все интервалы
                            if (Progress.Canceling)
                                return;

                            try
                            {
                                var intervalInfo = item.GetInterval();
                                intervalInfo.IntervalInfo = item.Info;
                                intervals.Add(intervalInfo);

                                // Empty and repeated well names are skipped, so each well appears
                                // once in the folder name.
                                var name = intervalInfo.IntervalInfo.Well.Well.Trim().NormalizeFileName();
                                if (name.Length > 0)
                                    if (!wells.Contains(name))
                                        wells.Add(name);
                            }
                            catch (Exception er)
                            {
                                Logger.LogError("Не удалось открыть интервал: " + Path.GetFileName(item.FileName), er.Message);
                                errors.AppendLine("Не удалось открыть интервал: " + Path.GetFileName(item.FileName) + ":\r\n" + er.Message);
                            }
                        }

                        // Nothing could be read, so no folder is created; the finally block still
                        // shows the collected errors.
                        if (intervals.Count == 0)
                            return;

                        //Имя созд папки
                        string fullsavefolder = "Неизвестная скважина";
                        if (wells.Count > 0)
                            fullsavefolder = wells[0];
                        // Names are joined in selection order; wells "12" and "15" give "12, 15".
                        for (int i = 1; i < wells.Count; i++)
                        {
                            fullsavefolder += ", " + wells[i];
                        }

                        //Папка для создания
                        string folder = KipPath;
                        if (!Directory.Exists(folder))
                            Directory.CreateDirectory(folder);

                        // The new-folder case uses the date and the first interval's device name
                        // under KipPath.
                        folder = Path.Combine(folder, StringExtentions.GetDateString(true) + " (" + intervals[0].IntervalInfo.DeviceName + ")");

                        if (!isNewFolder)
                        {
                            folder = saveFolder;

                            if (isWellFolder)
                                folder = Path.Combine(folder, fullsavefolder.Trim('.'));
                        }

                        if (!Directory.Exists(folder))
                            Directory.CreateDirectory(folder);

                        // Errors returned while writing the files are added to the same report as
                        // read errors.
                        var error = intervals.CreateFiles(folder, setting);
                        if (!String.IsNullOrWhiteSpace(error))
                            errors.AppendLine(error);

                        CurrentFolder = folder;
                        OnPropertyChanged(nameof(CanOpenFolder));

                        // Settings are saved only after the files have been written, so a cancel
                        // or an early return keeps the previous choices.
                        UserSettings.Set("KIP_WellNumFolder", dlg.IsWellFolder);
                        if (!isNewFolder)
                            UserSettings.Set("KIP_SelectedFolder", dlg.SaveFolder);

                        UserSettings.Set("KIP_IsSelectedFolder", !dlg.IsNewFolder);
                    }
                    finally
                    {
                        // Progress is closed only when this call opened it.
                        if (needclose)
                            Progress.Close();

                        if (errors.Length > 0)
                            MessageBoxWindow.ErrorMessage(this, errors.ToString(), "Ошибки");

                        this.IsEnabled = true;
                    }
                }
            }
            else
                MessageBoxWindow.WarningMessage(this, "Select intervals".Loc("Выберите интервалы", "İntervalları seçin"), null);
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            SelectedCountTexkBlock.UpdateTextBinding();
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            SelectedCountTexkBlock.UpdateTextBinding();
        }

        private void GridViewColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            var listview = sender as ListView;
            var header = e.OriginalSource as GridViewColumnHeader;

            var sorter = listview.Resources["ColumnSorter"] as GridColumnSorter;
            sorter?.Sort(listview, header);
        }

        private void OpenFolderButton_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("explorer.exe", "\"" + CurrentFolder + "\"");
        }

        private void OpenIntervalMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var interval = IntervalsListView.SelectedItem as KipIntervalItem;
            if (interval != null)
            {
                IntervalViewWindow window = new IntervalViewWindow(interval.FileName);
                window.Show();
            }
        }

        private void ChangeWellInfoMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = IntervalsListView.SelectedItem as KipIntervalItem;
            if (item != null)
            {
                var intervalItem = item;

                // The dialog edits a clone, so cancelling leaves the item's well info unchanged.
                WellInfoWindow newWellInfoWindow = new WellInfoWindow(intervalItem.Info.Well.CloneXml() as WellInfo) { Owner = this };

                if (newWellInfoWindow.ShowDialog() == true)
                {
                    var interval = new RecordInterval(intervalItem.FileName, false);
                    interval.IntervalInfo.Well = newWellInfoWindow.SelectedWellInfo;

                    // The edited interval is saved to a temporary file and closed before that file
                    // is copied over the source file.
                    var tempfile = Path.GetTempFileName();

                    interval.IntervalInfo.Modifed = true;
                    interval.Save(tempfile);
                    interval.Close();

                    //переписать файл замены
                    File.Copy(tempfile, intervalItem.FileName, true);
                    File.Delete(tempfile);

                    // The item is swapped for one reloaded from the rewritten file, at the same
                    // position, so the list shows the new well data.
                    var index = Kip.FoundIntervals.IndexOf(intervalItem);
                    Kip.FoundIntervals.Remove(intervalItem);
                    intervalItem = new KipIntervalItem(intervalItem.FileName);
                    Kip.FoundIntervals.Insert(index, intervalItem);
                    ApplyFilter();

                    // The rebuilt list holds the new item object, so it is selected again by
                    // reference.
                    IntervalsListView.SelectedItem = intervalItem;
                }
            }
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The scan finishes before the filter index is set; setting it fires SelectionChanged,
            // which fills the list, and bindings start only once DataContext is assigned.
            await Kip.Scan();
            FilterCombobox.SelectedIndex = 1;
            this.DataContext = this;
        }
    }
}

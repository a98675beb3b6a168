/*
 * Lets the user pick one or several .interval files from the folder given by
 * RegPaths.IntervalsPath, or browse for any file instead. The list can be filtered by last-write
 * age and can hide names containing "[restore]". UpdateFiles rebuilds the Files list of bare names
 * whenever the period or HideRestore changes. SelectedFile and SelectedFiles turn the list
 * selection back into full paths. A file picked through OpenFileCmd overrides the list selection
 * in both and closes the dialog with a positive result.
 */
using Brideno;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrineNor
{
    /// <summary>
    /// Окно выбора файла
    /// </summary>
    public partial class OpenIntervalWindow
    {
        /// <summary>
        /// Period choices for the filter, filled once in the constructor; this is a plain List, so
        /// items added later would not reach the view.
        /// </summary>
        public List<TimeItem> TimeItems { get; set; } = new List<TimeItem>();
        /// <summary>
        /// Holds file names without folder or extension; SelectedFile and SelectedFiles rebuild the
        /// full path from them.
        /// </summary>
        public ObservableCollection<string> Files { get; set; } = new ObservableCollection<string>();
        public OpenIntervalWindow()
        {
            InitializeComponent();

            OpenWindowsHelper.LimitWindowHeight(this);

            TimeItems.Add(new TimeItem() { Name = "All".Loc("Все"), All = true });
            TimeItems.Add(new TimeItem() { Name = "Last day".Loc("Последние сутки"), Days = 1 });
            TimeItems.Add(new TimeItem() { Name = "Last week".Loc("Последняя неделя"), Days = 7 });
            TimeItems.Add(new TimeItem() { Name = "Last month".Loc("Последний месяц"), Days = 30 });
            // Sets the field rather than SelectedTime, so the list is built only once (by the next
            // call), with "Last day" as the default period.
            _SelectedTime = TimeItems[1];
            UpdateFiles();

            this.DataContext = this;
        }

        /// <summary>
        /// Разрешить выделение нескольких файлов
        /// </summary>
        public bool MultiSelect { get; set; }

        private bool _HideRestore;
        public bool HideRestore
        {
            get => _HideRestore;
            set
            {
                _HideRestore = value;
                // Setting this after construction rebuilds the list at once, so the filter is in
                // effect before the window is shown.
                UpdateFiles();
            }
        }

        /// <summary>
        /// Режим выбора файлов в списке
        /// </summary>
        public SelectionMode SelectionMode { get => MultiSelect ? System.Windows.Controls.SelectionMode.Multiple : System.Windows.Controls.SelectionMode.Single; }

        private TimeItem _SelectedTime;
        public TimeItem SelectedTime 
        { 
            get => _SelectedTime; 
            set 
            { 
                _SelectedTime = value;
                UpdateFiles();
            }
        }

        private string SelectedPath
        {
            get
            {
                // Read on every access, so building the list and rebuilding paths both use the
                // currently registered folder.
                return RegPaths.IntervalsPath;
            }
        }

        /// <summary>Файл, выбранный в окне проводника</summary>
        private string FileOpenedInExplorer { get; set; }

        /// <summary>
        /// Выделенный файл (если MultiSelect = false)
        /// </summary>
        public string SelectedFile
        {
            get
            {
                if (FileOpenedInExplorer != null) return FileOpenedInExplorer;
                string file = FilesListBox.SelectedItem as string;
                // Reverses the name stripping done in UpdateFiles: selecting "Well1" yields
                // Path.Combine(folder, "Well1") + ".interval".
                return file != null ? Path.Combine(SelectedPath, file) + ".interval" : null;
            }
        }

        /// <summary>
        /// Выделенные файлы (если MultiSelect = true)
        /// </summary>
        public List<string> SelectedFiles => FileOpenedInExplorer != null ? new List<string> { FileOpenedInExplorer } : FilesListBox.SelectedItems.Cast<string>().Select(file => Path.Combine(SelectedPath, file) + ".interval").ToList();


        /// <summary>
        /// A new command object is built on each read; OK is enabled only while CanExecuteOK holds.
        /// </summary>
        public WindowCommand OkCmd => new WindowCommand(() => DialogResult = true, CanExecuteOK);
        public WindowCommand CancelCmd => new WindowCommand(() => DialogResult = false);

        public WindowCommand OpenFileCmd => new WindowCommand(OpenFile);

        private bool MatchTime(string fileName)
        {
            // Checks the whole lower-cased path, so "[Restore]" in any letter case matches,
            // including in the folder part.
            if (HideRestore && fileName.ToLower().Contains("[restore]")) return false;
            if (SelectedTime.All) return true;
            FileInfo fi = new FileInfo(fileName);
            double days = SelectedTime.Days;
            // Strict comparison against elapsed days: with Days = 1, a file written 23 hours ago
            // (0.96 days) is kept and one written 25 hours ago (1.04 days) is dropped.
            return (DateTime.Now - fi.LastWriteTime).TotalDays < days;
        }

        private void UpdateFiles()
        {
            string path = SelectedPath;

            // Cleared first, so a missing folder leaves an empty list rather than stale names.
            Files.Clear();
            if (!Directory.Exists(path)) return;

            var files = Directory.GetFiles(path, "*.interval").Where(f => MatchTime(f));
            foreach (string f in files)
                Files.Add(Path.GetFileNameWithoutExtension(f));
        }

        private void OpenFile()
        {
            string file = GlobalUI.UI.OpenFile("", RegFilters.Interval, null);
            if (file != null)
            {
                FileOpenedInExplorer = file;
                DialogResult = true;
            }
        }

        /// <summary>
        /// Multi-select mode looks only at the list; single-select goes through SelectedFile, which
        /// also accepts a browsed file.
        /// </summary>
        private bool CanExecuteOK() => MultiSelect ? FilesListBox.SelectedItems.Count > 0 : SelectedFile != null;

        private void FilesListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click confirms only when OK would be enabled, so a double-click with nothing
            // selected does nothing.
            if (CanExecuteOK()) DialogResult = true;
        }

        /// <summary>
        /// Период отбора файлов по времени изменения
        /// </summary>
        public class TimeItem
        {
            /// <summary>
            /// When true, Days is ignored and MatchTime accepts every file without reading its
            /// date.
            /// </summary>
            public bool All { get; set; }
            public string Name { get; set; }
            public int Days { get; set; }
            /// <summary>
            /// The list of periods displays Name.
            /// </summary>
            public override string ToString() => Name;
        }
    }
}

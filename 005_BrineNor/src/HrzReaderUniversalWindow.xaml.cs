/*
 * Collects HRZ files into SelectedFiles, lets the user view or edit the header and Asm of the
 * selected file, and converts the list through Helper.MakeFiles. SelectedHrz drives most commands,
 * because their CanExecute is HasSelected. An edit that returns true re-reads the file from disk
 * and swaps the new HrzFileInfo into the same list slot. Opening files also resets the depth/time
 * selector's time range to span every loaded file.
 */
using Brideno;
using static Brideno.GlobalUI;
using Brideno.Registrators.Horiz;
using BrineNor.Horiz;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RalnoRia;
using Brideno.Controls;

namespace BrineNor
{
    public partial class HrzReaderUniversalWindow : Window, INotifyPropertyChanged
    {
        public new event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        HrzReaderUniversalFormHelper Helper { get; } = new HrzReaderUniversalFormHelper();
        public ObservableCollection<HrzFileInfo> SelectedFiles { get; } = new ObservableCollection<HrzFileInfo>();

        public HrzReaderUniversalWindow()
        {
            InitializeComponent();
            
            // HorizConstConverter runs here, before the window is used, only when the config flag
            // is set.
            if (Reg3Config.Instance.UpdateHorizINIConsts)
            {
                HorizConstConverter converter = new HorizConstConverter();
                converter.Convert();
            }

            // A ContextMenu sits outside the window's visual tree, so it gets the same DataContext
            // explicitly to let its command bindings resolve.
            ContextMenu.DataContext = this.DataContext = this;
        }

        public WindowCommand ViewHeaderCmd => new WindowCommand(ViewHeader, HasSelected);
        private void ViewHeader()
        {
            if (SelectedHrz != null)
            {
                HrzHeaderViewerWindow viewer = new HrzHeaderViewerWindow(SelectedHrz.Header);
                viewer.ShowDialogGetOwner();
            }
        }

        public WindowCommand EditHeaderCmd => new WindowCommand(EditHeader, HasSelected);
        private async void EditHeader()
        {
            // Helper.EditHeader is awaited only when a file is selected; the list refreshes only
            // if it reports a change.
            bool updair = SelectedHrz != null;
            if (updair)
                updair = await Helper.EditHeader(SelectedHrz);

            // Обновляем модель HRZ если были изменения
            if (updair)
                UpdateSectedHrz();
        }

        private void UpdateSectedHrz()
        {
            if (SelectedHrz != null)
            {
                int idx = SelectedFiles.IndexOf(SelectedHrz);
                // A fresh HrzFileInfo re-reads the file, and inserting it at the old index keeps
                // the list order while showing the updated data.
                HrzFileInfo info = new HrzFileInfo(SelectedHrz.FullFileName, true);
                SelectedFiles.RemoveAt(idx);
                SelectedFiles.Insert(idx, info);
            }
        }

        public WindowCommand EditAsmCmd => new WindowCommand(async () => await EditAsm(), HasSelected);
        private async Task EditAsm()
        {
            bool updair = SelectedHrz != null;
            if (updair)
                updair = await EditAsm(SelectedHrz);

            // Обновляем модель HRZ если были изменения
            if (updair)
                UpdateSectedHrz();
        }

        public async Task<bool> EditAsm(HrzFileInfo info)
        {
            // The header is read straight from the file and not from the cached HrzFileInfo, so
            // the editor starts from what is on disk.
            HrzHeader header = new HrzHeader(info.FullFileName);
            // The editor works on a clone, so cancelling leaves header.Asm unchanged.
            HorizAsmEditorWindow window = new HorizAsmEditorWindow(header.Asm.CloneXml() as HorizAsm, header.PribName);
            bool? res = window.ShowDialogGetOwner();
            string message = "Вы уверены, что хотите перезаписать заголовок HRZ файла?\r\nДанное действие необратимо.";

            // The confirmation question is asked only after the editor returned true; both must
            // succeed before anything is written.
            if (res.GetValueOrDefault() && await UI.ShowQuestionMessageBoxAsync(message, "Подтверждение", false))
            {
                header.Asm = window.Asm;

                // FileMode.Open writes from offset zero, so the header bytes overwrite the start
                // of the file and any bytes after them stay as they were.
                using (FileStream fs = File.Open(info.FullFileName, FileMode.Open))
                {
                    // Запишем заголовок
                    byte[] bytes = header.ToArray();
                    fs.Write(bytes, 0, bytes.Length);
                }

                return true;
            }

            return false;
        }

        public WindowCommand ViewDataCmd => new WindowCommand(ViewData, HasSelected);
        private void ViewData()
        {
            // Data is shown only when SettingsFound is true for the selected file.
            if (SelectedHrz != null && SelectedHrz.SettingsFound)
            {
                HrzDataViewerWindow viewer = new HrzDataViewerWindow(SelectedHrz, true);
                viewer.ShowDialogGetOwner();
            }
        }

        public WindowCommand RemoveSelectedHrzCmd => new WindowCommand(RemoveSelected, HasSelected);

        private bool HasSelected()
        {
            return SelectedHrz != null;
        }

        private void RemoveSelected()
        {
            if (SelectedHrz != null)
            {
                SelectedFiles.Remove(SelectedHrz);
            }
        }

        public HrzFileInfo? SelectedHrz { get; set; }

        private void UpdateMinMaxDepthTime()
        {
            // With an empty list the selector keeps its previous range. Example: files spanning
            // 10..20 and 15..30 give MinTime 10 and MaxTime 30.
            if (SelectedFiles.Count > 0)
            {
                DepthTimeSelector.Helper.MinTime = SelectedFiles.Min(f => f.Start);
                DepthTimeSelector.Helper.MaxTime = SelectedFiles.Max(f => f.End);
            }
        }

        

        public bool MakeStayLAS { get; set; }

        private async Task MakeFiles()
        {
            try
            {
                // A copy of the list is passed, so later changes to SelectedFiles do not affect a
                // conversion that is running.
                await Helper.MakeFiles(DepthTimeSelector.Helper, SelectedFiles.ToList(), MakeStayLAS);
            }
            catch (Exception x)
            {
                string message = "Не удалось преобразовать файлы:\r\n" + x.Message;
                Logger.LogError(x.Message, "Не удалось преобразовать файлы HRZ");
                await UI.ShowErrorMessageBoxAsync(message, Title);
            }
        }

        public WindowCommand OpenFilesCmd => new WindowCommand(OpenFiles);
        private void OpenFiles()
        {
            string[]? files = UI.OpenFiles("Выберите HRZ файлы", "HRZ files (*.hrz)|*.hrz");
            if (files != null)
            {
                AddHrzFiles(files);
            }

            // Runs even when the file dialog returned null, recomputing the range from the current
            // list.
            UpdateMinMaxDepthTime();
        }

        private bool AllreadyAdded(string fileName)
        {
            // Paths are compared case-insensitively, so the same file picked with different casing
            // is added once.
            return SelectedFiles.Any(s => s.FullFileName.ToLower() == fileName.ToLower());
        }

        private void AddHrzFiles(string[] files)
        {
            bool showed = false;
            try
            {
                // The progress window opens only for three or more files; with fewer, showed stays
                // false and cancellation is never checked.
                if (files.Length > 2)
                    showed = Progress.Show("Открытие файлов", false, false);

                int completed = 0;
                foreach (string file in files)
                {
                    Progress.SetValue(completed++, files.Length);

                    Progress.SetInfoText("Открытие\r\n'" + Path.GetFileName(file) + "'");

                    // Cancelling returns at once; files added before that stay in the list, and
                    // the finally block still closes the progress window.
                    if (showed && Progress.Canceling)
                    {
                        return;
                    }

                    if (!AllreadyAdded(file))
                    {
                        HrzFileInfo info = new HrzFileInfo(file, true);
                        SelectedFiles.Add(info);
                    }
                }
            }
            finally
            {
                if (showed)
                {
                    Progress.Close();
                }
            }
        }

        private void HrzListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ViewHeader();
        }

        /// <summary>
        /// async void wrapper, so MakeFiles can be started from a handler; MakeFiles catches its
        /// own exceptions, logs them and shows a message.
        /// </summary>
        private async void StartMakeFiles()
        {
            await MakeFiles();
        }
    }
}

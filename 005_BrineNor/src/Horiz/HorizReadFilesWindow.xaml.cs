/*
 * Manages the files in the memory of the current Horiz recorder, which is taken from
 * Registrator.Current each time it is read. RefreshFiles loads the file list into Files behind a
 * progress indicator. It runs when the window loads and again after formatting, file-system
 * recovery and post-sync. The SelectedHrzInfo setter raises change notifications for CanView,
 * CanRead and CanPostSync, so the bound buttons follow the selection. Direct reading and data
 * viewing set SuspendExchange while they run and restore the previous value in finally. Each
 * handler catches its own errors and shows them in a message box titled with the window title.
 */
using Brideno.Registrators.Horiz;
using static Brideno.GlobalUI;
using RalnoRia;
using System;
using System.Collections.Generic; 
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq; 
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Brideno;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Логика взаимодействия для HorizReadFilesWindow.xaml
    /// </summary>
    public partial class HorizReadFilesWindow : Window, INotifyPropertyChanged
    {
        public ObservableCollection<HrzFileInfo> Files { get; set; } = new ObservableCollection<HrzFileInfo>();


        public HorizReadFilesWindow()
        {
            InitializeComponent();

            DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private HrzFileInfo _SelectedHrzInfo;


        public HrzFileInfo SelectedHrzInfo
        {
            get { return _SelectedHrzInfo; }
            set
            {
                _SelectedHrzInfo = value;
                OnPropertyChanged(nameof(SelectedHrzInfo));
                OnPropertyChanged(nameof(CanView));
                OnPropertyChanged(nameof(CanRead));
                OnPropertyChanged(nameof(CanPostSync));
            }
        }


        public bool CanView
        {
            get
            {
                // Viewing needs a selection whose settings were found, and excludes the entry
                // named TASK in any case or padding; for example, " task " becomes "TASK" and is
                // excluded.
                return SelectedHrzInfo != null && SelectedHrzInfo.SettingsFound && SelectedHrzInfo.FileName.ToUpper().Trim() != "TASK";
            }
        }

        public bool CanRead
        {
            get
            {
                // Reading to a file needs only a selection.
                return SelectedHrzInfo != null;
            }
        }


        public bool CanPostSync
        {
            get
            {
                // Post-sync is offered only when the selected file's header reports a sync error,
                // and never for the TASK entry.
                return SelectedHrzInfo != null && SelectedHrzInfo.Header.SyncError && SelectedHrzInfo.FileName.ToUpper().Trim() != "TASK";
            }
        }

        private HorizRegistrator Horiz
        {
            get
            {
                // This is evaluated on each access, so the window follows whatever registrator is
                // current. It is null when that registrator is not a HorizRegistrator.
                return Registrator.Current as HorizRegistrator;
            }
        }


        private async Task RefreshFiles()
        {
            if (Horiz != null)
            {
                // pb tells whether the progress view was shown, and Close is called only in that
                // case.
                var pb = await Progress.ShowAsync(Brideno.StringExtentions.Loc("Reading file list", "Получение списка файлов"), true, false);
                try
                {
                    Files.Clear();

                    var files = Horiz.ReadFileList();
                    foreach (var i in files)
                    {
                        Files.Add(i);
                    }

                    // With more than one file, the last one is selected. A single file is not
                    // selected automatically.
                    if(Files.Count > 1)
                    {
                        SelectedHrzInfo = Files.Last(); 
                    }
                }
                catch (Exception ex)
                {
                    // Progress is closed before the error box is shown rather than waiting for
                    // finally.
                    if (pb) Progress.Close();

                    MessageBoxWindow.ErrorMessage(Brideno.StringExtentions.Loc("Failed to get file list:\r\n", "Не удалось получить список файлов:\r\n") + ex.Message, this.Title);
                }
                finally
                {
                    if (pb) Progress.Close();
                }
            }
        }

        private void ShowHeaderViewer()
        {
            if (SelectedHrzInfo != null)
            {
                new HrzHeaderViewerWindow(SelectedHrzInfo.Header).ShowDialogGetOwner();
            }
        }


        private async void FormatButton_Click(object sender, RoutedEventArgs e)
        {
            if (Horiz != null)
            {
                try
                {
                    // A dismissed question gives null, which counts as no.
                    if (!MessageBoxWindow.Question(Brideno.StringExtentions.Loc("Are you sure you want to format the recorder memory?", "Вы уверены, что хотите форматировать память регистратора?"), this.Title).GetValueOrDefault()) return;

                    await Horiz.FormatMemory();

                    MessageBoxWindow.InfoMessage(Brideno.StringExtentions.Loc("Memory formatting completed", "Форматирование памяти завершено"), this.Title);

                    // The file list is reloaded so that the memory shows as just formatted.
                    await RefreshFiles();
                }
                catch (Exception ex)
                {
                    MessageBoxWindow.ErrorMessage(Brideno.StringExtentions.Loc("ailed to format memory:\r\n", "Не удалось отформатировать:\r\n") + ex.Message, this.Title);
                }
            }
        }

        private async void RestoreFSButton_Click(object sender, RoutedEventArgs e)
        {
            if (Horiz != null)
            {
                try
                {
                    var m = Brideno.StringExtentions.Loc("Perform recorder file system recovery?\r\nThe process may take several minutes.", "Выполнить восстановление ФС регистратора? \r\nПроцесс может занять несколько минут.");
                    // A false answer from the async question ends the handler before Refat runs.
                    if (!await UI.ShowQuestionMessageBoxAsync(m, this.Title, true)) return;

                    await Horiz.Refat();

                    await UI.ShowMessageBoxAsync(Brideno.StringExtentions.Loc("Recovery completed", "Восстановление выполнено"), this.Title);
                }
                catch (Exception ex)
                {
                    await UI.ShowErrorMessageBoxAsync(Brideno.StringExtentions.Loc("Failed to perform recovery:\r\n", "Не удалось выполнить восстановление:\r\n") + ex.Message, this.Title);
                }
                // This runs after both success and failure. RefreshFiles handles its own errors,
                // so this async void handler does not throw from here.
                await RefreshFiles();
            }
        }


        private async void DirectReadButton_Click(object sender, RoutedEventArgs e)
        {
            var horiz = Horiz;
            if (horiz == null) return;
            // The previous value is kept so that finally restores it rather than forcing false.
            // Exchange that was already suspended stays suspended.
            var old = horiz.SuspendExchange;
            try
            {
                horiz.SuspendExchange = true;

                await Task.Delay(2000);

                await horiz.DirectReadHrz();
            }
            catch (Exception ex)
            {
                MessageBoxWindow.ErrorMessage(Brideno.StringExtentions.Loc("Failed to read data:\r\n", "Не удалось считать данные:\r\n") + ex.Message, this.Title);
            }
            finally
            {
                horiz.SuspendExchange = old;
            }
        }


        private async void PostSyncButton_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedHrzInfo != null && Horiz != null)
            {
                try
                {
                    await Horiz.DoPostSync(SelectedHrzInfo);

                    MessageBoxWindow.InfoMessage(Brideno.StringExtentions.Loc("Post-synchronization completed", "Постсинхронизация выполнена"), this.Title);
                }
                catch (Exception ex)
                {
                    MessageBoxWindow.ErrorMessage(Brideno.StringExtentions.Loc("Failed to perform post-synchronization:\r\n", "Не удалось выполнить постсинхронизацию:\r\n") + ex.Message, this.Title);
                }

                // The list is reloaded whether or not post-sync succeeded, so the updated
                // SyncError and button state are shown.
                await RefreshFiles();
            }
        }

        /// <summary>
        /// Horiz is used here without a null check, so the handler relies on the current
        /// registrator being a HorizRegistrator.
        /// </summary>
        private void ViewDataButton_Click(object sender, RoutedEventArgs e)
        {
            var old = Horiz.SuspendExchange;
            try
            {
                Horiz.SuspendExchange = true;

                // The viewer is modal, so exchange stays suspended exactly while it is open.
                new HrzDataViewerWindow(SelectedHrzInfo, false).ShowDialogGetOwner();
            }
            finally
            {
                Horiz.SuspendExchange = old;
            }
        }

        private async void ReadButton_Click(object sender, RoutedEventArgs e)
        {
            if (Horiz != null && SelectedHrzInfo != null)
            {
                try
                {
                    var dlg = new System.Windows.Forms.SaveFileDialog();
                    dlg.Filter = "HRZ files (*.hrz)|*.hrz";
                    // The default name combines the file name, the device name and the start date,
                    // followed by the .hrz extension.
                    dlg.FileName = SelectedHrzInfo.FileName + " (" + SelectedHrzInfo.DeviceName + ") [" + SelectedHrzInfo.Start.GetDateString(true) + "].hrz";

                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The selected file is copied from the recorder to the path the user
                        // chose.
                        await Horiz.ReadFileFromReg(SelectedHrzInfo, dlg.FileName);

                        MessageBoxWindow.InfoMessage(Brideno.StringExtentions.Loc("Data saved to file:\r\n", "Данные считаны в файл:\r\n") + dlg.FileName, this.Title);
                    }
                }
                catch (Exception ex)
                {
                    MessageBoxWindow.ErrorMessage(Brideno.StringExtentions.Loc("Failed to read data:\r\n", "Не удалось считать данные:\r\n") + ex.Message, this.Title);
                }
            }
        }


        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The file list is loaded once, after the window has loaded. Errors are handled inside
            // RefreshFiles.
            await RefreshFiles();
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click opens the header of the selected file, and does nothing when no file
            // is selected.
            ShowHeaderViewer();
        }
    }
}

/*
 * Shows a modal options dialog whose controls bind to the window's own properties, and reports the
 * user's choice through DialogResult. The caller passes in LasParams and the initial folder flags,
 * then reads SaveFolder, IsNewFolder and IsWellFolder back after ShowDialog returns.
 */
using Brideno;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.ComponentModel;
using System.Windows;

namespace BrineNor
{
    public partial class SendToKipOptionsWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public LasWritingParams LasParams { get; }
        public string SaveFolder { get; set; }
        public bool IsNewFolder { get; set; }
        public bool IsWellFolder { get; set; }

        public SendToKipOptionsWindow(LasWritingParams lasParams, string saveFolder, bool isNewFolder, bool isWellFolder)
        {
            InitializeComponent();
            LasParams = lasParams;
            SaveFolder = saveFolder;
            IsNewFolder = isNewFolder;
            IsWellFolder = isWellFolder;
            // DataContext is set after the properties are assigned, so the first binding pass
            // already sees the caller's values.
            this.DataContext = this;
        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it, and ShowDialog
            // returns this value.
            DialogResult = true;
        }
        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void SelectFolderButton_Click(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog dlg = new CommonOpenFileDialog
                { Title = "Укажите папку назначения", IsFolderPicker = true };
            // If the picker is cancelled, SaveFolder keeps its previous value.
            if (dlg.ShowDialog(this) == CommonFileDialogResult.Ok)
            {
                SaveFolder = dlg.FileName;
                // SaveFolder is an auto-property with no notification of its own, so the event is
                // raised by hand; without it the bound control would keep showing the old path.
                OnPropertyChanged(nameof(SaveFolder));
            }
        }
    }
}

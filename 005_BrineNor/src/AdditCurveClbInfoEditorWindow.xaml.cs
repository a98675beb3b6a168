/*
 * A dialog for editing an additional-curve info object that is bound as its DataContext. OK and
 * Cancel only set DialogResult. Loading a file replaces the calibration file list with one entry
 * holding the chosen file's name and raw bytes.
 */
using Brideno.Registration;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace BrineNor
{
    public partial class AdditCurveClbInfoEditorWindow : Window
    {
        private readonly AdditCurveInfo Info;
        public AdditCurveClbInfoEditorWindow(AdditCurveInfo info)
        {
            InitializeComponent();
            DataContext = Info = info;
        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void LoadFileButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog();
            if (dlg.ShowDialog() == true)
            {
                // The previous files are dropped, so the list holds at most the one just loaded.
                Info.ClbFiles.Clear();
                var file = new CurveClbFile();
                file.Name = Path.GetFileName(dlg.FileName);
                file.Data = File.ReadAllBytes(dlg.FileName);
                Info.ClbFiles.Add(file);
                // Resetting DataContext to null and back makes every binding re-read Info after
                // its list changed.
                DataContext = null;
                DataContext = Info;
            }
        }
    }
}

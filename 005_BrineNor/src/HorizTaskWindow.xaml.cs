/*
 * Task-setup window bound to a HorizTaskWindowModel. OK disables its button while Model.SetTask
 * runs; on success it opens the notify window and closes. The button is re-enabled in a finally
 * block, so a failure cannot leave it disabled. The assembly button loads the stored HorizAsm and
 * opens the editor for the selected settings' name. It saves only when the editor returns true,
 * then tells the model through AsmChanged.
 */
using Brideno.Registrators.Horiz;
using Brideno.Standard.Registrators.Horiz;
using RalnoRia;
using BrineNor.Horiz;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для HorizTaskWindow.xaml
    /// </summary>
    public partial class HorizTaskWindow : Window
    {
        public HorizTaskWindowModel Model { get; } = new HorizTaskWindowModel(6, 10, true);

        public HorizTaskWindow()
        {
            InitializeComponent();
            this.DataContext = Model;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            OkButton.IsEnabled = false;
            try
            {
                if (await Model.SetTask(true))
                {
                    HorizNotifyWindow.OpenNotifyWindow();
                    this.Close();

                }
            }
            finally
            {
                OkButton.IsEnabled = true;
            }
        }

        private async void CancelTaskButton_Click(object sender, RoutedEventArgs e)
        {
            await Model.CancelTask();
        }

        private void MakeAsmTaskButton_Click(object sender, RoutedEventArgs e)
        {            
            var selectedSettings = Model.SelectedSettings;
            // Without selected settings there is no device name for the editor, so nothing opens.
            if (selectedSettings != null)
            {
                var asm = HorizAsm.Load();
                var win = new HorizAsmEditorWindow(asm, selectedSettings.Name);
                if (win.ShowDialogGetOwner() == true)
                {
                    // The editor works on this asm instance, so saving it here persists the user's
                    // edits.
                    asm.Save();
                    Model.AsmChanged();
                }
            }
        }
    }
}

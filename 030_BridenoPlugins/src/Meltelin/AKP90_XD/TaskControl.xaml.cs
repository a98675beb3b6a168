/*
 * A WPF control that edits an AkpTask bound as the window's DataContext. OpenTaskWindow hosts it
 * in a modal window. The OK and Cancel handlers set the host's DialogResult, which closes it and
 * decides whether OpenTaskWindow returns true.
 */
using System.Windows;
using System.Windows.Controls;
using Brideno.Plugins.Meltelin.AKP90_XD;

namespace Brideno.Plugins.Meltelin.AKP90_XD
{
    /// <summary>
    /// Interaction logic for TaskControl.xaml
    /// </summary>
    public partial class TaskControl : UserControl
    {
        public TaskControl()
        {
            InitializeComponent();
        }



        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            Window parentWindow = Window.GetWindow(this);
            parentWindow.DialogResult = true;
        }

        private void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            Window parentWindow = Window.GetWindow(this);
            parentWindow.DialogResult = false;
        }

        /// <summary>
        /// Returns true only when OK set DialogResult to true; closing the window by other means
        /// returns false.
        /// </summary>
        public static bool OpenTaskWindow(AkpTask task)
        {
            Window window = new Window() { DataContext = task, Title = "Установка задания", Width = 400, Height = 600 };
            TaskControl control = new TaskControl();
            window.Content = control;
            return window.ShowDialog() == true;
        }
    }
}

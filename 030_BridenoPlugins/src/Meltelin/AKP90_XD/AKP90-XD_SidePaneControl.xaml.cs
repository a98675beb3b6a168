/*
 * WPF side pane that turns its button clicks into events for the owner to handle, and shows a
 * receive status through data binding. Each click handler raises one event with empty arguments,
 * and the owner subscribes to these events to do the device work. The owner passes results back
 * through SetReceiveStatus, which rebinds the whole control.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Brideno.Plugins.Meltelin.AKP90_XD
{
    /// <summary>
    /// Логика взаимодействия для AKP90_XD_SidePaneControl.xaml
    /// </summary>
    public partial class AKP90_XD_SidePaneControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged. When no argument is given, the caller's member name is used as
        /// the property name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public AKP90_XD_SidePaneControl()
        {
            InitializeComponent();
        }

        public event EventHandler<EventArgs> ReadSettingsClicked;
        public event EventHandler<EventArgs> WriteSettingsClicked;
        public event EventHandler<EventArgs> SetTimeClicked;
        public event EventHandler<EventArgs> TasksClicked;
        public event EventHandler<EventArgs> StopTasksClicked;

        private void Read_Button_Click(object sender, RoutedEventArgs e)
        {
            ReadSettingsClicked?.Invoke(this, EventArgs.Empty);
        }

        private void Write_Button_Click(object sender, RoutedEventArgs e)
        {
            WriteSettingsClicked?.Invoke(sender, EventArgs.Empty);
        }

        public ReceiveStatus Status { get; set; }

        /// <summary>
        /// Status raises no change notification. Clearing DataContext and then setting it back to
        /// this makes every binding read Status again. Setting DataContext to the object it already
        /// holds would not refresh the bindings.
        /// </summary>
        public void SetReceiveStatus(ReceiveStatus status)
        {
            this.DataContext = null;
            this.Status = status;
            this.DataContext = this;
        }

        private void SetTask_Button_Click(object sender, RoutedEventArgs e)
        {
            TasksClicked?.Invoke(this, EventArgs.Empty);
        }
        private void StopTask_Button_Click(object sender, RoutedEventArgs e)
        {
            StopTasksClicked?.Invoke(this, EventArgs.Empty);
        }

        private void SetTime_Button_Click(object sender, RoutedEventArgs e)
        {
            SetTimeClicked?.Invoke(this, EventArgs.Empty);
        }

        
    }
}

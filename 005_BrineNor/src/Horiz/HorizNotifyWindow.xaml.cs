/*
 * Keeps a single reminder window that shows the model's time and state, refreshed by a one-second
 * DispatcherTimer. OpenNotifyWindow reuses the window held in the static ActiveWindow while it is
 * loaded, and otherwise creates and shows a new one. Window_Loaded also records the instance.
 * While the model is Waiting, each tick restores and activates the window. A close during Waiting
 * or Recording becomes a minimise, unless Exit has set RealClose after the user confirms. The
 * timer stops once the window has closed.
 */
using Brideno;
using Brideno.Registrators.Horiz;
using RalnoRia;
using System;
using System.Collections.Generic; 
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Логика взаимодействия для HorizNotifyWindow.xaml
    /// </summary>
    public partial class HorizNotifyWindow : Window
    { 
        /// <summary>
        /// This is shared across all instances. After the window closes, IsLoaded is false, so the
        /// next OpenNotifyWindow call creates a new window.
        /// </summary>
        static HorizNotifyWindow ActiveWindow;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ActiveWindow = this;
        }

        public static void OpenNotifyWindow()
        {
            if (ActiveWindow != null && ActiveWindow.IsLoaded)
            {
                ActiveWindow.Activate();
                return;
            }

            ActiveWindow = new HorizNotifyWindow();
            ActiveWindow.Show();
        }


        public HorizNotifyWindowModel Model { get; set; }


        public HorizNotifyWindow()
        {
            InitializeComponent();

            Model = new HorizNotifyWindowModel();
            DataContext = Model;

            // Time and state are filled in before the first tick, so the window does not start
            // empty for a second.
            Model.UpdateTime();
            Model.UpdateState();

            // Ticks every second to refresh the time and, while the task waits, to restore and
            // bring the window forward.
            Timer = new DispatcherTimer();
            Timer.Tick += Timer_Tick;
            Timer.Interval = TimeSpan.FromSeconds(1);
            Timer.Start(); 
        }

        DispatcherTimer Timer;

        private void Timer_Tick(object sender, EventArgs e)
        {
            Model.UpdateTime();

            // Only Waiting forces the window back up, so a window minimised during Recording stays
            // minimised.
            if (Model.State == HorizNotifyState.Waiting)
            {
                this.WindowState = WindowState.Normal;
                this.Activate();
            }
        }

        bool RealClose = false;


        /// <summary>
        /// While the task waits or records, closing only minimises the window so the reminder is
        /// not lost; Exit sets RealClose to bypass this.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.RealClose) return;

            if (Model.State == HorizNotifyState.Waiting || Model.State == HorizNotifyState.Recording)
            {
                e.Cancel = true;
                this.WindowState = WindowState.Minimized;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stopping the timer ends the ticks that would otherwise keep calling the model and
            // activating a closed window.
            Timer.Stop();
        }

        private void ViewLastTaskMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no last-task file exists.
            if (File.Exists(HorizNotifyWindowModel.LastTaskFileName))
            {
                var w = new HrzHeaderViewerWindow(new HrzHeader(HorizNotifyWindowModel.LastTaskFileName));
                w.ShowDialog();
            }
        }

        private void ExitMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Confirmation is asked only in Waiting or Recording, and other states close at once.
            if (Model.State == HorizNotifyState.Waiting || Model.State == HorizNotifyState.Recording)
            {
                if (!MessageBoxWindow.Question(Brideno.StringExtentions.Loc("Do you really want to close the reminder window?", "Вы уверены, что хотите закрыть окно напоминания?"), Brideno.StringExtentions.Loc("Confirmation", "Подтверждение")).GetValueOrDefault())
                    return;
            }

            // RealClose must be set before Close so that Window_Closing lets the close through.
            this.RealClose = true;
            this.Close();
        }
    }
}

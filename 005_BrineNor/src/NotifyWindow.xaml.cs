/*
 * Shows a single reused toast window at the bottom-right of a main window and hides it after a
 * timeout. The window is never closed, only made fully transparent. A static DispatcherTimer
 * drives the hiding, and ShowMessage, Close and the close button all go through HideWindow.
 */
using Brideno;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для NotifyWindow.xaml
    /// </summary>
    public partial class NotifyWindow : Window
    {
        /// <summary>
        /// Shared by every call, so a new message restarts the countdown instead of adding a second
        /// timer.
        /// </summary>
        private static DispatcherTimer HideTimer;
        private static NotifyWindow NotifyW;

        public NotifyWindow()
        {
            InitializeComponent();
        }

        public void SetMessage(string title, string message, NotifyIconType notifyIconType)
        {
            MessageTextBlock.Text = message;
            TitleTextBlock.Text = title;
            
            // The icon is looked up as a resource named after the enum value, such as
            // "Image_Error". If no such resource is found, the cast gives null and no image is
            // shown.
            MessageImage.Source = this.TryFindResource($"Image_{notifyIconType}") as ImageSource;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled so the static window stays usable, and it is only hidden.
            e.Cancel = true;
            HideWindow();
        }

        static NotifyWindow()
        {
            HideTimer = new DispatcherTimer();
            HideTimer.Tick += HideTimer_Tick;
        }

        private static void HideTimer_Tick(object sender, EventArgs e)
        {
            HideWindow();
        }

        private static void HideWindow()
        {
            HideTimer.Stop();
            if (NotifyW != null)
            {
                NotifyW.Opacity = 0;
            }
        }

        public static void ShowMessage(string title, string msg, NotifyIconType icon, int time, Window mainWindow)
        {
            HideTimer.Stop();
            if (NotifyW == null)
            {
                // The window is created once and shown while transparent, so it has a real
                // ActualWidth and ActualHeight to use in the placement below.
                NotifyW = new NotifyWindow()
                {
                    Opacity = 0,

                };
                NotifyW.Show();
            }

            double winTop = mainWindow.Top;
            double winLeft = mainWindow.Left;

            // A maximized window can report an outdated Top and Left, so the origin 0,0 is used
            // instead.
            if (mainWindow.WindowState == WindowState.Maximized)
            {
                winLeft = winTop = 0;
            }

            NotifyW.SetMessage(title, msg, icon);
            // This places the toast 16 pixels in from the bottom-right corner. For example, Top
            // 100, height 600 and a toast 100 high give 100+600-100-16 = 584.
            NotifyW.Top = winTop + mainWindow.ActualHeight - NotifyW.ActualHeight - 16;
            NotifyW.Left = winLeft + mainWindow.ActualWidth - NotifyW.ActualWidth - 16;

            NotifyW.Opacity = 0.85;

            // time is given in milliseconds, and the timer was stopped above, so the new interval
            // fully replaces any countdown still running.
            HideTimer.Interval = TimeSpan.FromMilliseconds(time);
            HideTimer.Start();

        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            HideWindow();
        }
    }
}

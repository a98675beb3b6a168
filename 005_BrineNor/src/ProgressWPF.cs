using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BrineNor
{
    /// <summary>
    /// The WPF progress window behind Brideno.Progress (OpenWindowsHelper.RegisterWpfProgress):
    /// caption, info text, the operation's and the whole job's progress bars and a Cancel button.
    /// Every call may come from a worker thread and is passed to the UI thread.
    /// </summary>
    public static class ProgressWPF
    {
        static Window ProgressWindow;
        static TextBlock InfoTextBlock;
        static ProgressBar ValueProgressBar;
        static ProgressBar GlobalProgressBar;
        static Button CancelButton;
        static volatile bool Canceling;

        static void OnUI(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null)
                return;
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke((Delegate)action);
        }

        public static bool Show(string caption)
        {
            Canceling = false;
            OnUI(() =>
            {
                if (ProgressWindow == null)
                    CreateWindow();
                ProgressWindow.Title = caption;
                InfoTextBlock.Text = "";
                ValueProgressBar.Value = 0;
                GlobalProgressBar.Visibility = Visibility.Collapsed;
                CancelButton.IsEnabled = true;
                if (!ProgressWindow.IsVisible)
                    ProgressWindow.Show();
            });
            return true;
        }

        static void CreateWindow()
        {
            InfoTextBlock = new TextBlock { Margin = new Thickness(8, 8, 8, 4), TextTrimming = TextTrimming.CharacterEllipsis };
            ValueProgressBar = new ProgressBar { Height = 18, Margin = new Thickness(8, 4, 8, 4), Maximum = 100 };
            GlobalProgressBar = new ProgressBar { Height = 18, Margin = new Thickness(8, 4, 8, 4), Maximum = 100, Visibility = Visibility.Collapsed };
            CancelButton = new Button { Content = Brideno.StringExtentions.Loc("Cancel", "Отмена"), Width = 90, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
            CancelButton.Click += (s, e) => Canceling = true;
            var panel = new StackPanel();
            panel.Children.Add(InfoTextBlock);
            panel.Children.Add(ValueProgressBar);
            panel.Children.Add(GlobalProgressBar);
            panel.Children.Add(CancelButton);
            ProgressWindow = new Window
            {
                Content = panel,
                Width = 420,
                SizeToContent = SizeToContent.Height,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false,
                Topmost = true,
            };
            // The user closes the window with Cancel; the job closes it through Close.
            ProgressWindow.Closing += (s, e) => { e.Cancel = true; Canceling = true; };
        }

        public static void Close()
        {
            OnUI(() => ProgressWindow?.Hide());
        }

        public static void SetValue(int percent)
        {
            OnUI(() => { if (ValueProgressBar != null) { ValueProgressBar.IsIndeterminate = false; ValueProgressBar.Value = Math.Max(0, Math.Min(100, percent)); } });
        }

        public static void SetGlobalValue(int percent)
        {
            OnUI(() => { if (GlobalProgressBar != null) { GlobalProgressBar.Visibility = Visibility.Visible; GlobalProgressBar.Value = Math.Max(0, Math.Min(100, percent)); } });
        }

        public static void SetInfoText(string text)
        {
            OnUI(() => { if (InfoTextBlock != null) InfoTextBlock.Text = text; });
        }

        public static void SetCaption(string caption)
        {
            OnUI(() => { if (ProgressWindow != null) ProgressWindow.Title = caption; });
        }

        public static bool IsCanceling()
        {
            return Canceling;
        }

        /// <summary>
        /// Active mode: the operation's length is unknown, the bar runs without a value.
        /// </summary>
        public static void SetMode(bool active)
        {
            OnUI(() => { if (ValueProgressBar != null) ValueProgressBar.IsIndeterminate = active; });
        }

        public static void DisableCancel()
        {
            OnUI(() => { if (CancelButton != null) CancelButton.IsEnabled = false; });
        }
    }
}

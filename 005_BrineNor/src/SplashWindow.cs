using RalnoRia;

namespace BrineNor
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Markup;

  public partial class SplashWindow : Window
  {
    public SplashWindow() => this.InitializeComponent();


    private void Window_Closing(object sender, CancelEventArgs e)
    {
      e.Cancel = true;
      Hide();
    }

    public void SetMessage(string title, string message)
    {
      MessageTextBlock.Text = message;
      TitleTextBlock.Text = title;
    }



		/// <summary>
		/// Окно является скрытым при загрузке первый раз
		/// </summary>
		private static bool WindowClosed = true;

		/// <summary>
		/// Таймер, который скрывает окно
		/// </summary>
		private static System.Windows.Threading.DispatcherTimer HideTimer = new System.Windows.Threading.DispatcherTimer();
    private static SplashWindow SplashWin;

    static SplashWindow()
    {
      HideTimer.Tick += HideTimer_Tick;
		}

    private static void HideTimer_Tick(object sender, EventArgs e)
    {
      if (SplashWin != null)
        SplashWin.Close();
      WindowClosed = true;
      HideTimer.Stop();
    }

		public static void ShowMessage(string title, string msg, int time, Window mainWindow)
    {
      HideTimer.Stop();
      HideTimer.Interval = TimeSpan.FromMilliseconds(time);

      if (SplashWin == null)
        SplashWin = new SplashWindow() { Opacity = 0.0 };
      double T = mainWindow.Top;
      double L = mainWindow.Left;
      if (mainWindow.WindowState == WindowState.Maximized)
        L = T = 0.0;
      SplashWin.SetMessage(title, msg);
      SplashWin.Show();
      SplashWin.Top = T + mainWindow.ActualHeight / 2.0 - SplashWin.Height / 2.0 - 16.0;
      SplashWin.Left = L + mainWindow.ActualWidth / 2.0 - SplashWin.Width / 2.0 - 16.0;
      SplashWin.Opacity = 0.85;
			WindowClosed = false;
      HideTimer.Start();
		}
	}
}

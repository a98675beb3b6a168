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

  public class SplashWindow : Window, IComponentConnector
  {
    public SplashWindow() => this.InitializeComponent();

    internal TextBlock TitleTextBlock;
    internal TextBlock MessageTextBlock;
    private bool _contentLoaded;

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

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public void InitializeComponent()
    {
      if (this._contentLoaded)
        return;
      this._contentLoaded = true;
      Uri resourceLocator = new Uri("/BrineNor;component/windows/splashwindow.xaml", UriKind.Relative);
      Application.LoadComponent((object)this, resourceLocator);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
      switch (connectionId)
      {
        case 1:
          ((SplashWindow)target).Closing += new CancelEventHandler(this.Window_Closing);
          break;
        case 2:
          this.TitleTextBlock = (TextBlock)target;
          break;
        case 3:
          this.MessageTextBlock = (TextBlock)target;
          break;
        default:
          this._contentLoaded = true;
          break;
      }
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

      if (SplashWin == null || WindowClosed)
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

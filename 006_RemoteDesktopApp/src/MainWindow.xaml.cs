using Brideno.RemoteDesktop;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RemoteDesktopApp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private bool RealClose;
        private RemoteDesktopHubClient Client;
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing only minimizes unless the Close button set RealClose first.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!RealClose)
            {
                e.Cancel = true;
                this.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// Runs one status cycle and then awaits itself again, so it loops while the window lives;
        /// any exception is swallowed and the loop continues.
        /// </summary>
        private async Task Update()
        {
            try
            {
                await Client.CheckHubConnected();

                // Ping is sent only when the hub check reported a connection.
                if (Client.HubConnected)
                    await Client.SendPing();
                if (!Client.ApiConnected)
                    await Client.ApiLogin();
                else
                    await Client.TestApiConnection();


                APITextBlock.Foreground = Client.ApiConnected ? Brushes.Green : Brushes.Red;
                HUBTextBlock.Foreground = Client.HubConnected ? Brushes.Green : Brushes.Red;

                // Bytes to megabytes: 5242880 / 1024 / 1024 gives 5.00.
                DataSizeTextBlock.Text = $"{((decimal)Client.DataTransfered / 1024 / 1024): 0.00} Мб";
            }
            catch (Exception)
            {

            }
            await Update();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Client = new RemoteDesktopHubClient();
                var source = PresentationSource.FromVisual(this);
                // M11 of the device transform is the horizontal scale factor, e.g. 1.25 at 120
                // DPI.
                double dpi = source.CompositionTarget.TransformToDevice.M11;
                Client.SetDpiScale(dpi);

                await Update();
            }
            catch (Exception ex)
            {
                RalnoRia.ExceptionWindow.ShowExceptionWindow(this, "RemoteDesktopApp", "Во время работы программы произошла ошибка", ex);
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Must be set before Close so Window_Closing lets the window close.
            RealClose = true;
            Close();
        }
    }
}

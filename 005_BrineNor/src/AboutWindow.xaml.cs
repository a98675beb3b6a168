/*
 * Fills an About dialog with the write timestamps of two program binaries, driver versions, a
 * description of the connected registrator, a PC identifier and the licence activation state. The
 * values go into plain auto-properties, and the window binds to itself through DataContext. On
 * Loaded, Init collects the values and then calls ReadActivation. ReadActivation runs again after
 * the activation dialog closes. Escape closes the window, and hyperlinks open through the shell.
 */
using Brideno;
using RalnoRia;
using Brideno.Dialogs;
using Registration3;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Navigation;

namespace BrineNor
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }
        public string BridenoVer { get; set; }
        public string Reg3ExeVer { get; set; }
        public string ID { get; set; }
        public string ActivationStatus { get; set; }
        public string RegistratorState { get; set; }
        public string Drv { get; set; }
        /// <summary>
        /// Collects every displayed value and then refreshes the bindings by hand, because the
        /// properties raise no change notifications.
        /// </summary>
        private async Task Init()
        {
            var bridenoDll = RegPaths.App + "Brideno.dll";
            var reg3Exe = RegPaths.App + "Registration3.exe";

            // Both timestamps are set only when both files exist; otherwise BridenoVer and
            // Reg3ExeVer stay null. Each is the local last-write time as short date, two spaces,
            // then long time.
            if (File.Exists(bridenoDll) && File.Exists(reg3Exe))
            {
                var fInfo = new FileInfo(bridenoDll);
                var dt = fInfo.LastWriteTime;
                BridenoVer = dt.ToShortDateString() + "  " + dt.ToLongTimeString();

                fInfo = new FileInfo(reg3Exe);
                dt = fInfo.LastWriteTime;
                Reg3ExeVer = dt.ToShortDateString() + "  " + dt.ToLongTimeString();
            }

            Drv = Registration.Instance.PriborCfg.GetDriverVersions();

            if (Registrator.CurrentConnected)
            {
                var regSn = Registrator.Current.GetSN();
                RegistratorState = Registrator.Current.GetTypeName();
                RegistratorState += " №" + regSn;

                // Only a VulcanRegistrator gets the extra power-board line.
                if (Registrator.Current is VulcanRegistrator)
                {
                    var vulcan = Registrator.Current as VulcanRegistrator;

                    RegistratorState += "\r\nPOWER: " + vulcan.GetPowerBoardVersion();
                }

                // The `as` cast yields null for other registrator types, so ElfVersion is appended
                // only for a V6Registrator that has one.
                var v6Registartor = Registrator.Current as V6Registrator;

                if (v6Registartor != null && v6Registartor.ElfVersion != null)
                {
                    RegistratorState += "\r\nElfVersion: " + v6Registartor.ElfVersion;
                }
            }
            else
            {
                RegistratorState = "Не подключен";
            }

            // Assigning the same object again would not count as a change, so clearing DataContext
            // first forces every binding to read the properties again.
            DataContext = null;
            DataContext = this;

            // GetPCID runs on a worker thread so the UI is not blocked. After the await, execution
            // is back on the UI thread, which lets ReadActivation touch controls.
            await Task.Run(() =>
            {
                ID = PC_ID.GetPCID();
            });

            ReadActivation();
            // ID was filled after DataContext was reset above, so the text block showing it is
            // updated separately.
            IDTExtBlock.UpdateTextBinding();
        }
        /// <summary>
        /// A null licence shows "not performed" and the activate button. A licence shows its
        /// Organization in green and hides the button.
        /// </summary>
        private void ReadActivation()
        {
            var lic = BridenoLicence.GetLicence();

            ActivationStatus = "Активация " + (lic != null ? "ВЫПОЛНЕНА (" + lic.Organization + ")" : "НЕ ВЫПОЛНЕНА");
            ActivateButton.Visibility = lic == null ? Visibility.Visible : Visibility.Collapsed;

            if (lic != null)
            {
                ActivationStatusTextBlock.Foreground = new SolidColorBrush(Colors.Green);
            }

            DataContext = null;
            DataContext = this;
        }
        /// <summary>
        /// UseShellExecute lets the shell choose the handler for the URI. Handled stops any further
        /// navigation by the hyperlink's host.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            var psi = new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true };
            Process.Start(psi);

            e.Handled = true;
        }
        private void ActivateButton_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the form closes, so the following ReadActivation sees the
            // result of the activation attempt.
            var actiForm = new ActivationForm();
            actiForm.ShowDialog();

            ReadActivation();
        }
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape) Close();
        }
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            await Init();
        }
    }
}

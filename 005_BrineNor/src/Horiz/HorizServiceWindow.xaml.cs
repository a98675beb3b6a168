/*
 * Provides a service window for a HorizRegistrator. It loads four calibration values from the
 * registrator's current module state into bindable properties, lets the user write edited values
 * back, and lets the user pick files for four kinds of firmware update. Every property setter
 * raises PropertyChanged, and the window is its own DataContext, so the bound controls refresh
 * whenever the code changes a value. The NAND, USB-controller and adapter updates run only when
 * Calibrations.IsAR150 is true. Those three updates share one log string, which each run resets
 * and which their progress callback appends to.
 */
using Brideno;
using static Brideno.GlobalUI;
using Brideno.Registrators.Horiz;
using RalnoRia;
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Interaction logic for HorizServiceWindow.xaml
    /// </summary>
    public partial class HorizServiceWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the setters call this without
        /// an argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public HorizSidePanelControlModel Model { get; } = new HorizSidePanelControlModel();

        private int _Ubat = 0;
        public int Ubat
        {
            set { _Ubat = value; OnPropertyChanged(); }
            get { return _Ubat; }
        }

        private int _Usurf = 0;
        public int Usurf
        {
            set { _Usurf = value; OnPropertyChanged(); }
            get { return _Usurf; }
        }

        private int _I = 0;
        public int I
        {
            set { _I = value; OnPropertyChanged(); }
            get { return _I; }
        }

        private int _SN = 0;
        public int SN
        {
            set { _SN = value; OnPropertyChanged(); }
            get { return _SN; }
        }

        public HorizRegistrator Horiz { get; }

        /// <summary>
        /// InitializeComponent must run before any named control is touched. ReadCalcs fills the
        /// properties before DataContext is set, so the first binding pass already sees the
        /// module's values.
        /// </summary>
        public HorizServiceWindow(HorizRegistrator horiz)
        {
            InitializeComponent();
            
            Horiz = horiz;
            ReadCalcs();

            DataContext = this;
        }

        void ReadCalcs()
        {
            // If Calibrations is null, the four properties keep their previous values, which are
            // zeros on the first call.
            var c = Horiz.CurrentModuleState.Calibrations;
            if (c != null)
            {
                I = c.Ai;
                Ubat = c.Aubat;
                Usurf = c.Ausurf;
                SN = c.RegSN;
            }
        }

        /// <summary>
        /// The whole window is disabled while the write runs, to block a second click. The finally
        /// block re-enables it whether WriteClb returns or throws.
        /// </summary>
        private void WriteClbButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;

                if (Horiz != null)
                {
                    if (Horiz.WriteClb(I, Ubat, Usurf, SN))
                    {
                        MessageBoxWindow.InfoMessage("Калибровки записаны", this.Title);
                        // After a successful write, the values are re-read, so the fields show
                        // what the module state now holds.
                        ReadCalcs();
                    }
                    else
                        MessageBoxWindow.ErrorMessage("Не удалось записать калибровки", this.Title);
                }
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        string NandUpdateLog = "";
        /// <summary>
        /// Each answer is appended as a CRLF-terminated line, and the label is replaced with the
        /// whole accumulated log.
        /// </summary>
        private void OnNandUpdateAns(string ans)
        {
            NandUpdateLog += ans + "\r\n";
            NANDUpdateLog_label.Text = NandUpdateLog;
        }
        /// <summary>
        /// A cancelled file dialog returns null, and then nothing happens. LoadFirmwareFull is
        /// called without await, so only exceptions it throws synchronously reach the catch below.
        /// </summary>
        private async void UpdateAR150_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Horiz != null)
                {
                    var fName = await UI.OpenFileAsync(null, "Hex files (*.hex)|AR_150_4GB*.hex");
                    if (fName != null)
                    {
                        Horiz.LoadFirmwareFull(fName);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxWindow.ErrorMessage("Не удалось обновить прошивку\r\n" + ex.Message, this.Title);
            }
        }
        private async void UpdateNAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // When IsAR150 is false, the click does nothing and shows no message.
                if (Horiz != null && Horiz.CurrentModuleState.Calibrations.IsAR150)
                {
                    var fName = await UI.OpenFileAsync(null, "Hex files (*.hex)|Memory_4GB*.hex");
                    if (fName != null)
                    {
                        // This chained assignment resets both the log and the label to the file
                        // name line, so the callback's answers follow it.
                        NandUpdateLog = NANDUpdateLog_label.Text = System.IO.Path.GetFileName(fName) + "\r\n";
                        await Horiz.UpdateNandFirmware(fName, OnNandUpdateAns);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxWindow.ErrorMessage("Не удалось обновить прошивку NAND\r\n" + ex.Message, this.Title);
            }
        }
        private async void USBControllerInput_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Horiz != null && Horiz.CurrentModuleState.Calibrations.IsAR150)
                {
                    var fName = await UI.OpenFileAsync(null, "Hex files (*.bin)|*.bin");
                    if (fName != null)
                    {
                        NandUpdateLog = NANDUpdateLog_label.Text = System.IO.Path.GetFileName(fName) + "\r\n";
                        // This takes the same path as the NAND update, but the dialog filter
                        // accepts any .bin file.
                        await Horiz.UpdateUsbController(fName, OnNandUpdateAns);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxWindow.ErrorMessage("Не удалось обновить прошивку USB\r\n" + ex.Message, this.Title);
            }
        }
        private async void UpdateAdap_button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Horiz != null && Horiz.CurrentModuleState.Calibrations.IsAR150)
                {
                    var fName = await UI.OpenFileAsync(null, "Hex files (*.hex)|*.hex");
                    if (fName != null)
                    {
                        NandUpdateLog = NANDUpdateLog_label.Text = System.IO.Path.GetFileName(fName) + "\r\n";
                        // This takes the same path as the NAND update, with an unrestricted .hex
                        // filter.
                        await Horiz.UpdateAdapFirmware(fName, OnNandUpdateAns);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxWindow.ErrorMessage("Не удалось обновить прошивку адаптера\r\n" + ex.Message, this.Title);
            }
        }
    }

}

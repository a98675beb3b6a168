/*
 * Provides a test window that shows live registrator frames and runs an echo test. Frames arrive
 * through two public handlers. ProcessingType decides which of the two is displayed, and both feed
 * the same display path, which fills an observable key/value list and the KbControl. The echo test
 * suspends the normal exchange, sends each value from 0 to 254 through Test_echo, and shows OK or
 * Error in a label.
 */
using Brideno;
using static Brideno.GlobalUI;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace BrineNor.Horiz
{
    /// <summary>
    /// Interaction logic for HorizTestWindow.xaml
    /// </summary>
    public partial class HorizTestWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The default of 1 means only OnProcessedDataReceived updates the display. With 0, only
        /// OnDataReceived does, and any other value shows nothing.
        /// </summary>
        public int ProcessingType { set; get; } = 1;
        public System.Collections.ObjectModel.ObservableCollection<KeyValueItem> RegInfo
        {
            get; private set;
        } = new System.Collections.ObjectModel.ObservableCollection<KeyValueItem>();

        HorizRegistrator Horiz;
        public HorizTestWindow(HorizRegistrator horiz)
        {
            InitializeComponent();
            Horiz = horiz;
            DataContext = this;
        }
        /// <summary>
        /// The list is cleared and rebuilt for every frame, so the eight rows always keep this
        /// order and show the latest frame only.
        /// </summary>
        private void SetBBRData(HorizInfoFrame info)
        {
            RegInfo.Clear();
            RegInfo.Add(new KeyValueItem("Record number".Loc("Номер записи"), info.Reg_RecNum.ToString()));
            RegInfo.Add(new KeyValueItem("Ax", info.Reg_Ax.ToString("0.00")));
            RegInfo.Add(new KeyValueItem("Ay", info.Reg_Ay.ToString("0.00")));
            RegInfo.Add(new KeyValueItem("Ток, мА", info.Reg_I.ToString("0.00")));
            RegInfo.Add(new KeyValueItem("Ubat, В", info.Reg_Ubat.ToString("0.00")));
            RegInfo.Add(new KeyValueItem("Т, С", info.Reg_T.ToString("0.00")));
            RegInfo.Add(new KeyValueItem("Usurf, В", info.Reg_Usurf.ToString("0.00")));
            RegInfo.Add(new KeyValueItem("Errors".Loc("Ошибки"), info.Reg_Err.ToString()));
        }
        /// <summary>
        /// Frames whose PowerOn flag is false are dropped entirely. The KbControl is updated only
        /// when the data reports HasNewData, using the registrator's current config.
        /// </summary>
        void DataReceived(DataReceiveEventArgs e)
        {
            var d = e.Data;
            var info = new HorizInfoFrame(d);
            if (info.PowerOn)
            {
                SetBBRData(info);

                if (d.HasNewData)
                {
                    KbControl.UpdateData(d.DataB, Horiz.CurrentConfig);
                }
            }
        }
        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            if(ProcessingType == 0)
                DataReceived(e);
        }
        public void OnProcessedDataReceived(object sender, DataReceiveEventArgs e)
        {
            if(ProcessingType == 1)
                DataReceived(e);
        }
        /// <summary>
        /// SuspendExchange is set before the 1000 ms wait and cleared in finally, so the exchange
        /// resumes even after an early return on a mismatch.
        /// </summary>
        private async void StartTest_button_Click(object sender, RoutedEventArgs e)
        {
            if (Horiz != null)
            {
                Horiz.SuspendExchange = true;
                StartTest_button.IsEnabled = false;
                try
                {
                    await Task.Delay(1000);
                    Test_label.Foreground = new SolidColorBrush(Colors.Black);
                    for(ushort i = 0; i< 255; i++)
                    {
                        // Yielding to the UI on each step lets the label repaint the current value
                        // during the 255 echo calls.
                        await UI.DoEventsAsync();
                        Test_label.Text = i.ToString();
                        // The first value that does not echo back stops the test. For example, if
                        // Test_echo(7) returns anything other than 7, the label turns red and no
                        // further values are sent.
                        if (Horiz.Test_echo(i) != i)
                        {
                            Test_label.Foreground = new SolidColorBrush(Colors.Red);
                            Test_label.Text = "Error".Loc("Ошибка");
                            return;
                        }
                    }
                    Test_label.Foreground = new SolidColorBrush(Colors.Green);
                    Test_label.Text = "OK";
                }
                
                finally
                {
                    Horiz.SuspendExchange = false;
                    StartTest_button.IsEnabled = true;
                }
            }
        }
    }
}

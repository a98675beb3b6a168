/*
 * A test window for a V7Registrator that shows incoming data across tabs and sends gain and depth
 * commands. Incoming data reaches the form through two public handlers. The combo box picks which
 * one is used, and both feed DataReceived. Gain changes on the track bar go out through the static
 * Registrator.SendRegComand with this form as sender, and OnGlobalRegCmd ignores commands from
 * that sender. The depth command is not sent directly but raised through RegCommandSent.
 */
using Brideno.Registration;
using Brideno.Registrators;
using System;
using System.Data;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registrators
{
    public partial class V7TestForm : Form
    {
        V7Registrator V7;

        public V7TestForm(V7Registrator v7)
        {
            InitializeComponent();

            // Index 1 makes OnProcessedDataReceived the active path by default, and index 0
            // selects OnDataReceived.
            this.DataType_comboBox.SelectedIndex = 1;

            V7 = v7;

            v7.NewEvent += new EventHandler<TextMessageEventArgs>(this.registratorEventsControl.V3_TextMessage);

            Errors_Control.Caption = "Errors".Loc("Ошибки", "Səhvlər");
            deviceNumbersControl.Caption = "Device numbers".Loc("Номера приборов", "Cihazların nömrəsi");

            this.DataB_Control.Cfg = v7.CurrentConfig;

            if (v7.UserDeviceSettings != null)
                this.voltage_ManageControl1.SetUI(v7.UserDeviceSettings.VulkanU, v7.UserDeviceSettings.VulkanI);

            this.tabControl.SelectedTab = this.Module_B_tab;

            Registrator.GlobalRegComand += new EventHandler<RegCmdEventArgs>(OnGlobalRegCmd);

            // This runs after InitializeComponent, so if the gain differs from the designer's
            // value of 10, ValueChanged fires and a GAIN command is sent. For example, a gain of
            // 0.5 becomes 50 and is sent as 0.50.
            this.SetTBValue(this.Gain_trackBar_0, v7.CurrentGain[0] * 100);

            this.Errors_Control.IsErrControl = true;
        }

        void OnGlobalRegCmd(object sender, RegCmdEventArgs e)
        {
            if (this.IsDisposed)
                return;

            // This skips commands that this form sent itself.
            if (sender == this)
                return;

            switch (e.Command.CommandType)
            {
                case RegCommandType.SK100: break;
                case RegCommandType.GAIN:

                    break;
                default:
                    break;
            }
        }

        private void DataReceived(DataReceiveEventArgs e)
        {
            if (this.IsDisposed)
                return;

            // The configuration is refreshed before use, so the KB list and the number decoding
            // follow the current config.
            this.DataB_Control.Cfg = V7.CurrentConfig;
            RegData data = e.Data;

            this.regDataInfoControl.SetData(data);
            this.DataA_Control.SetData(data.DataA);
            this.voltage_ManageControl1.OnDataReceived(this, e);

            // DataA and the info panel update on every call, but DataB updates only on new data
            // while Pause is unchecked.
            if (data.HasNewData && !this.Pause_checkBox.Checked)
            {
                this.DataB_Control.SetData(data.DataB);
            }
            var arg = new RawDataReceivedEventArgs(e.Data, new RegistredData(data, V7.CurrentConfig, null));

            if (data.HasNewData)
            {
                this.deviceNumbersControl.SetNumbers(V7.CurrentConfig.NumberDecoderCollection.GetNumbers(arg));
                this.Errors_Control.SetNumbers(V7.CurrentConfig.GetErrorChannels(e.Data, arg.RegistredData.Chanels));
            }
        }

        public void OnProcessedDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (this.DataType_comboBox.SelectedIndex == 1)
                DataReceived(e);
        }

        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (this.DataType_comboBox.SelectedIndex == 0)
                DataReceived(e);
        }
        public event EventHandler<RegCmdEventArgs> RegCommandSent;

        void TrackBarsToEditBoxes()
        {
            this.Gain_0_textBox.Text = (Gain_trackBar_0.Value / 100f).ToString();
        }

        void SetTBValue(TrackBar tb, float v)
        {
            var i = (int)Math.Round(v, 0);

            // Out-of-range values are dropped silently. For example, 1234 exceeds the maximum of
            // 1000, so the track bar keeps its old value.
            if (i <= tb.Maximum && i >= tb.Minimum)
                tb.Value = i;
        }

        void ChangeGain(object sender)
        {
            var value = (sender as TrackBar).Value / 100M;

            var cmd = new RegCommand(RegCommandType.GAIN, 0M, value);

            Registrator.SendRegComand(cmd, this);
        }

        private void Gain_trackBar_0_ValueChanged(object sender, EventArgs e)
        {
            this.ChangeGain(sender);
            this.TrackBarsToEditBoxes();
        }

        private void Gain_trackBar_0_Scroll(object sender, EventArgs e)
        {
            this.TrackBarsToEditBoxes();
        }

        private void Depth_New_Set_button_Click(object sender, EventArgs e)
        {
            // Twelve metres and 34 cm give 12.34. A negative centimetre value subtracts, so 12 and
            // -34 give 11.66.
            var m = this.Depth_New_M_numericUpDown.Value + this.Depth_New_CM_numericUpDown.Value / 100;

            var cmd = new RegCommand(RegCommandType.DEPTH, m);

            // The command is raised only when a handler is attached.
            if (this.RegCommandSent != null)
                this.RegCommandSent(this, new RegCmdEventArgs(cmd));
        }
    }
}

/*
 * Shows live data from a HorizRegistrator and runs an echo link test against it. Two public
 * handlers receive raw and processed data events. The display-type combo box lets only one of them
 * through: index 0 passes raw data and index 1 passes processed data. Both forward to
 * DataReceived, which fills the parameter panel, the connected-device info and the data list. The
 * echo test suspends the registrator's regular exchange for as long as it runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brideno;

namespace Brideno
{
    public partial class HorizTestForm : Form
    {
        HorizRegistrator Horiz;
        /// <summary>
        /// Leaves Horiz null and no display type selected, so SelectedIndex is -1. Both data
        /// handlers then ignore every event and the test button does nothing.
        /// </summary>
        public HorizTestForm()
        {
            InitializeComponent();
        }
        public HorizTestForm(HorizRegistrator horiz)
        {
            InitializeComponent();
            Horiz = horiz;
            // Defaults to processed data, so only OnProcessedDataReceived passes events until the
            // user changes the selection.
            DataType_comboBox.SelectedIndex = 1;
        }

        /// <summary>
        /// Numeric readings are formatted with two decimals, while the record number and error
        /// field are shown as they are.
        /// </summary>
        private void SetBBRData(HorizInfoFrame info)
        {
            var items = new List<KeyValueItem>();
            items.Add(new KeyValueItem("Номер записи", info.Reg_RecNum.ToString()));
            items.Add(new KeyValueItem("Ax", info.Reg_Ax.ToString("0.00")));
            items.Add(new KeyValueItem("Ay", info.Reg_Ay.ToString("0.00")));
            items.Add(new KeyValueItem("Ток, мА", info.Reg_I.ToString("0.00")));
            items.Add(new KeyValueItem("Ubat, В", info.Reg_Ubat.ToString("0.00")));
            items.Add(new KeyValueItem("Т, С", info.Reg_T.ToString("0.00")));
            items.Add(new KeyValueItem("Usurf, В", info.Reg_Usurf.ToString("0.00")));
            items.Add(new KeyValueItem("Ошибки", info.Reg_Err.ToString()));

            this.BBR_Params_keyValueControl.SetVals(items.ToArray());
        }

        private void DataReceived(DataReceiveEventArgs e)
        {
            // Events can still arrive after the form closes, and touching disposed controls would
            // throw.
            if (this.IsDisposed)
                return;

            RegData regData = e.Data;
            HorizInfoFrame info = new HorizInfoFrame(regData);
            DataB_Control.Visible = info.PowerOn;

            if (Horiz != null)
            {
                horizConnectedDeviceInfoControl1.SetData(Horiz.CurrentModuleState.ConnectedDeviceInfo);
            }

            // While power is off, the parameter panel keeps its last values and the data list
            // stays hidden.
            if (info.PowerOn)
            {
                this.SetBBRData(info);
                // обработка блока данных регистратора

                if (regData.HasNewData)
                {
                    // Cfg is assigned before SetData, so the new block is set with the
                    // registrator's current configuration already in place.
                    DataB_Control.Cfg = Horiz.CurrentConfig;
                    this.DataB_Control.SetData(regData.DataB);
                }
            }
        }

        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (DataType_comboBox.SelectedIndex == 0) DataReceived(e);
        }

        public void OnProcessedDataReceived(object sender, DataReceiveEventArgs e)
        {
            if (DataType_comboBox.SelectedIndex == 1) DataReceived(e);
        }

        private void StartTest_button_Click(object sender, EventArgs e)
        {
            if (Horiz != null)
            {
                // Suspension and the button state are restored in finally, even on an early return
                // or an exception.
                Horiz.SuspendExchange = true;
                this.StartTest_button.Enabled = (false);
                try
                {
                    System.Threading.Thread.Sleep(1000);

                    Test_label.ForeColor = Color.Black;

                    // Sends each value from 0 to 254 and stops at the first echo that differs.
                    // DoEvents lets the label repaint during this loop on the UI thread.
                    for (ushort i = 0; i < 255; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        Test_label.Text = i.ToString();
                        if (Horiz.Test_echo(i) != i)
                        {
                            Test_label.ForeColor = Color.Red;
                            Test_label.Text = "Ошибка";
                            return;
                        }
                    }

                    Test_label.ForeColor = Color.Green;
                    Test_label.Text = "OK";
                }
                finally
                {
                    Horiz.SuspendExchange = false;
                    this.StartTest_button.Enabled = (true);
                }
            }
        }

        private void GetID_button_Click(object sender, EventArgs e)
        {
            if (Horiz != null)
            {
                try
                {
                    // The whole form stays disabled while GetIDs runs and is re-enabled even if
                    // the call throws.
                    this.Enabled = false;
                    Horiz.GetIDs();
                }
                finally { this.Enabled = true; }
            }
        }
    }
}

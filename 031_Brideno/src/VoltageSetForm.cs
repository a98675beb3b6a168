/*
 * Dialog for manual power control of the current registrator. The constructor picks which power
 * panels are shown from the power mode and registrator settings. OnDataReceived pushes incoming
 * registrator data into the panels, and commands sent from the voltage panel are re-raised as
 * RegCommandSent. Escape or a ForceClose from the mode switch closes the form.
 */
using Brideno.Controls.Registrators;
using System;
using System.Windows.Forms;

namespace Brideno
{
    public partial class VoltageSetForm : Form
    {
        #region Пользовательские события
        /// <summary>
        /// Вызывается при отправке регистратору команды
        /// </summary>
        public event EventHandler<RegCmdEventArgs> RegCommandSent;
        #endregion
        public VoltageSetForm(int u, int i, bool showPowerSupplySwitch, ToolPowerMode powerMode)
        {
            InitializeComponent();
            // DC controls are allowed unless the current registrator is a VulcanRegistrator with
            // UIEnabled off.
            bool isAllowUIInFavor = true;
            VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
            if (v != null)
            {
                isAllowUIInFavor = v.UIEnabled;
            }

            this.DC_groupBox.Visible = powerMode == ToolPowerMode.DC && isAllowUIInFavor;
            voltage_ManageControl1.SetUI(u, i);
            v3PowerModeSwitchControl1.Visible = showPowerSupplySwitch && powerMode == ToolPowerMode.DC;
            // In any non-DC mode exactly one AC panel is shown, chosen by V3ACPowerOnBluetooth.
            talrezoPowerControl1.Visible = powerMode != ToolPowerMode.DC && !Reg3Config.Instance.V3ACPowerOnBluetooth;
            v3ACPowerBluetoothControl.Visible = powerMode != ToolPowerMode.DC && Reg3Config.Instance.V3ACPowerOnBluetooth;

        }

        /// <summary>
        /// Между регистратором и ПК, т.е. пришли данные с регистратора
        /// Эти данные отражаются в некоторых пульт-контролах
        /// </summary>
        public void OnDataReceived(object sender, DataReceiveEventArgs e)
        {
            // Data may still arrive after the form is closed and disposed; such calls are ignored.
            if (this.IsDisposed)
                return;

            VulcanRegistrator registrator = Registrator.Current as VulcanRegistrator;
            this.voltage_ManageControl1.OnDataReceived(sender, e);
            int releValue = e.Data.Rele;
            this.v3PowerModeSwitchControl1.SetPowerSupplySwitch(releValue);
            // Manual voltage setting is disabled while the registrator reports external power, but
            // only when the switch is shown and the registrator can switch the supply relay;
            // otherwise Enabled is left as is.
            if (this.v3PowerModeSwitchControl1.Visible && registrator != null && registrator.CanSwitchSupplyRele())
            {
                this.voltage_ManageControl1.Enabled = !registrator.IsExternalPower();
            }
        }

        private void On_RegCommandSent(object sender, RegCmdEventArgs e)
        {
            if (this.RegCommandSent != null)
            {
                // Re-raised with the inner control as sender.
                RegCommandSent(sender, e);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape closes the form but is still passed to the base handler.
            if (keyData == Keys.Escape)
                Close();

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void v3PowerModeSwitchControl1_ForceClose(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}

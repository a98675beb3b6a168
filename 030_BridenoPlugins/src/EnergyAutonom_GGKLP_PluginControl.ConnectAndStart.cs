/*
 * Connects the plugin to the device on the selected COM port and sends it the auto-gain command.
 * The connect handler replaces the static Energy instance, which all instances of this control
 * share, with a new one, routes its log output here, resets the tool and reads its ID, then raises
 * DeviceConnected.
 */
using PrivaVio;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class EnergyAutonom_GGKLP_PluginControl : UserControl, IEnergyAutonom_GGKLP_PluginControl
    {
        #region Events
        public async void btnConnect_Click()
        {
            //Set connect button to false 
            btnConnect.Enabled = false;
            // The whole control stays disabled while the awaits run; the finally block enables it
            // again.
            this.Enabled = false;

            try
            {
                if (EnergyAutonom_GGKLP_PluginControl.Energy != null)
                {
                    // The previous instance is disconnected before the static reference is
                    // overwritten.
                    EnergyAutonom_GGKLP_PluginControl.Energy.DisConnect();
                }

                EnergyAutonom_GGKLP_PluginControl.Energy = new PrivaVio.EnergyAutonom_GGKLP();
                EnergyAutonom_GGKLP_PluginControl.Energy.EnableSimulation = false;

                #region Set Log Callback
                // Each connect creates a new object, so the log handler has to be attached again.
                EnergyAutonom_GGKLP_PluginControl.Energy.LogCallback += this.AddOutput;
                #endregion

                // If no port is selected, null is passed.
                await EnergyAutonom_GGKLP_PluginControl.Energy.Connect(cmbComPort.SelectedItem?.ToString());

                AddOutputSeparator();
                await EnergyAutonom_GGKLP_PluginControl.Energy.SendReset();
                AddOutputSeparator();

                await EnergyAutonom_GGKLP_PluginControl.Energy.ReadToolID();
                if (EnergyAutonom_GGKLP_PluginControl.Energy.ToolID != null)
                    this.AddOutput(EnergyAutonom_GGKLP_PluginControl.Energy.ToolID.ToString(), false);

                btnConnect.Enabled = true;

                Connected = true;

                btnRefreshPorts.Enabled = false;

                deviceConnected = true;
                DeviceConnected?.DynamicInvoke(this, new EventArgs());
            }
            catch (Exception ex)
            {
                // Errors are written to the output instead of being rethrown, and the connected
                // flags above stay unset.
                this.AddOutput(ex.Message, true);
            }
            finally
            {
                // Runs on success and failure alike, so btnConnect is re-enabled after a
                // failed connect as well.
                btnConnect.Enabled = true;
                this.Enabled = true;
            }
        }

        public async void btnStart_Click()
        {
            PrivaVio.BsiCommand cmd = chkAutoGain.Checked ? PrivaVio.BsiCommand.AutoGainON : PrivaVio.BsiCommand.AutoGainOFF;
            // No command is sent if connect has never run.
            if (EnergyAutonom_GGKLP_PluginControl.Energy != null)
                await EnergyAutonom_GGKLP_PluginControl.Energy.SendCommandToToolBsi(cmd);
        }
        #endregion
    }
}

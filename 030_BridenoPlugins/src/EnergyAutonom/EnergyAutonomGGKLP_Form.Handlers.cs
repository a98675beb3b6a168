/*
 * Drives data registration from the form's buttons. Start tells the plugin control to begin
 * registering and starts a one-second timer. On each tick, the control's latest registered data is
 * wrapped with the active plugin's device configuration and planshet. Channels are then set on it,
 * and it is placed in a fresh one-step record whose channels and curves are calculated before
 * drawing it to the main form's table. Stop, or any change in connection, halts the timer, and the
 * buttons are usable only while connected.
 */
using System;
using System.Windows.Forms;
using Brideno;

namespace Brideno.Plugins.EnergyAutonom
{
    public partial class EnergyAutonomGGKLP_Form : Form
    {
        /// <summary>
        /// Завершение регистрации сигналов
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            pluginControl.OnDisconnected();
        }

        private void OnPluginControlConnectedChanged(object sender, EventArgs e)
        {
            // The timer is stopped even on reconnect, so ticks resume only after Start is pressed
            // again.
            registrationTimer.Stop();
            buttonsPanel.Enabled = pluginControl.Connected;
        }

        /// <summary>
        /// Начало регистрации данных 
        /// </summary>
        private void OnStartButtonClick(object sender, EventArgs e)
        {
            pluginControl.OnStartRegistring();
            registrationTimer.Start();
        }

        /// <summary>
        /// Принудительное завершение регистрации данных 
        /// </summary>
        private void OnStopButtonClick(object sender, EventArgs e)
        {
            pluginControl.OnStopRegistring();
            registrationTimer.Stop();
        }

        private void OnRegistrationTimerTick(object sender, EventArgs e)
        {
            // No data has arrived yet; the timer keeps running and tries again next second.
            if (pluginControl.CurrentRegData == null)
            {
                return;
            }

            Brideno.RegistredData registredData = new Brideno.RegistredData(pluginControl.CurrentRegData, EnergyAutonom_GGKLP_Plugin.Active.PriborConfig, EnergyAutonom_GGKLP_Plugin.Active.Planshet);
            EnergyAutonom_GGKLP_Plugin.SetChannelsToData(registredData, pluginControl);
            Brideno.OneStepRecord record = new Brideno.OneStepRecord(0L);
            record.AddData(registredData);
            record.CalculateChanels(EnergyAutonom_GGKLP_Plugin.Active.PriborConfig, (Brideno.Registration.Planshet)EnergyAutonom_GGKLP_Plugin.Active.Planshet);

            record.CalculateCurves((Brideno.Registration.Planshet)EnergyAutonom_GGKLP_Plugin.Active.Planshet);

            // When the cloud client has no main form, the record is built but not drawn.
            Brideno.GeoCloudClient.CloudClient.Instance.MainForm?.MainPanelTablePaneDrawDataToTable(record);
        }
    }
}

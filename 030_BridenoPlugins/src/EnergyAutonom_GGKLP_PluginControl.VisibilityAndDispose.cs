/*
 * When the control turns visible and Energy is set, UI initialization is started without being
 * awaited; disposal releases the designer component container before the base control.
 */
using System;
using System.Windows.Forms;

using Brideno;
using System.Net.Sockets;

using System.Text.Json;
using System.Text.Json.Serialization;


namespace Brideno.Plugins
{
    public partial class EnergyAutonom_GGKLP_PluginControl : UserControl, IEnergyAutonom_GGKLP_PluginControl
    {
        private void EnergyAutonom_GGKLP_PluginControl_VisibleChanged(object sender, EventArgs e)
        {
            // This fires on every change to Visible, so each hide-then-show with Energy present
            // starts initialization again.
            if (Visible && Energy != null)
            {
                try
                {
                    // The returned task is discarded, so any fault it ends with is not observed
                    // here.
                    _ = InitializeUiAfterVisibleAsync();
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, the call comes from finalization, and managed objects must
            // not be touched.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

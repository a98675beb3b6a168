/*
 * Builds the plugin's side panel and keeps it in mainPanel, shows the connected registrator's
 * device control when there is one, and passes each set of calculated channels on to the panel.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Brideno;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public partial class KND_Calibration : BasePlugin
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            KND_CalibrationControl control = new KND_CalibrationControl();
            control.Tag = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(90820);
            // Kept so ChannelsCalculated can push data here; a later call replaces the panel that
            // receives data.
            mainPanel = control;
            return mainPanel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetControl(object param)
        {
            if (Registrator.CurrentConnected)
            {
                return Registrator.Current.RegistratorUIHelper.GetDeviceControlControl() as Control;
            }
            return base.GetControl(param);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Channel data that arrives before the side panel exists is dropped.
            if (mainPanel == null)
            {
                return;
            }
            mainPanel.SetData(data, raw);
        }
    }
}

/*
 * Calibration variant that forwards each new calculated record to an on-screen calibration control
 * once one has been created.
 */
using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    [PluginAttribute("ГГК-ЛП-76 КАЛИБРОВКА", "Стенд проверки ГГК-ЛП-76", "1.0.0.0", 2025, 1)]
    public class GGK_LP_76_CLB : GGK_LP_76
    {
        private GGK_LP_76_CalibrationControl? control;

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);

            if (raw.HasNewData && control is not null && !control.IsDisposed) control.AddData(data);
        }

        public override object? GetControl(object? param)
        {
            // Each call builds a new control and replaces the one that receives data.
            control = new GGK_LP_76_CalibrationControl();
            return control;
        }
    }
}

/*
 * Sets ILornelioSelectPowerModeForm as the main window interface type and returns a new
 * LornelioSelectPowerModeForm from every CreateMainWindow call.
 */
using Brideno;
using Brideno.Plugins;

namespace Plugins.UI.WPF.LornelioSelectPowerMode
{
    public class LornelioSelectPowerMode_UIProvider : PlugunUIProvider
    {
        public LornelioSelectPowerMode_UIProvider()
        {
            MainWindowInterface = typeof(ILornelioSelectPowerModeForm);
        }

        public override object CreateMainWindow() => new LornelioSelectPowerModeForm();
    }
}

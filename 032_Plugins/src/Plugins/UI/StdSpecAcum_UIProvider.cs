/*
 * Declares IStdSpecSumControl as the spectra-panel interface and supplies a new StdSpecSumControl
 * each time that panel is requested.
 */
using Brideno.Plugins;

namespace Plugins.UI
{
        public class StdSpecAcum_UIProvider : Brideno.PlugunUIProvider
        {
            public StdSpecAcum_UIProvider()
            {
                SpectrsPanelInterface = typeof(Brideno.Plugins.IStdSpecSumControl);
            }
            public override object CreateSpectrsPanel()
            {
                return new StdSpecSumControl();
            }
        }
}

/*
 * Sets IAK_Correct_Control as the acoustic panel interface type and returns a new
 * AK_Correct_Control from every CreateAcousticPanel call.
 */
using Brideno;
using Brideno.Plugins;

namespace Plugins.UI.WPF.AK_Correct
{
    public class AK_Correct_UIProvider : PlugunUIProvider
    {
        public AK_Correct_UIProvider()
        {
            AcousticPanelInterface = typeof(IAK_Correct_Control);
        }

        public override object CreateAcousticPanel() => new AK_Correct_Control();
    }
}

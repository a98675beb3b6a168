/*
 * Sets IAMK2000SKU_Form as the main window interface type and returns a new AMK2000SKU_Form from
 * every CreateMainWindow call.
 */
using Plugins.UI.WPF.AMK2000SKU;
using Brideno;
using Brideno.Plugins;

namespace Plugins.UI.WPF.AMK2000SKU
{
    public class AMK2000SKU_UIProvider : PlugunUIProvider
    {
        public AMK2000SKU_UIProvider()
        {
            MainWindowInterface = typeof(IAMK2000SKU_Form);
        }

        public override object CreateMainWindow() => new AMK2000SKU_Form();
    }
}

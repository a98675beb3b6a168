/*
 * Plugin whose GetControl override returns null for any parameter.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class DeviceControlPlugin : BasePlugin
    {
        public override object GetControl(object param)
        {
            return null;
        }
    }
}

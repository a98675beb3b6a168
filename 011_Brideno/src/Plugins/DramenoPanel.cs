/*
 * Plugin whose side-panel control is the panel field, which starts as null; disconnects need no
 * handling.
 */
using Brideno.Registration;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class DramenoPanel : BasePlugin
    {
        DramenoPanelControl panel = null;

        public override object GetSidePanelControl()
        {
            return panel;
        }

        public override void RegistratorDisconnected()
        {
        }
    }
}

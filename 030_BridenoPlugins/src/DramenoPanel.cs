using Brideno.Registration;
using System.Windows.Forms;


namespace Brideno.Plugins;

public class DramenoPanel : BasePlugin
{
    DramenoPanelControl pnlDrameno;
    public override object GetSidePanelControl()
    {
        pnlDrameno = new DramenoPanelControl();
        return pnlDrameno;
    }
    /// <summary>
    /// Called on disconnect; pnlDrameno stays null until GetSidePanelControl has run.
    /// </summary>
    public override void RegistratorDisconnected()
    {
        if (pnlDrameno!=null)
            pnlDrameno.Disconnect();
    }
}

/*
 * Unless the "Stop" setting is true or the packet is null, each register packet has its timestamp
 * logged and its registers kept, and the packet is saved to the statistics table.
 */
using System;
using Brideno.Plugins;
using System.Windows.Forms;
namespace Brideno.Plugins
{
    public class Agat42_spec : BasePlugin
    {
        ushort[] regs = null;

        public override void RegDataReceived(RegData raw)
        {
            if (Convert.ToBoolean(Config.GetValue("Stop", "false")))
                return; 
            if (raw == null)
                return; 
            Debug.WriteDebug(raw.DateTime.ToString("dd.MM.yyyy HH.mm"));
            regs = raw.Regs;
            Db.SaveDataToStatTable(raw, 0, 1, 10, 10);
        }

    }
}

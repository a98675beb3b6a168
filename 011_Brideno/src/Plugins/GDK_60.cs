/*
 * Forwards each registration packet to the base plugin, optionally followed by extra records from
 * GDK_Filter and a channel-calculated call. The filtered path runs only when m_bStartGDK is set
 * and the packet is large enough. A full garbage collection is forced after every packet.
 */
using System;
using System.Collections.Generic;
using Brideno.Plugins;
using Brideno.Loging;
using Brideno.Registration;
using Brideno.Devices;
using System.DirectoryServices;
using System.Windows.Forms;
using Tools;
using Brideno.Text;
using HS.FileParsers.Helpers;


namespace Brideno.Plugins
{
    public partial class GDK_60 : BasePlugin
    {
        private int StatCounter = 0;
        private Brideno.Registration.RecSession CurrentSession;
        private Boolean m_bStartGDK = false;

        public override void RegDataReceived(RegData raw)
        {
            List<Brideno.Registration.RegData> Raw = null;

            // Filtering needs the flag set and at least 20 data elements. Otherwise Raw stays null
            // and only the original packet is forwarded.
            if (m_bStartGDK)
            {
                if (raw.Data.Length >= 20)
                {
                    Raw = this.GDK_Filter(raw);
                }//if
            }//if

            base.RegDataReceived(raw);

            if (Raw != null)
            {
                // Index 0 is not forwarded, and the original packet already went to the base
                // above. Channels are then reported with the original packet's time.
                for (int i = 1; i < Raw.Count; i++)
                {
                    base.RegDataReceived(Raw[i]);
                }//for

                base.RegChannelCalced(raw.Time, m_TempData);
            }  // if

            GC.Collect();
       }

       public override void StartRecord()
       {

        }

        public override void StopRecord()
        {


        }

    }
}

/*
 * Binds an open/close side panel to a device address taken from the activation arguments and feeds
 * it channel values. Activate must run before GetSidePanelControl, because the panel is built from
 * Adress, ModuleName and StatCh. Panels live in a static dictionary keyed by address. Every
 * instance with the same address therefore updates the most recently created panel, and
 * ChannelsCalculated does nothing until a panel exists. The receive flag it passes on comes from
 * MGDI1Plugin.Current.
 */
using Brideno.Plugins.MGDI1;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;
using System.Text.Json;

namespace Brideno.Plugins
{
    public class MGDI1OpenClose : BasePlugin
    {
        private int adress;
        private string moduleOrGroupName = "";
        private string stat = "";
        private MGDI1_OpenClose_Control ctl;

        public int Adress { get => adress; set => adress = value; }
        public string ModuleName { get => moduleOrGroupName; set => moduleOrGroupName = value; }
        public string StatCh { get => stat; set => stat = value; }
        /// <summary>
        /// Shared by all instances, with one entry per address; creating a new panel for an address
        /// replaces the old entry.
        /// </summary>
        static Dictionary<int, MGDI1_OpenClose_Control> panels;
        public override object GetSidePanelControl()
        {
            ctl = new MGDI1_OpenClose_Control() { Adress = Adress, Tag = ModuleName };
            ctl.StatCh = this.StatCh;
            if(!panels.ContainsKey(Adress))
            {
                panels.Add(Adress, ctl);
            }
            else
            {
                panels[Adress] = ctl;
            }
            return ctl;
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!panels.ContainsKey(Adress)) return;

            // Panels are refreshed only for packets flagged as new.
            if (raw.HasNewData)
                panels[Adress].SetStatus(data.Chanels, MGDI1Plugin.Current.ReceiveOK);
        }

        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            int adr = 0;
            if (ArgParams.ContainsKey("ADDRESS"))
            {
                // A missing or non-numeric ADDRESS leaves the address at 0.
                Int32.TryParse(ArgParams["ADDRESS"], out adr);
            }
            if (ArgParams.ContainsKey("MODULENAME"))
            {
                // MODULENAME is upper-cased and STAT lower-cased; a missing key keeps the current
                // value.
                ModuleName = ArgParams["MODULENAME"].ToUpper();
            }
            if(ArgParams.ContainsKey("STAT"))
            {
                StatCh = ArgParams["STAT"].ToLower();
            }
            this.Adress = adr;
        }
        static MGDI1OpenClose()
        {
            panels = new Dictionary<int, MGDI1_OpenClose_Control>();
        }
    }
}

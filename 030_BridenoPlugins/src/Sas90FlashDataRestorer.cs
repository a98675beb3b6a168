/*
 * Restores flash records through a private SAS90MT so they get the same repacking as live packets.
 * PreparePlanshet hands it the planshet and loads Shift, PrepareCfg sets its arguments and config,
 * and PrepareData repacks each record.
 */
using Brideno;
using System;
using System.Linq;

namespace Brideno.Plugins
{
    public class Sas90FlashDataRestorer : FlashDataRestorer
    {
        /// <summary>
        /// Upper-case part of the device name of the records this restorer takes
        /// (UniversalRestorer.SearchName); SAS90_485 names the same device's 485 version "САС-90-485".
        /// </summary>
        public const string StaticName = "САС-90";

        public Sas90FlashDataRestorer() : base()
        {
            this.FileZoneOffset = 0;
        }

        SAS90MT Plugin = new SAS90MT();

        protected override void PreparePlanshet(Registration.Planshet p)
        {
            base.PreparePlanshet(p);
            Plugin.Planshet = p;
            Plugin.LoadShift();
        }
        protected override void PrepareCfg(PriborConfig cfg)
        {
            base.PrepareCfg(cfg);
            foreach (string s in cfg.Libs)
            {
                // Takes the third ':' field of a lib entry containing SAS90MT, ignoring case; if
                // several entries match, the last one wins.
                if (s.ToUpper().Contains(Plugin.GetType().Name.ToUpper()))
                {
                    string[] p = s.Split(':');
                    if (p.Length == 3)
                    {
                        Plugin.Argument = p[2];
                    }
                }
            }
            Plugin.PriborConfig = cfg;
            Plugin.ReadArguments();
        }
        protected override bool PrepareData(RegData rd)
        {
            base.PrepareData(rd);
            // Repacking replaces rd.DataB, and the record is accepted whatever the data.
            Plugin.RegDataReceived(rd);
            return true;
        }

    }
}

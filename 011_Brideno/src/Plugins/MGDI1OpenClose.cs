/*
 * Defines a BasePlugin subclass with settable address, module name and status text properties,
 * private address fields and a form reference. It also has a form table that all instances share.
 * The side panel getter returns null.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Brideno;
using Brideno.Registration;
using Brideno.Plugins.MGDI1;
using AksAsm;

namespace Brideno.Plugins
{
    public class MGDI1OpenClose : BasePlugin
    {
        public int Adress { get; set; }
        public string ModuleName { get; set; }
        public string StatCh { get; set; }

        public override object GetSidePanelControl()
        {
            return null;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {

        }

        int AddressToUse = 0;
        string AddressUsed = "";
        string AdressUseInDevice = "";
        MGDI1_OpenClose_Control TheForm = null;
        /// <summary>
        /// Static, so every instance uses the same int-keyed table of controls; it starts empty.
        /// </summary>
        static Dictionary<int, MGDI1_OpenClose_Control> StateForms = new Dictionary<int, MGDI1_OpenClose_Control>();
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {

        }
    }
}

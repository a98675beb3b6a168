/*
 * Defines a BasePlugin subclass with a static Current reference and a static form, both shared
 * process-wide. It has a public ReceiveOK flag that starts false and a SendCmd method taking any
 * number of int words. The side panel getter returns null.
 */
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins.MGDI1;
using AksAsm;

namespace Brideno.Plugins
{
    public class MGDI1Plugin : BasePlugin
    {
        public bool ReceiveOK = false;

        static MGDI1State_Control TheForm = null;
        
        int AddressToUse = 0;
        /// <summary>
        /// Starts null, and being static it holds at most one plugin reference at a time.
        /// </summary>
        public static MGDI1Plugin Current = null;
        public override object GetSidePanelControl()
        {
            return null;
        }

        void SaveConfig(string a)
        {
        }

        public override void RegDataReceived(RegData raw)
        {
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {

        }

        public override void RegistratorConnected()
        {

        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {

        }

        public void SendCmd(params int[] words)
        {
        }
    }
}

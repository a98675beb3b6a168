/*
 * Plugin built on BasePlugin whose overrides for channel calculation, record start and stop, and
 * incoming registration data have empty bodies, so those callbacks do nothing.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using GarteDex;
using Timer = System.Timers.Timer;

namespace Brideno.Plugins
{
    public class Mank : BasePlugin
    {
        private Label lblStatus;
        protected System.Text.Encoding enc;
        private bool isRecording = false;
        private List<byte[]> rawDataBuffer;

        /// <summary>
        /// Returns null whatever param holds, so callers get no control object from this plugin.
        /// </summary>
        public override object GetControl(object param)
        {
            return null;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
         
        }

        public override void StartRecord()
        {
         
        }

        public override void StopRecord()
        {
         
        }

        public override void RegDataReceived(RegData raw)
        {
       
        }
    }
}

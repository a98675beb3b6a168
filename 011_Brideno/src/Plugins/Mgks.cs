/*
 * Plugin built on BasePlugin that overrides the record start and stop, channel calculation and raw
 * registration-data callbacks, each with an empty body, so these notifications have no effect
 * here.
 */
using System.IO.Ports;
using System.Net.Sockets;
using System.Windows.Forms;
using Brideno.Registration;
using Timer = System.Timers.Timer;
using System.Collections.Generic;
using Brideno.Uspd;
using System.Threading;
using System.Linq.Expressions;
using GarteDex;
using System.Security.Cryptography;
using System.Data.SqlTypes;


namespace Brideno.Plugins
{
    public class Mgks : BasePlugin
    {

        protected System.Text.Encoding enc;
        private bool isRecording = false;
        private List<byte[]> rawDataBuffer;
        #region BasePlugin Members


        public override void StartRecord()
        {
           
        }

        public override void StopRecord()
        {
          
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
          
        }

        public override void RegDataReceived(RegData raw)
        {
         
        }

        #endregion
    }
}

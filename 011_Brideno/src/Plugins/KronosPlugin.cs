/*
 * Extends BasePlugin with shared static state: a configuration, a request byte buffer, a
 * side-panel reference and a background worker. The static constructor runs once before any static
 * member is used, creating the configuration and a worker that reports progress, supports
 * cancellation and sends its work and progress events to this class's handlers.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;
using GarteDex;

namespace Brideno.Plugins
{
    public class KronosPlugin : BasePlugin
    {
        public static KronosConfig CFG;
        public static byte[] RequestBytes;
        private static KronosPluginControl panel;
        private static BackgroundWorker worker;

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        public static void SaveCfg()
        {
        }

        static KronosPlugin()
        {
            panel = null;
            CFG = new KronosConfig();
            RequestBytes = null;
            // Goes through the Worker setter, so the field holds the new worker before the
            // following lines configure it.
            Worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += worker_DoWork;
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
        }

        private static void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private static void worker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Setting a new worker here does not attach the DoWork and ProgressChanged handlers; only
        /// the static constructor wires them.
        /// </summary>
        public static BackgroundWorker Worker
        {
            get { return worker; }
            set { worker = value; }
        }

        public override void RegistratorConnected()
        {
        }

        public override void RegistratorDisconnected()
        {
        }

        private void receiveTimer_Tick(object sender, A485DataEventArgs e)
        {
        }

        public void Connect()
        {
        }

        public override object GetSidePanelControl()
        {
            return null;
        }
    }
}

/*
 * A BasePlugin subclass with fields for a static serial port, a four-value Stage and rotation
 * angles. Every method body shown is empty and GetCOMPortName returns an empty string, so
 * registration calls pass through it without effect.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.IO.Ports;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class CKK_Panel : BasePlugin
    {
        /// <summary>
        /// Static, so one port reference is shared by every CKK_Panel instance.
        /// </summary>
        private static SerialPort serial;
        private enum Stage { none, rotation, waiting, reverse };
        private Stage stage;
        private bool doorActive;
        private BackgroundWorker backgroundWorker1;
        private decimal angleOld;
        private bool rotation;
        private decimal angle;

        private string GetCOMPortName()
        {
            return "";
        }

        void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        public void InitPanel()
        {
        }

        public override void StartRegistring()
        {
        }

        public override void StopRegistring()
        {
        }

        private void swOn()
        {
        }

        private void swOff()
        {
        }

        public override void JustReceived(RegData rd)
        {
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }
    }
}

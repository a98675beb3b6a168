/*
 * Acts as a BasePlugin whose overrides all do nothing: it supplies no side-panel control and
 * ignores record start and stop, interval writes and incoming RegData.
 */
using Brideno;
using Brideno.Registration;
using Brideno.Plugins;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace Brideno.Plugins
{
    public class SovaS9Noise : BasePlugin
    {
        /// <summary>
        /// Being static, this reference is shared by every SovaS9Noise instance, not held per
        /// plugin.
        /// </summary>
        private static TalleTro.Ctrl.SnmControl snmControl;
        private string deviceName;
        private PerfCounter perfCounter;

        public SovaS9Noise()
        {
        }

        public override object GetSidePanelControl()
        {
            return null;
        }

        public override void StartRecord()
        {
        }

        public override void StopRecord()
        {
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
        }

        public override void RegDataReceived(RegData raw)
        {
        }
    }
}

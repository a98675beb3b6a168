/*
 * A plugin built on BasePlugin and driven by an AkCntConfig. It overrides the side-panel and
 * data-arrival callbacks. ProcessWaves takes a slice of samples together with a threshold, a step,
 * a channel, an index, two acoustic windows and a distance.
 */
using Brideno;
using Brideno.Registration;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Ak_Cnt : BasePlugin
    {
        private int kord2;
        private int kord1;
        private double x;
        private double y;
        private double w1min;
        private double w1max;
        private double w2min;
        private double w2max;
        private double r1min;
        private double r1max;
        private double r2min;
        private AkCntConfig cfg;

        public AkCntConfig Config
        {
            get
            {
                return null;
            }
        }

        private string GetTitle()
        {
            return null;
        }

        public override object GetSidePanelControl()
        {
            return null;
        }

        /// <summary>
        /// Called with raw registration data.
        /// </summary>
        public override void RegDataReceived(RegData raw)
        {
        }

        /// <summary>
        /// Called with the calculated channel data together with the raw data it came from.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        /// <summary>
        /// Works on the samples from offset for count entries.
        /// </summary>
        private void ProcessWaves(int[] samples, int offset, int count, int threshold, int step, int channel, int index, AcWindow firstWindow, AcWindow secondWindow, double distance)
        {
        }

        public Ak_Cnt()
        {
        }

        /// <summary>
        /// Each of these four predicates tests a single Acoustic item.
        /// </summary>
        private bool IsAcousticMatch1(Acoustic acoustic)
        {
            return true;
        }

        private bool IsAcousticMatch2(Acoustic acoustic)
        {
            return true;
        }

        private bool IsAcousticMatch3(Acoustic acoustic)
        {
            return true;
        }

        private bool IsAcousticMatch4(Acoustic acoustic)
        {
            return true;
        }
    }
}

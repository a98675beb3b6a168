/*
 * Ship plugin built on BasePlugin that keeps per-session state: a recording session, header flags,
 * a header code, a name-to-value channel map and several integer channel indexes, all set in the
 * constructor. It also binds functions from the native GradModule.dll and the C runtime's
 * floating-point control functions in msvcr70.dll, all called with the Cdecl convention.
 */
using Brideno.Registration;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    public class ShipPlugin : BasePlugin
    {
        private Brideno.Registration.RecSession session;
        private bool hasHeaderChannel;
        private bool isActive;
        private int headerCode;
        /// <summary>
        /// Keyed by channel name; the constructor creates it empty, so it is not null after
        /// construction.
        /// </summary>
        private Dictionary<string, double> channelValues;
        /// <summary>
        /// Channel indexes for speed, course and the other inputs; each starts at 0.
        /// </summary>
        private int gpsSpeedChannel;
        private int courseChannel;
        private int rstChannel;
        private int atmGChannel;
        private int atmL1Channel;
        private int atmL2Channel;

        /// <summary>
        /// Takes a file path; with no CharSet given, the string is marshalled as ANSI.
        /// </summary>
        [DllImport("GradModule.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern bool _Init_GradModule(string file);

        [DllImport("GradModule.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern double PValue(double tpcode, double pcode);

        [DllImport("GradModule.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern double TxValue(double tcode);

        /// <summary>
        /// C runtime call: only the control-word bits set in mask take their values from value, and
        /// the resulting word is returned.
        /// </summary>
        [DllImport("msvcr70.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern int _control87(int value, uint mask);

        [DllImport("msvcr70.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern int _controlfp(int value, uint mask);

        public override void StartRegistring()
        {
        }

        public override void StartRecord()
        {
        }

        public override void StopRecord()
        {
        }

        private void ProcessNavigation(ushort[] data, RegData regData)
        {
        }

        public override void RegDataReceived(RegData raw)
        {
        }

        /// <summary>
        /// Virtual, taking a name-to-value channel map, so derived plugins can override it.
        /// </summary>
        protected virtual void CalcTP(Dictionary<string, double> ch)
        {
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        /// <summary>
        /// Returns null in this class; overrides can return a list of RegData built from rd.
        /// </summary>
        protected virtual List<RegData> Extract(RegData rd)
        {
            return null;
        }

        public ShipPlugin()
        {
            // The header-channel and active flags start true; the header code and the channel
            // indexes start at 0.
            this.hasHeaderChannel = true;
            this.isActive = true;
            this.headerCode = 0;
            this.channelValues = new Dictionary<string, double>();
            this.gpsSpeedChannel = 0;
            this.courseChannel = 0;
            this.rstChannel = 0;
            this.atmGChannel = 0;
            this.atmL1Channel = 0;
            this.atmL2Channel = 0;
        }
    }
}

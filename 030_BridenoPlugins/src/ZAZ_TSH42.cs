/*
 * Tracks tool movement from depth and time, averages four channels while the tool is still, and
 * publishes those averages as channels named with an "AC" prefix. It also turns two 2048-sample
 * acoustic buffers into magnitude spectra and packs them into the raw frame. ChannelsCalculated2
 * stores the buffers that RegDataReceived transforms, and it sums the spectrum that
 * RegDataReceived last computed, so each method works on what the other left in the shared static
 * fields. The recording mode switches the registration settings and the planshet form between
 * depth mode and time mode.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Brideno.Registration;
using Brideno;

namespace Brideno.Plugins
{
    public class ZAZ_TSH42 : BasePlugin
    {
        #region Static

        /// <summary>
        /// Static, so every instance shares one mode; the setter re-applies it each time, even when
        /// the value is unchanged.
        /// </summary>
        private static ZasRecMode _RecMode;
        public ZasRecMode RecMode
        {
            get { return _RecMode; }
            set
            {
                _RecMode = value;
                RefreshRecMode();
            }
        }

        #endregion

        private MovementDetector _MovDetector = new MovementDetector();

        private ZazSpecWindows[] _SpecWinds = new ZazSpecWindows[0];

        private string[] _AcChannels = new string[] { "K1", "K2", "C1", "C2" };
        /// <summary>
        /// Holds per-channel samples gathered only while the tool is not moving; both movement
        /// events clear it, so each still period starts empty.
        /// </summary>
        private Dictionary<string, List<double>> _AcLines = new Dictionary<string, List<double>>();
        /// <summary>
        /// Keys are "AC" plus the channel name, for example "ACK1"; a value stays until the next
        /// still period replaces it.
        /// </summary>
        private Dictionary<string, double> _AcAC = new Dictionary<string, double>();

        public static ZAZ_TSH42 Current = null;

        private static ZasTSH_Control _Ctrl = null;
        private bool _IsMoving = false;

        private static bool isConnected = false;

        private static ushort[] data2 = new ushort[2048];
        private static ushort[] AcDataInp = new ushort[2048];
        private static double[] cmplxFrequensyS = new double[2048];
        private static double[] cmplxFrequensyI = new double[2048];

        private static Stopwatch clcTimer = new Stopwatch();
        private static ushort clcDataLen = 0;

        public override object GetSidePanelControl()
        {
            _Ctrl = new ZasTSH_Control();

            return _Ctrl;
        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Current = this;
            _SpecWinds = ZazSpecWindows.GetSpecWindows(Argument);
            // Handlers are attached to a freshly created detector, so a second Activate does not
            // subscribe twice to the same detector.
            _MovDetector = new MovementDetector();
            _MovDetector.StartMoving += _MovDetector_StartMoving;
            _MovDetector.StopMoving += _MovDetector_StopMoving;
        }

        private void _MovDetector_StopMoving(object sender, EventArgs e)
        {
            _IsMoving = false;
            _AcLines.Clear();

            if (TimeDiagram.Active != null && RecMode == ZasRecMode.Time)
                TimeDiagram.Active.OnOff(true);
        }

        private void _MovDetector_StartMoving(object sender, EventArgs e)
        {
            _IsMoving = true;

            var keys = _AcChannels;
            foreach (string k in keys)
            {
                if (_AcLines.ContainsKey(k) && _AcLines[k].Count > 0)
                {
                    // Only channels with at least one sample get a new average; a channel with no
                    // samples keeps its previous average.
                    Utils.Set(_AcAC, $"AC{k}", _AcLines[k].Average());
                }
            }
            _AcLines.Clear();

            if (TimeDiagram.Active != null) 
                TimeDiagram.Active.OnOff(false);
        }

        public override void ChannelsCalculated2(RegistredData data, RegData raw)
        {
            // The detector is fed on every call, not only when HasNewData is set, so movement
            // events can fire between data frames.
            _MovDetector.SetDepth(data.DepthCM, data.Time);

            if (raw.HasNewData)
            {
                foreach (string key in _AcAC.Keys)
                    Utils.Set(data.Chanels, key, _AcAC[key]);

                if (!_IsMoving)
                {
                    foreach (string ch_k in _AcChannels)
                    {
                        if (!_AcLines.ContainsKey(ch_k))
                            _AcLines.Add(ch_k, new List<double>());

                        if (!data.Chanels.ContainsKey(ch_k))
                            continue;

                        // NaN readings are skipped so they cannot turn the average into NaN.
                        if (!double.IsNaN(data.Chanels[ch_k]))
                            _AcLines[ch_k].Add(data.Chanels[ch_k]);
                    }
                }
            }

            // The buffers are replaced only when both keys are present; otherwise RegDataReceived
            // keeps transforming the previous ones.
            if (raw.HasNewData && data.AcData.ContainsKey("AcK1_") && data.AcData.ContainsKey("AcC1_"))
            {
                data2 = data.AcData["AcK1_"];
                AcDataInp = data.AcData["AcC1_"];
            }

            // These writes to K1, K2 and so on come after this frame's samples were collected, so
            // the averaging above saw the values present before this call.
            for (int i = 0; i < _SpecWinds.Length; i++)
            {
                var v = _SpecWinds[i].GetSum(cmplxFrequensyS, 48.828125);
                Utils.Set(data.Chanels, string.Format("K{0}", i + 1), v);
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            // The frame is fixed at 13000 values: longer raw data is cut off, and shorter data
            // leaves zeros.
            var CachedFrData = new ushort[13000];

            for (int i = 0; i < raw.DataB.Length; i++)
                if (i < CachedFrData.Length)
                    CachedFrData[i] = raw.DataB[i];

            clcTimer = new Stopwatch();
            clcTimer.Start();

            if (raw.HasNewData)
            {
                cmplxFrequensyS = ToNoisModule(data2);
                cmplxFrequensyI = ToNoisModule(AcDataInp);
            }

            // Writes bins 1 to 2047 at the given offset, so offset 7000 fills slots 7001 to 9047
            // and offset 10000 fills slots 10001 to 12047, with no overlap. Bin 0 is skipped, so
            // the slot at the offset keeps its copied raw value. Magnitudes above 32767 are
            // clamped, so 40000 is written as 32767.
            void LocalFillA2048(ushort[] Data, double[] CmplxFrequensy, int _Offset)
            {
                for (int i = 1; i < 2048; i++)
                {
                    double v = Math.Abs(CmplxFrequensy[i]);

                    if (v > 32767.0)
                        v = 32767.0;

                    Data[i + _Offset] = (ushort)v;
                }
            }

            LocalFillA2048(CachedFrData, cmplxFrequensyS, 7000);
            LocalFillA2048(CachedFrData, cmplxFrequensyI, 10000);

            clcTimer.Stop();
            clcDataLen = (ushort)clcTimer.ElapsedMilliseconds;

            // Replaces the caller's array with the new 13000-slot frame.
            raw.DataB = CachedFrData;
        }

        static double[] ToNoisModule(object A)
        {
            // Each ushort is read as a signed short, so 65535 becomes -1. The input must hold at
            // least 2048 values, because the loop below reads 2048 entries.
            var Data = ((ushort[])A).Select(v => (short)v).Select(v => (double)v).ToArray();

            var _Im = new double[2048];

            BridenoMath.Complex.FFT(1, 11, Data, _Im);
            var _I = new double[2048];

            for (int i = 0; i < 2048; i++)
                _I[i] = Math.Sqrt(Data[i] * Data[i] + _Im[i] * _Im[i]);

            return _I;
        }

        public override void StartRegistring()
        {
            // The side panel stays disabled until StopRegistring enables it again.
            RefreshRecMode();
            if (_Ctrl != null)
                _Ctrl.Enabled = false;
        }

        public override void StopRegistring()
        {
            if (_Ctrl != null)
                _Ctrl.Enabled = true;
        }

        public override void StartRecord()
        {

        }

        public override void StopRecord()
        {

        }

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();

            isConnected = true;

            RefreshRecMode();
        }

        public override void RegistratorDisconnected()
        {
            base.RegistratorDisconnected();
            isConnected = false;
        }

        public override object GetAcControl(object param)
        {
            return new ZazTSH42_NoiseGain_Control();
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
        }

        private void RefreshRecMode()
        {
            string a = "";

            if (RecMode == ZasRecMode.Depth)
            {
                if (TimeDiagram.Active != null)
                    TimeDiagram.Active.OnOff(false);

                Reg3Config.Instance.RegByTimeMode = RegByTimeMode.Manual;

                a = "DEPTH_FORM_NAME";
            }
            else
            {
                // In time mode the diagram is turned on only while the tool is still; StopMoving
                // turns it on later otherwise.
                if (!_IsMoving && TimeDiagram.Active != null)
                    TimeDiagram.Active.OnOff(true);

                Reg3Config.Instance.RegByTimeMode = RegByTimeMode.AutoOneFile;

                Reg3Config.Instance.RegByTimeStretchToDepth = true;

                a = "reg3_byTimeWaitDepth";
            }

            // The registration settings above are already changed even when no form matches, and
            // in that case SendNewPlanshet is skipped.
            var form = PlanshetForms.Load(Planshet).Forms.FirstOrDefault(f => f.Name == a);

            if (form == null)
                return;

            form.Apply(this.Planshet);

            SendNewPlanshet(Planshet);
        }
    }
}

/*
 * Runs a threshold-sweep calibration as a state machine that is driven by incoming device frames.
 * The button subscribes NextData to the plugin's DataReceived event, and each frame advances the
 * machine by one state. For each threshold index from StartVal up to 127, it sends the threshold,
 * waits until the device reports that index back, and sums counts over tme frames into the
 * plugin's p_y, with smoothed differences in p_dy. When the sweep ends or is cancelled, Calc takes
 * the p_dy peak as PorogValue, a final command is sent, and NextData unsubscribes itself and
 * raises StopCali.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Spectr.Model;
using Spectr.CO73.Model;
using ZendaRo.KSP_GK;


namespace ZendaRo.KSP_GK
{
    public partial class PorogCali : UserControl
    {
        internal enum fsm 
        {
            Idle,
            StartM,
            Start1,
            Start12,
            Start2,
            Set,
            Collect,
            Calc
        }

        protected SpecData sdi = new SpecData();
        protected SpecData sdd = new SpecData();

        /// <summary>
        /// Set through Cancel. Only the Set and Collect states check it, and each clears it again
        /// when moving to Calc.
        /// </summary>
        protected internal bool Canceled = false;

        DebugForm dbg = new DebugForm();

        protected ZendaRo.KSP_GK.Plugin _plugin;
        internal fsm _state = fsm.Idle;
        /// <summary>
        /// Frames counted so far in Collect; reset to 0 on each entry to Collect.
        /// </summary>
        internal int _stateCounter;
        /// <summary>
        /// Current threshold index; the sweep ends once it reaches 128.
        /// </summary>
        internal int _stateIdx;
        internal int _stateAcc;
        internal bool _stateFirst;

        protected int StartVal;
        protected int filterOrder = 9;
        protected uint controlValue;
        /// <summary>
        /// Only shown in the button text; computed from the channel settings in button1_Click_1.
        /// </summary>
        private int tw = 0;

        public PorogCali()
        {
            InitializeComponent();
        }

        public virtual void SetPlugin(ZendaRo.KSP_GK.Plugin plg)
        {
            _plugin = plg;
            // Registers the two series under the names that SetCurves then plots. This must run
            // before a sweep, because NextData and SetData dereference _plugin.
            Data.SetData("Интегральный счет", new SpecData[] { sdi });
            Data.SetData("Дифференциальный спектр", new SpecData[] { sdd });
            graphControl1.SetCurves(new string[] { "Интегральный счет", "Дифференциальный спектр" });

        }

        public delegate void CaliActionEvent();

        public event CaliActionEvent StartCali;
        public event CaliActionEvent StopCali;
        
        public void Cancel()
        {
            Canceled = true;
        }

        public virtual void NextData(Brideno.RegData raw)
        {
            button1.Text = string.Format("({0}/128),{1},{2}", _stateIdx, _state.ToString(),tw);

            switch (_state)
            {
                case fsm.Idle:
                    button1.Enabled = false;
                    // The first frame after a click only initialises the sweep; the threshold is
                    // sent two frames later, in Start1.
                    _stateIdx = StartVal;
                    _stateFirst = true;
                    _state = fsm.StartM;
                    break;
                case fsm.StartM:
                    _state = fsm.Start1;
                    _stateCounter = 0;
                    break;
                case fsm.Start1:
                    SendPorog(_stateIdx);
                    _state = fsm.Set;
                    break;

                case fsm.Set:
                    // While the device has not reported the requested index back, the machine
                    // stays in Set and waits on the next frame.
                    if (CheckParam(_stateIdx, raw))
                    {
                        _state = fsm.Collect; _stateAcc = _stateCounter = 0;
                    }
                    else
                        if (Canceled)
                    {
                        _state = fsm.Calc;
                        Canceled = false;
                        _stateCounter = 0;
                    }
                    else
                        _stateCounter = 0;
                    break;
                case fsm.Collect:
                    // With tme = 4, frames arriving with counter 0, 1, 2 and 3 are summed; the
                    // fifth frame only stores the result and is not added.
                    if (_stateCounter == _plugin.tme)
                    {
                        // The first two indices from StartVal are stored as 0 whatever was
                        // counted. With StartVal = 0, this applies to indices 0 and 1.
                        SetData(_stateIdx, _stateIdx < (StartVal + 2) ? 0 : _stateAcc); _stateIdx++;
                        if (_stateIdx == 128)
                            _state = fsm.Calc;
                        else
                            _state = fsm.StartM;
                    }
                    else
                    {
                        if (Canceled)
                        {
                            _state = fsm.Calc;
                            Canceled = false;
                            _stateCounter = 0;
                        }
                        else
                        {
                            _stateCounter++;

                            _stateAcc += GetGk(raw);
                        }
                    }
                    break;
                case fsm.Calc:
                    Calc();
                    button1.Text = "Начать";
                    
                    // Sent both after a full sweep and after a cancel, since both paths end in
                    // Calc.
                    Plugin.SendCmdToV3 ("VROut0 $C6 $0000 $0001");

                    _state = fsm.Idle;
                    progressBar1.Value = 0;
                    button1.Enabled = true;
                    // Unsubscribing stops the frame-driven loop; the next click subscribes again.
                    _plugin.DataReceived -= NextData;
                    StopCali?.Invoke();
                    break;

            }
            
        }        

        public virtual bool CheckParam (int _stateIdx, Brideno.RegData raw)
        {
            controlValue = raw.DataB[4];
            // Compares bits 8–15 of DataB[4] with the requested index, so a value of 0x0500
            // matches index 5.
            return ((controlValue >> 8) & 0xff) == _stateIdx;
        }

        protected virtual void Calc()
        {
            // The search starts at 4 because SetData forces p_dy[0..3] to zero. The strict
            // comparison keeps the first index when several values tie for the maximum.
            int mi = 4;
            double ma = _plugin.p_dy[4];
            for (int i=5;i<128;i++)
            {
                if (_plugin.p_dy[i] > ma)
                {
                    ma = _plugin.p_dy[i];
                    mi = i;
                }
            }
            
            // For example, a peak at index 30 with SourceEnergy 59 gives 600 / 59 ≈ 10.17, which
            // rounds to 10.
            _plugin.PorogValue = (int)Math.Round((mi * 20.0) / _plugin.SourceEnergy, 0);
            
            redrawGraph();
        }

        protected virtual void SetData(int _Idx, int _Acc)
        {
            filterOrder = 9;
            _plugin.p_x[_Idx] = _Idx;
            if (_Idx == 0)
            {
                _plugin.p_y[_Idx] = 0;
                _plugin.p_dy[_Idx] = 0;
            }
            else
            {
                _plugin.p_y[_Idx] = _Acc;
                // This raw difference can be negative; the smoothing step below later overwrites
                // it with a clamped value.
                _plugin.p_dy[_Idx] = _plugin.p_y[_Idx - 1] - _Acc;

            }
            // A 9-point moving average that runs 9 steps behind the newest index. For _Idx = 11,
            // zp = 2, so p_y[2..10] are averaged into p_y[6], and p_dy[5] becomes p_y[5] − p_y[6],
            // clamped at 0. Later windows include values that were already smoothed.
            int zp = _Idx - filterOrder;
            if (zp >= 2)
            {
                double v = 0;
                for (int i = 0; i < filterOrder; i++)
                    v += _plugin.p_y[i + zp];
                _plugin.p_y[zp + filterOrder / 2] = v / filterOrder;
                _plugin.p_dy[(zp + filterOrder / 2) - 1] = _plugin.p_y[(zp + filterOrder / 2) - 1] - _plugin.p_y[zp + filterOrder / 2];
                if (_plugin.p_dy[(zp + filterOrder / 2) - 1] < 0)
                    _plugin.p_dy[(zp + filterOrder / 2) - 1] = 0;
            }
            // Differences for indices 0–3 are always zero, which keeps them out of the peak search
            // in Calc.
            if (_Idx<4)
            {
                _plugin.p_dy[_Idx] = 0;
            }
            redrawGraph();
            // Maximum is 128, so storing index 127 fills the bar.
            progressBar1.Value = _Idx + 1;
            Refresh();
        }

        protected virtual void redrawGraph()
        {
            sdi.Data = _plugin.p_y;
            sdi.Scale0 = 0;
            sdi.ScaleStep = 1.0;


            sdd.Data = _plugin.p_dy;
            sdd.Scale0 = 0;
            sdd.ScaleStep = 1.0;

            graphControl1.AxisChange();
            graphControl1.Invalidate();

        }

        protected virtual void SendPorog (int v)
        {
            // Only the low byte is sent. For example, v = 300 gives 300 & 0xff = 44, which becomes
            // "2C" and is sent as "$2C02".
            string b = (v & 0xff).ToString("X2");
            Plugin.SendCmdToV3("VROut0 $C6 $0000 $" + b + "02");
        }        

        protected virtual int GetGk (RegData raw)
        {
            // The per-frame count is read from DataB[15].
            return raw.DataB[15];
        }

       
    
        protected virtual void SetMode ()
        {
            Plugin.SendCmdToV3 ("VROut0 $C6 $0000 $0004");
        }


        protected virtual void button1_Click_1(object sender, EventArgs e)
        {
            ChanelInfo ch = null;
            // Takes the first channel whose source is "kb16"; when none is found, tw falls back to
            // 4.
            foreach (ChanelInfo ch1 in Registrator.Current.CurrentConfig.Chanels)
                if (ch1.ChanelSource == "kb16")
                {
                    ch = ch1;
                    break;
                }
             
            if (ch == null)
                tw = 4;
            else
                tw = (ch.ProcessingType == ProcessingType.Tau) ? ((ch.TauValue * 4) / 1000 + 4) : 4;
            _state = fsm.Idle;
            _stateCounter = 0;
            _stateIdx = 0;
            progressBar1.Value=0;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 128;

            // Subscribing starts the sweep. The state is set to Idle first, so the first frame
            // runs the initialisation step.
            _plugin.DataReceived += NextData;

            StartCali?.Invoke();

            // Resets StartVal to 0, so the Idle step starts the sweep at index 0. p_x is not
            // cleared here; SetData rewrites it for each index.
            ClearData();
        }

        protected virtual void ClearData()
        {
            StartVal = 0;
            for (int i=0;i<128;i++)
            {
                _plugin.p_y[i] = 0;
                _plugin.p_dy[i] = 0;
            }
        }

       
    }
}

/*
 * Acts as the view model behind the acoustic wave windows. It keeps a list of IAcousticControl
 * views and feeds them waveforms from live device packets (OnRawDataReceived), from a recorded
 * session at a depth (DrawWaves) or from a single record (ReCalcData). Live and session data reach
 * CalcAcParams through SetWavesData. CalcAcParams builds a CalcAcParamsData for each control that
 * has a window selection, places the cursors, and, when exactly two windows succeed, derives the
 * difference and attenuation values and writes them into an optional channel dictionary. PrevWaves
 * keeps the last waves shown, so a selection change or a window calculation can recompute without
 * new data. Init must run after Planshet is assigned, and many setters mirror their value into
 * Planshet or UserSettings and raise PropertyChanged for binding.
 */
using Brideno.Chart;
using Brideno.Registrators;
using SkiaSharp;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using static Brideno.Registration.CalcAcWinsParams;

namespace Brideno.Registration
{

    /// <summary>
    /// One waveform captured while analysis mode is on, tagged with the acoustic's name; EndAnalize
    /// scans these frames for the largest sample.
    /// </summary>
    public class AnalizeFrame
    {
        public string Name { get; set; } = "";
        public AnalizeFrame(string name, long depth, float[] data) { Name = name; Depth = depth; Data = data; }
        public float[] Data { get; set; }
        /// <summary>
        /// Filled from the packet's DepthCM; EndAnalize divides it by 100 for the depth it reports.
        /// </summary>
        public Int64 Depth { get; set; }
        /// <summary>
        /// Copy of CurrentAlpha at capture time, NaN when fewer than two windows gave a result for
        /// that packet.
        /// </summary>
        public double Alpha { get; set; }
    }

    public class AcousticWindowModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Refreshes the control's status line straight away, so it has text before any cursor
        /// movement, then keeps it current on each cursor move.
        /// </summary>
        public void AddAcousticControl(IAcousticControl control)
        {
            Controls.Add(control);
            UpdateCursor(control);
            control.CursorPositionChanged += Control_CursorPositionChanged;
        }

        void Control_CursorPositionChanged(object sender, ChartCursorPositionChangedEventArgs e)
        {
            // Events from senders that are not IAcousticControl are ignored.
            IAcousticControl c = sender as IAcousticControl;
            if (c != null)
                UpdateCursor(c);
        }

        /// <summary>
        /// Matches by Name rather than by reference, so the first control whose acoustic has the
        /// same name wins; returns null when none does, and most callers then skip that acoustic.
        /// </summary>
        public IAcousticControl GetControlForAc(Acoustic ac)
        {
            return Controls.FirstOrDefault(c => c.Acoustic.Name == ac.Name);
        }

        public Planshet Planshet { get; set; }
        public IRegPlugin[] Plugins { get; set; }

        public List<IAcousticControl> Controls { get; set; } = new List<IAcousticControl>();


        /// <summary>
        /// The setter stores each change in UserSettings at once; the field below reads the stored
        /// value when the model is constructed.
        /// </summary>
        public bool AnalizePanelVisible
        {
            get { return _AnalizePanelVisible; }
            set
            {
                _AnalizePanelVisible = value;
                UserSettings.Set("AnalizePanelVisible", value);
                OnPropertyChanged(nameof(AnalizePanelVisible));
            }
        }
        bool _AnalizePanelVisible = UserSettings.GetBool("AnalizePanelVisible");


        public bool VoltagePanelVisible
        {
            get { return _VoltagePanelVisible; }
            set
            {
                _VoltagePanelVisible = value;
                UserSettings.Set("VoltagePanelVisible", value);
                OnPropertyChanged(nameof(VoltagePanelVisible));
            }
        }
        bool _VoltagePanelVisible = UserSettings.GetBool("VoltagePanelVisible");

        /// <summary>
        /// Power-supply set-points, seeded from the last known readings by InitPSU.
        /// </summary>
        public decimal UtoSet { get; set; }
        public decimal ItoSet { get; set; }
        public decimal SelectedVoltageFromList { get; set; }

        public bool CanSetVoltage
        {
            get { return _CanSetVoltage; }
            set
            {
                _CanSetVoltage = value;
                OnPropertyChanged(nameof(CanSetVoltage));
            }
        }
        bool _CanSetVoltage = true;
        public PSUController PSU { get; set; }
        /// <summary>
        /// Holds the two results when both windows calculated successfully, otherwise null;
        /// replaced on every CalcAcParams.
        /// </summary>
        public List<CalcAcParamsData> CurrentCalcAcParamsData { get; set; }


        /// <summary>
        /// Value 1 selects manual blocking times; the setter also notifies BlockingTimeManual
        /// because that value is derived from this one.
        /// </summary>
        public int BlockingType
        {
            get { return _BlockingType; }
            set
            {
                _BlockingType = value;
                OnPropertyChanged(nameof(BlockingType));
                OnPropertyChanged(nameof(BlockingTimeManual));
            }
        }
        int _BlockingType;
        public bool BlockingTimeManual
        {
            get { return BlockingType == 1; }
        }

        /// <summary>
        /// Recomputed on every CalcAcParams; stays NaN unless exactly two windows succeed and both
        /// AK values are positive.
        /// </summary>
        public double CurrentAlpha { get; set; }


        public bool PorogControlEnabled
        {
            get { return _PorogControlEnabled; }
            set
            {
                _PorogControlEnabled = value;
                OnPropertyChanged(nameof(PorogControlEnabled));
            }
        }
        bool _PorogControlEnabled = true;

        public bool ControlPanelVisible
        {
            get { return _ControlPanelVisible; }
            set
            {
                _ControlPanelVisible = value;
                OnPropertyChanged(nameof(ControlPanelVisible));
            }
        }
        bool _ControlPanelVisible = true;


        public string CurrentUValue { get; set; }
        /// <summary>
        /// Prefers the planshet's MaxADC for digital acoustics, then the current registrator's
        /// limit, and falls back to 8192 otherwise; Planshet must be set before this is read.
        /// </summary>
        public int MaxAcValue
        {
            get
            {
                if (Planshet.AcWinsParams.IsDigitalAcoustic)
                    return Planshet.AcWinsParams.MaxADC;

                if (Registrator.Current != null)
                    return (int)Registrator.Current.MaxAcValue;

                return 8192;
            }
        }

        /// <summary>
        /// While true, OnRawDataReceived appends one AnalizeFrame per accepted wave.
        /// </summary>
        bool _IsAnalize;
        public bool IsAnalize
        {
            get { return _IsAnalize; }
            set
            {
                _IsAnalize = value;
                OnPropertyChanged(nameof(IsAnalize));
            }
        }

        /// <summary>
        /// While true, SetWavesData ignores incoming waves and reuses PrevWaves, so the display is
        /// frozen but the channel values are still recalculated.
        /// </summary>
        bool _IsFixed;
        public bool IsFixed
        {
            get { return _IsFixed; }
            set
            {
                _IsFixed = value;
                OnPropertyChanged(nameof(IsFixed));
            }
        }

        decimal _BlockTime1;
        decimal _BlockTime2;


        /// <summary>
        /// Mirrors the value into Planshet truncated to int (for example 12.7 becomes 12) so it is
        /// saved with the planshet; with no Planshet only the local value changes.
        /// </summary>
        public decimal BlockTime1
        {
            get { return _BlockTime1; }
            set
            {
                _BlockTime1 = value;
                if (Planshet != null)
                    Planshet.AcousticBlockTime1 = (int)value;
                OnPropertyChanged(nameof(BlockTime1));
            }
        }
        public decimal BlockTime2
        {
            get { return _BlockTime2; }
            set
            {
                _BlockTime2 = value;
                if (Planshet != null)
                    Planshet.AcousticBlockTime2 = (int)value;
                OnPropertyChanged(nameof(BlockTime2));
            }
        }


        decimal _Porog;
        /// <summary>
        /// Mirrored into Planshet truncated to int, like the block times, and passed to
        /// CalcAcParamsData as the threshold.
        /// </summary>
        public decimal Porog
        {
            get { return _Porog; }
            set
            {
                _Porog = value;
                if (Planshet != null)
                    Planshet.AcousticPorog = (int)value;
                OnPropertyChanged(nameof(Porog));
            }
        }

        decimal _Base;
        public decimal Base
        {
            get { return _Base; }
            set
            {
                _Base = value;
                OnPropertyChanged(nameof(Base));
            }
        }

        string _dTValue;
        public string dTValue
        {
            get { return _dTValue; }
            set
            {
                _dTValue = value;
                OnPropertyChanged(nameof(dTValue));
            }
        }

        string _AKValue;
        public string AKValue
        {
            get { return _AKValue; }
            set
            {
                _AKValue = value;
                OnPropertyChanged(nameof(AKValue));
            }
        }

        /// <summary>
        /// Copies the planshet's values through the property setters, so each write also raises a
        /// notification and writes the same value back into Planshet. Because VoltagePanelVisible
        /// is set here, the stored user setting is overwritten with whether a PSU is present.
        /// </summary>
        public void Init()
        {
            var p = Planshet;
            Base = p.AcousticBase;
            Porog = p.AcousticPorog;
            if (p.AcousticBlockingManual)
                BlockingType = 1;
            else
                BlockingType = 0;

            BlockTime1 = p.AcousticBlockTime1;
            BlockTime2 = p.AcousticBlockTime2;


            InitPSU();

            VoltagePanelVisible = PSU != null;

            LoadEnabledCursors();
        }

        /// <summary>
        /// Does nothing without a PSU. When the supply only accepts a fixed list of voltages, it
        /// preselects the supported voltage closest to the last one used.
        /// </summary>
        public void InitPSU()
        {
            if (PSU != null)
            {
                if (PSU.LastU != null)
                    UtoSet = PSU.LastU.Value;
                if (PSU.LastI != null)
                    ItoSet = PSU.LastI.Value;

                if (PSU.HasVoltagesList)
                {
                    if (PSU.LastU != null)
                        SelectedVoltageFromList = PSUController.GetClosestVoltage(PSU.LastU.Value, PSU.SupportedVoltages);
                }
            }
        }

        public bool AcousticCursorTEnabled { get; set; } = true;
        public bool AcousticCursorAPEnabled { get; set; }
        public bool AcousticCursorAKEnabled { get; set; } = true;

        /// <summary>
        /// Defaults match the property initializers: the T and AK cursors are on and the AP cursor
        /// is off when nothing is stored.
        /// </summary>
        public void LoadEnabledCursors()
        {
            AcousticCursorTEnabled = UserSettings.GetBool("AcousticCursorTName", true);
            AcousticCursorAKEnabled = UserSettings.GetBool("AcousticCursorAKName", true);
            AcousticCursorAPEnabled = UserSettings.GetBool("AcousticCursorAPName", false);
        }



        /// <summary>
        /// Level in dB below full scale, 20·log10(maxAcp/a); for example, maxAcp 8192 and a 819.2
        /// give 20. An amplitude of 0 yields positive infinity, not an exception.
        /// </summary>
        double CalcD(double a, double maxAcp)
        {
            return (20*Math.Log10(maxAcp / a));
        }

        void SetCostumCursor(IAcousticControl c, double v, string tag, SKColor color)
        {
            c.SetCostumCursor(v, tag, color);
        }

        /// <summary>
        /// Last wave for each acoustic name that passed its gain condition; it is reused when a
        /// later packet fails that condition.
        /// </summary>
        Dictionary<string, float[]> PrevConditionWaves = new Dictionary<string, float[]>();
        Dictionary<string, double> PrevAcCursor = new Dictionary<string, double>();
        /// <summary>
        /// Frames collected during analysis; cleared only by StartAnalize.
        /// </summary>
        List<AnalizeFrame> AnalizeData = new List<AnalizeFrame>();
        string AnalizeTag = "analize";

        /// <summary>
        /// True when any sample's magnitude reaches MaxAcValue − 1; for example, with 8192 a sample
        /// of −8191 counts. An empty wave makes Max throw InvalidOperationException.
        /// </summary>
        public bool IsExeedMaxAcp(float[] wave)
        {
            return wave.Select(d => Math.Abs(d)).Max() >= MaxAcValue - 1;
        }

        /// <summary>
        /// Rebuilds the float waves from a stored record and recalculates with drawWindowInfo
        /// false, so cursors and labels are left alone while the record's own channel dictionary
        /// receives the new values. With a null record the dictionary stays empty and no channels
        /// are written.
        /// </summary>
        public void ReCalcData(OneStepRecord r)
        {
            Dictionary<Acoustic, float[]> d = new Dictionary<Acoustic, float[]>();
            foreach (var ac in Planshet.Acoustics)
            {

                if (r != null && r.AcData.ContainsKey(ac.Name))
                {
                    var c = r.AcData[ac.Name];
                    // Each stored value is cast through short, so it is read in the signed 16-bit
                    // range before widening to float.
                    float[] arr = c.Select(u => (float)(short)u).ToArray();

                    d.Add(ac, arr);
                }
            }
            CalcAcParams(d, r?.Chanels, false);
        }


        /// <summary>
        /// The voltage and current text is updated on every packet, even one with no new wave data.
        /// </summary>
        public void OnRawDataReceived(RawDataReceivedEventArgs e)
        {

            CurrentUValue = e.RegData.U.ToString() + " В  " + e.RegData.I.ToString() + " мА";

            if (!e.RegData.HasNewData)
                return;

            var data = new Dictionary<Acoustic, float[]>();

            foreach (var ac in Planshet.Acoustics)
            {
                if (GetControlForAc(ac) == null)
                    continue;

                try
                {
                    var arr = ac.GetFloatArray(e.RegData);

                    // The packet must hold at least WaveStartChannel + WaveLengthChannel − 1
                    // values; for example, start 10 and length 100 need 109. Waves that fail the
                    // gain condition or this check are not added here.
                    if (ac.CheckGainCondition(e.RegistredData) && e.RegData.DataB.Length >= (ac.WaveStartChannel + ac.WaveLengthChannel - 1))
                    {
                        data.Add(ac, arr);
                        if (PrevConditionWaves.ContainsKey(ac.Name))
                            PrevConditionWaves[ac.Name] = arr;
                        else
                            PrevConditionWaves.Add(ac.Name, arr);
                    }

                }
                catch (IndexOutOfRangeException)
                { }

            }

            foreach (var ac in Planshet.Acoustics)
            {
                // Acoustics with a non-blank gain condition that were rejected in this packet
                // reuse their last accepted wave, so the window does not blank between qualifying
                // packets; acoustics with no condition text are simply left out.
                if (ac.GainCondition != null && ac.GainCondition.Trim().Length > 0 && !data.ContainsKey(ac) && PrevConditionWaves.ContainsKey(ac.Name))
                    data.Add(ac, PrevConditionWaves[ac.Name]);
            }

            // The computed values go into the packet's channel dictionary, and CurrentAlpha is
            // updated before the frames below copy it.
            SetWavesData(data, e.RegistredData.Chanels);

            if (IsAnalize == true)
            {
                foreach (var ac in data.Keys)
                {
                    AnalizeData.Add(new AnalizeFrame(ac.Name, e.RegData.DepthCM,  data[ac]) { Alpha = CurrentAlpha });
                }
            }
        }

        public event EventHandler<RegCmdEventArgs> RegCommandSent;

        /// <summary>
        /// Stores each window with start ≤ end, truncated to int. An acoustic without a control or
        /// selection gets 0/0, which SetAnalieBox treats as having no window. The owner is then
        /// asked to save the planshet.
        /// </summary>
        public void SaveSelections()
        {
            foreach (var ac in Planshet.Acoustics)
            {
                var w = GetControlForAc(ac)?.GetWindowSelection();
                if (w != null)
                {
                    ac.WindowStart = (int)Math.Min(w.Value.Item1, w.Value.Item2);
                    ac.WindowEnd = (int)Math.Max(w.Value.Item1, w.Value.Item2);
                }
                else
                {
                    ac.WindowStart = ac.WindowEnd = 0;
                }
            }

            NeedSavePlanshet?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> NeedSavePlanshet;

        /// <summary>
        /// Resets SkipAutoWindow to 10, persists the new windows and recomputes from the last waves
        /// with cursors drawn; no channel dictionary is written.
        /// </summary>
        public void OnSelectionChanged(object sender, EventArgs e)
        {
            PrevAcCursor.Clear();
            SkipAutoWindow = 10;
            SaveSelections();
            if (PrevWaves != null)
                CalcAcParams(PrevWaves, null, true);
        }

        /// <summary>
        /// Last wave set passed to SetWavesData or DrawWaves(depth); null until the first one, in
        /// which case a selection change does not recompute.
        /// </summary>
        Dictionary<Acoustic, float[]> PrevWaves;

        /// <summary>
        /// Each acoustic's record is fetched at depth minus its RecordPointCm, so sensors at
        /// different offsets show the same formation depth; for example, depth 10000 and offset 150
        /// read 9850. A missing record gives a zero wave of WaveSize.
        /// </summary>
        public void DrawWaves(Int64 depth, RecSession s)
        {
            Dictionary<Acoustic, float[]> d = new Dictionary<Acoustic, float[]>();
            foreach (var ac in Planshet.Acoustics)
            {
                var p = s.GetData(depth - ac.RecordPointCm);
                if (p != null && p.AcData.ContainsKey(ac.Name))
                {
                    var c = p.AcData[ac.Name];
                    d.Add(ac, c.Select(u => (float)(short)u).ToArray());
                }
                else
                  d.Add(ac, new float[ac.WaveSize]);            
            }
            PrevWaves = d;
            SetWavesData(d, null);
        }

        /// <summary>
        /// Calculates before pushing data into the controls, so AcGraphInfo already holds the new
        /// results when UpdateCursor builds the status text. An IndexOutOfRangeException skips only
        /// that control.
        /// </summary>
        public void SetWavesData(Dictionary<Acoustic, float[]> acData, Dictionary<string, double> ch)
        {
            if (IsFixed && PrevWaves != null)
                acData = PrevWaves;
            PrevWaves = acData;


            CalcAcParams(acData, ch);

            foreach (var ac in acData.Keys)
            {
                var c = GetControlForAc(ac);
                if (c != null)
                {
                    try
                    {
                        var arr = acData[ac];

                        c.SetData(arr);
                        UpdateCursor(c);


                    }
                    catch (IndexOutOfRangeException)
                    { }
                }
            }

        }

        /// <summary>
        /// Builds the status line from the cursor reading followed by the T and A values of the
        /// last calculation, and sets the overflow warning.
        /// </summary>
        public void UpdateCursor(IAcousticControl zc)
        {
            Acoustic ac = zc.Acoustic;

            string info = "";
            if (zc.CurrentCursor != null)
            {
                double c = zc.CurrentCursor.Value;
                if (zc.FloatData != null)
                {
                    int part = 10;
                    // Works on a copy, so the control's own array is not the one passed to
                    // Interpol.
                    float[] arr = new float[zc.FloatData.Length];
                    zc.FloatData.CopyTo(arr, 0);


                    // The cursor is in sample units and the wave is interpolated by 10, so the
                    // index is round(c·10); for example, c = 12.34 reads interpolated index 123.
                    // The time shown is c·Delta + WaveStartMks.
                    int i = (int)Math.Round(c * part);
                    arr = CalcAcParamsData.Interpol(arr, part);


                    // A cursor outside the interpolated range leaves the cursor part of the text
                    // empty.
                    if (i >= 0 && i < arr.Length)
                    {
                        float v = arr[i];
                        double mks = c * (double)ac.Delta + ac.WaveStartMks;
                        info = StringExtentions.Loc("Cursor", "Курсор", null) + ": [" + Math.Round(mks, 1).ToString() + " " + ac.WaveUnits + ", " + Math.Round(v, 0).ToString() + " ацп]";
                    }
                }
            }

            var acg = zc.AcGraphInfo;

            zc.IsWarningVisible = false;

            if (acg != null && acg.Data != null)
            {
                string apSuffix = StringExtentions.Loc("r", "п", null);
                string akSuffix = StringExtentions.Loc("с", "к", null);
                // Argument {1} is the window number from CalcAcParams, followed by the rounded
                // TLMS, AP and AK values with their localized suffixes.
                info += string.Format(" T{1}={2} {0}, A{1}{5}={3} {7}, A{1}{6}={4} {7}", ac.WaveUnits, acg.T1T2NUm, Math.Round(acg.Data.TLMS, 0),
                    Math.Round(acg.Data.AP, 0), Math.Round(acg.Data.AK, 0), apSuffix, akSuffix, "ацп");

                zc.IsWarningVisible = acg.Data.IsExeedMaxAcp;
            }

            // When the config flag is on, the whole-wave overflow check replaces the result from
            // the calculation window.
            if (acg?.WaveData != null
                && Reg3Config.Instance.AcousticAdcWarningForWholeWave)
            {
                zc.IsWarningVisible = IsExeedMaxAcp(acg.WaveData);
            }

            zc.StatusText = info;
        }


        /// <summary>
        /// Shows a record directly, without calling CalcAcParams and without changing PrevWaves; a
        /// missing record shows a zero wave of WaveLengthChannel samples.
        /// </summary>
        public void DrawWaves(OneStepRecord r)
        {
            foreach (var ac in Planshet.Acoustics)
            {
                var c = GetControlForAc(ac);
                if (c != null)
                {
                    if (r != null && r.AcData.ContainsKey(ac.Name))
                    {
                        var d = r.AcData[ac.Name];

                        float[] arr = d.Select(u => (float)(short)u).ToArray();

                        c.SetData(arr);
                    }
                    else
                    {
                        c.SetData(new float[ac.WaveLengthChannel]);
                    }

                    UpdateCursor(c);
                }
            }
        }

        /// <summary>
        /// CalcAcParams decrements this down to 0; OnSelectionChanged resets it to 10.
        /// </summary>
        public int SkipAutoWindow { get; set; } = 10;

        /// <summary>
        /// nn counts only controls that have a window selection, in the order wavesData enumerates,
        /// so the first such window uses BlockTime1 and is numbered 1, and the second uses
        /// BlockTime2.
        /// </summary>
        public void CalcAcParams(Dictionary<Acoustic, float[]> wavesData, Dictionary<string, double> ch, bool drawWindowInfo = true)
        {
            List<CalcAcParamsData> data = new List<CalcAcParamsData>();



            if (SkipAutoWindow > 0)
                SkipAutoWindow--;

            int nn = 0;
            foreach (var ac in wavesData.Keys)
            {
                var waveControl = GetControlForAc(ac);
                var sel = waveControl?.GetWindowSelection();

                if (waveControl != null && sel != null)
                {
                    nn++;

                    float[] arr = wavesData[ac];
                    {
                        // −1 is passed when blocking is automatic or for any window after the
                        // second.
                        int block = -1;
                        if (BlockingTimeManual)
                        {
                            if (nn == 1)
                                block = (int)BlockTime1;
                            if (nn == 2)
                                block = (int)BlockTime2;
                        }

                        CalcAcParamsData res = new CalcAcParamsData(ac, arr, (int)sel.Value.Item1, (int)sel.Value.Item2, MaxAcValue, (int)Porog, block);


                        var acg = waveControl.AcGraphInfo;
                        if (acg != null)
                        {
                            // The wave is stored even when the calculation fails, so the
                            // whole-wave overflow warning still works.
                            acg.WaveData = arr;

                        }

                        if (res.CalcOK)
                        {
                            if (acg != null)
                            {
                                acg.Data = res;
                                acg.T1T2NUm = nn;
                            }

                            data.Add(res);
                            if (drawWindowInfo)
                            {
                                if (AcousticCursorTEnabled)
                                    SetCostumCursor(waveControl, res.TL, "T1T2", SKColors.Green);
                                else
                                    SetCostumCursor(waveControl, 0, "T1T2", SKColors.Green);

// 0 если не нужен курсор
                                if (AcousticCursorAPEnabled)
                                    SetCostumCursor(waveControl, res.TP, "TP", SKColors.Gray);
                                else
                                    SetCostumCursor(waveControl, 0, "TP", SKColors.Gray);

                                if (AcousticCursorAKEnabled)
                                    SetCostumCursor(waveControl, res.TA, "TA", SKColors.Red);
                                else
                                    SetCostumCursor(waveControl, 0, "TA", SKColors.Red);
                            }
                        }
                        else
                        {
                            // A failed calculation zeroes all three cursors and clears the result,
                            // so UpdateCursor drops the T and A text and its warning.
                            if (drawWindowInfo)
                            {
                                SetCostumCursor(waveControl, 0, "T1T2", SKColors.Green);
                                SetCostumCursor(waveControl, 0, "TA", SKColors.Red);
                                SetCostumCursor(waveControl, 0, "TP", SKColors.Red);
                            }

                            if (acg != null)
                            {
                                acg.Data = null;
                            }
                        }


                        UpdateCursor(waveControl);
                    }
                }
            }

            // Every derived value starts as NaN, and these NaNs are what reach the channels when
            // there are not exactly two results.
            double b = (double)Base;

            double dTlMS = double.NaN;

            double dap = double.NaN;

            double d1 = double.NaN;
            double d2 = double.NaN;

            double ak = double.NaN;
            double tlms = double.NaN;
            double ap = double.NaN;

            double ak2 = double.NaN;
            double tlms2 = double.NaN;
            double ap2 = double.NaN;

            CurrentAlpha = double.NaN;

            // One result, or three, produces no derived values at all.
            if (data.Count == 2)
            {
                {
                    // Both amplitude ratios are scaled by 20/Base; for example, Base 0.5 with AK
                    // values of 1000 and 100 gives 40·log10(10) = 40. A Base of 0 gives infinity
                    // or NaN rather than an exception, because the math is done in double.
                    if (data[0].AP > 0 && data[1].AP > 0)
                        dap = (20 / b) * Math.Log10(data[0].AP / data[1].AP);

                    if (data[0].AK > 0 && data[1].AK > 0)
                        CurrentAlpha = (20 / b) * Math.Log10(data[0].AK / data[1].AK);
                }
                {
                    // Absolute travel-time difference per unit of Base; for example, TLMS values
                    // of 400 and 350 with Base 0.5 give 100.
                    dTlMS = Math.Abs(data[0].TLMS - data[1].TLMS) / b;

                    tlms = data[0].TLMS;
                    tlms2 = data[1].TLMS;


                    d1 = CalcD(data[0].AP, MaxAcValue);
                    d2 = CalcD(data[1].AP, MaxAcValue);
                }



                ak = data[0].AK;
                ap = data[0].AP;

                ak2 = data[1].AK;
                ap2 = data[1].AP;

                if (drawWindowInfo)
                {
                    dTValue = "ΔT = " + Math.Round(dTlMS, 0).ToString() + " мкс/м";
                    AKValue = "αK = " + CurrentAlpha.ToString("0.00") + " дБ/м";
                }

                CurrentCalcAcParamsData = data;
            }
            else
            {
                if (drawWindowInfo)
                {
                    dTValue = "";
                    AKValue = "";
                }

                CurrentCalcAcParamsData = null;
            }

            // All keys are written whenever a dictionary is given, including NaN values, so values
            // from an earlier packet are always overwritten.
            if (ch != null)
            {
                ch["k_ac_t1"] = tlms;
                ch["k_ac_t2"] = tlms2;
                ch["k_ac_dt"] = dTlMS;

                ch["k_ac_ak1"] = ak;
                ch["k_ac_ak2"] = ak2;

                ch["k_ac_ak"] = CurrentAlpha;

                ch["k_ac_ap1"] = ap;
                ch["k_ac_dp1"] = d1;
                ch["k_ac_ap2"] = ap2;
                ch["k_ac_dp2"] = d2;
                ch["k_ac_ap"] = dap;
            }
        }


        public async Task OnWellDSelected(int selectedD)
        {
            // selectedD is divided by 1000 before Calc, and the same scaled value is saved to the
            // config only after the user confirms.
            CalcAcWinsParamsRes[] res = Planshet.AcWinsParams.Calc(selectedD / 1000.0);

            System.Text.StringBuilder s = new System.Text.StringBuilder("Результат расчета:\r\n\n");

            for (int i = 0; i < res.Length; i++)
            {
                s.AppendLine("Wave" + (i + 1) + "");
                s.AppendLine("Начало окна по колонне: " + ((int)res[i].Wave_T1).ToString() + " мкс");
                s.AppendLine("Конец окна по колонне:  " + ((int)res[i].Wave_T2).ToString() + " мкс");
                s.AppendLine();
            }


            bool r = await GlobalUI.UI.ShowQuestionMessageBoxAsync(s.ToString() + "Установить окна?", "Вычисление окон по колонне");

            if (!r)
                return;

            Reg3Config.Instance.CurrentDWell_M = (decimal)selectedD / 1000;
            Reg3Config.Save();


            // Only the first two acoustics are set, limited by both the acoustic count and the
            // result count.
            for (int i = 0; i < 2; i++)
            {
                if (i < Planshet.Acoustics.Count && i < res.Length)
                {
                    Acoustic a = Planshet.Acoustics[i];
                    CalcAcWinsParamsRes wr = res[i];
                    IAcousticControl c = GetControlForAc(a);
                    if (c != null)
                    {
                        // Converts each time to a sample position, reversing UpdateCursor's
                        // c·Delta + WaveStartMks; for example, T1 300, start 100 and Delta 2 give
                        // 100.
                        double v1 = (wr.Wave_T1 - a.WaveStartMks) / (double)a.Delta;
                        double v2 = (wr.Wave_T2 - a.WaveStartMks) / (double)a.Delta;

                        c.SetWindowsSelection(v1, v2);
                    }
                }
            }

            SaveSelections();

            if (PrevWaves != null)
                CalcAcParams(PrevWaves, null, true);
        }

        /// <summary>
        /// Turns capture off first so no frames are added while the report is built.
        /// </summary>
        public async Task EndAnalize()
        {
            IsAnalize = false;

            string s = "";

            if (AnalizeData.Count > 0)
            {
                foreach (var ac in Planshet.Acoustics)
                {
                    var c = GetControlForAc(ac);
                    if (c != null)
                    {
                        var win = c.GetAnalizeSelection();
                        if (win.HasValue)
                        {
                            int v1 = (int)Math.Min(win.Value.Item1, win.Value.Item2),
                                v2 = (int)Math.Max(win.Value.Item1, win.Value.Item2);

                            // Ranges narrower than 5 samples are skipped and add nothing to the
                            // report.
                            if (v2 - v1 >= 5)
                            {
                                float max = float.MinValue;
                                double alpha = double.NaN;
                                long depth = 0;
                                foreach (var f in AnalizeData)
                                {
                                    if (f.Name == ac.Name)
                                    {
                                        // Finds the largest signed sample in [v1, v2) across this
                                        // acoustic's frames and keeps the depth and alpha of the
                                        // first frame that reached it. If no frame matches, max
                                        // stays float.MinValue, depth 0 and alpha NaN.
                                        for (int i = v1; i < v2; i++)
                                        {
                                            if (i >= 0 && i < f.Data.Length)
                                            {
                                                if (f.Data[i] > max)
                                                {
                                                    max = f.Data[i];
                                                    depth = f.Depth;
                                                    alpha = f.Alpha;
                                                }
                                            }

                                        }
                                    }
                                }

                                if (s != "")
                                    s += "\r\n\n";


                                s += StringExtentions.Loc("Result for wave '", "Данные по волне '", null) + ac.Name;
                                s += "':\r\n" + StringExtentions.Loc("Max value: ", "Максимальное значение: ", null) + max.ToString() + StringExtentions.Loc(" on depth ", " на глубине ", null);
                                s += (depth / 100f).ToString() + " м ";

                                bool isA = AnalizeType == 0;

                                double dLeveL = 0;

                                double adc = MaxAcValue;

                                double l1 = Planshet.AcWinsParams.L1;

                                // For example, adc 8192 and L1 0 give 8192, while L1 2 gives
                                // 8192/10^0.35 ≈ 3659.
                                double max1 = adc / (Math.Pow(10, 3.5 * l1 / 20));

                                if (isA)
                                {
                                    s += ", A = " + alpha.ToString("0.00");
                                    double d = 20 * Math.Log10(adc / max);
                                    // Type 0 replaces the measured maximum with a level derived
                                    // from the frame's alpha and the measured dB below full scale;
                                    // the threshold is then max1/16.
                                    max = (float)(adc / (Math.Pow(10, (alpha - d * l1) / 20))/(Math.Pow(10, 3.5 * l1 / 20)));
                                    dLeveL = max1 / 16;
                                }
                                else
                                {
                                    // Other types suggest adc/200 as the threshold; for example,
                                    // 8192 gives 40.96, shown rounded as 41.
                                    dLeveL = adc / 200;
                                }

                                if (Registrator.CurrentConnected)
                                {
                                    // The recommended gain scales the current gain by max1/max;
                                    // for example, 3659/1830 with gain 2 gives about 4.
                                    float dd = (float)max1 / max;
                                    float gg = (float)Registrator.Current.CurrentAcGain;
                                    float gg2 = gg * dd;

                                    s += "\r\n" + StringExtentions.Loc("Current gain: ", "Текущее усиление: ", null) + gg.ToString("0.00");
                                    s += "\r\n" + StringExtentions.Loc("Recomended gain: ", "Рекомендуемое усиление: ", null) + gg2.ToString("0.00");
                                    s += "\r\n" + StringExtentions.Loc("Recomended threshold: ", "Рекомендуемый порог: ", null) + Math.Round(dLeveL).ToString();
                                }
                            }
                        }
                    }
                }
            }

            if (s.Length > 0)
                await GlobalUI.UI.ShowMessageBoxAsync(s, "Анализ");
            else
                await GlobalUI.UI.ShowWarningMessageBoxAsync(StringExtentions.Loc("Diapasons not selected or no data", "Не выбраны диапазоны, либо нет данных", null), "Анализ");

            // The analysis ranges stay on screen until the message has been dismissed.
            SetAnalieBox(false);

        }

        /// <summary>
        /// Old frames are cleared before capture is switched on, so the next report covers only
        /// this run.
        /// </summary>
        public void StartAnalize()
        {
            AnalizeData.Clear();
            SetAnalieBox(true);

            IsAnalize = true;
        }

        public int AnalizeType
        {
            get { return _AnalizeType; }
            set
            {
                _AnalizeType = value;
                OnPropertyChanged(nameof(AnalizeType));
            }
        }

        int _AnalizeType;

        /// <summary>
        /// Turning the boxes on disables normal selection. The range starts at the saved window
        /// start, or at 0 when start equals end.
        /// </summary>
        void SetAnalieBox(bool on)
        {
            foreach (var ac in Planshet.Acoustics)
            {
                var c = GetControlForAc(ac);
                if (c != null)
                {
                    if (on)
                    {
                        c.SelectionsEnabled = false;
                        int v1 = 0;
                        int v2 = ac.WaveLengthChannel;

                        if (ac.WindowStart != ac.WindowEnd)
                            v1 = ac.WindowStart;

                        // w is one third of the span to the wave end. Type 0 uses the saved
                        // window, type 2 the middle third, type 3 the last third, and any other
                        // value the first third; for example, length 300 with no window and type 2
                        // gives 100 to 200.
                        int w = (v2 - v1) / 3;
                        switch (AnalizeType)
                        {
                            case 0:
                                w = ac.WindowEnd - v1;
                                break;
                            case 2:
                                v1 += w;
                                break;
                            case 3:
                                v1 += w * 2;
                                break;
                        }
                        c.SetAnalizeSelection(v1, v1 + w);

                    }
                    else
                    {
                        c.SelectionsEnabled = true;
                        c.RemoveAnalizeSelection();
                    }
                }
            }
        }




    }
}

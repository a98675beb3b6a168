/*
 * Adapts one recording device's plugin to the host: it rewrites each incoming data block with a
 * spectrum computed from the stored wave, scales that wave by the latest "$pik$" value, and feeds
 * the side panel with channel data. Activate makes the instance the static Active one and wires
 * the movement detector, whose start and stop events switch the time diagram when recording by
 * time. Device commands go out through SendCmd, including one sent automatically from the static
 * constructor's global command handler. Per-mode parameters are stored as XML files under the user
 * device settings path.
 */
using Brideno;
using Brideno.Registration;
using BridenoMath;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Zas_TSH_OPV : BasePlugin, INotifyPropertyChanged
    {
        /// <summary>
        /// Last activated instance; the static command handler sends through it and does nothing
        /// while it is null.
        /// </summary>
        public static Zas_TSH_OPV Active;

        /// <summary>
        /// Raised when another instance becomes Active, so the gain controls rebind to it.
        /// </summary>
        public static event EventHandler ActivePropertyChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        decimal akGainValue = 10;
        /// <summary>
        /// AK gain shown by the gain controls (10..640); SetParams sends it as code 2560 / gain.
        /// </summary>
        public decimal AkGainVAlue
        {
            get { return akGainValue; }
            set
            {
                if (akGainValue == value)
                    return;
                akGainValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AkGainVAlue)));
            }
        }

        public void SetParams()
        {
            // Integer division result is capped at 255, so gain 10 gives 256 and is sent as 255,
            // while gain 640 gives 4.
            int code = (int)(2560 / AkGainVAlue);
            if (code > 255)
                code = 255;
            SendCmd(new Zas_TSH_Cmd(6, code));
        }

        public static string CurrentModeName { get; set; }

        public void SetMode(string modeName)
        {
            ApplyFormIfNeed(modeName);
        }
        void ApplyFormIfNeed(string formName)
        {
            // Nothing happens when no form has this name or when it is already current, so
            // repeated calls don't resend the planshet.
            var form = PlanshetForms.Load(Planshet).Forms.FirstOrDefault(x => x.Name == formName);
            if (form == null)
                return;
            if (Planshet.CurrentForm == formName)
                return;
            form.Apply(Planshet);
            SendNewPlanshet(Planshet);
        }
        string GetFilePath(string name)
        {
            // For a mode named X the file is "1.0_Zas_" plus the normalized name plus
            // "_params.txt".
            return Path.Combine(RegPaths.UserDeviceSettingsPath, "1.0_Zas_" + name.NormalizeFileName() + "_" + "params" + ".txt");
        }

        public Zas_TSH_OPV_Params LoadParams(string modeName)
        {
            var fullFileName = GetFilePath(modeName);
            // A missing or unreadable file yields default parameters instead of an exception.
            if (!File.Exists(fullFileName))
                return new Zas_TSH_OPV_Params();
            try
            {
                return XmlSerrializedObject.FromFile<Zas_TSH_OPV_Params>(fullFileName);
            }
            catch
            {
                return new Zas_TSH_OPV_Params();
            }
        }

        public void SaveParams(Zas_TSH_OPV_Params prm, string name)
        {
            prm.Save(GetFilePath(name));
        }

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Active = this;
            ActivePropertyChanged?.Invoke(this, EventArgs.Empty);
            // Replaces the detector created by the field initializer, which has no handlers, with
            // one subscribed to both movement events.
            movementDetector = new MovementDetector();
            movementDetector.StartMoving += OnStartMoving;
            movementDetector.StopMoving += OnStopMoving;
        }

        /// <summary>
        /// Static, so every instance shares one recording mode.
        /// </summary>
        private static ZasRecMode recMode;
        public ZasRecMode RecMode
        {
            get { return recMode; }
            set
            {
                recMode = value;
                SetTimeDiagram();
            }
        }

        private void SetTimeDiagram()
        {
            // Free mode switches the time diagram off and sets registration-by-time mode 0; any
            // other mode sets mode 2 stretched to depth and turns the diagram on only while not
            // moving.
            if (RecMode == ZasRecMode.Free)
            {
                if (TimeDiagram.Active != null)
                    TimeDiagram.Active.OnOff(false);
                Reg3Config.Instance.RegByTimeMode = (RegByTimeMode)0;
                return;
            }
            if (!isMoving && TimeDiagram.Active != null)
                TimeDiagram.Active.OnOff(true);
            Reg3Config.Instance.RegByTimeMode = (RegByTimeMode)2;
            Reg3Config.Instance.RegByTimeStretchToDepth = true;
        }

        MovementDetector movementDetector = new MovementDetector();
        bool isMoving;
        private void OnStopMoving(object sender, EventArgs e)
        {
            isMoving = false;
            if (TimeDiagram.Active == null)
                return;
            // Stopping turns the diagram back on only in Time mode, whereas starting to move
            // always turns it off.
            if (RecMode != ZasRecMode.Time)
                return;
            TimeDiagram.Active.OnOff(true);
        }

        private void OnStartMoving(object sender, EventArgs e)
        {
            isMoving = true;
            if (TimeDiagram.Active == null)
                return;
            TimeDiagram.Active.OnOff(false);
        }

        /// <summary>
        /// Static and replaced on each call, so data goes only to the most recently created panel.
        /// </summary>
        static Zas_TSH_OPV_Control sidePanel;
        public override object GetSidePanelControl()
        {
            sidePanel = new Zas_TSH_OPV_Control();
            return sidePanel;
        }

        static double[] CalcSpectrum(ushort[] wave)
        {
            // Samples are reinterpreted as signed 16-bit before the transform.
            var re = wave.Select(x => (short)x).Select(v => (double)v).ToArray();
            var result = new double[2048];
            var im = new double[2048];
            Complex.FFT(1, 11, re, im);
            for (int index = 0; index < 2048; index++)
                result[index] = Math.Sqrt(re[index] * re[index] + im[index] * im[index]);
            return result;
        }
        void WriteClipped(ushort[] target, double[] values, int offset)
        {
            // Bins 1 to 2047 land at offset+1 onward as absolute values clipped to 32767; slot
            // offset itself is left untouched.
            for (int index = 1; index < 2048; index++)
            {
                double value = Math.Abs(values[index]);
                if (!(value <= 32767))
                    value = 32767;
                target[index + offset] = (ushort)value;
            }
        }
        void WriteAsFloats(ushort[] target, double[] values, int offset, int count)
        {
            var stream = new MemoryStream(); var writer = new BinaryWriter(stream);
            var reader = new BinaryReader(stream);
            // Each value is divided by 100 and written as a 4-byte float, then read back as two
            // 16-bit words, so count values fill count*2 slots, for example 1024 values fill 20000
            // to 22047.
            for (int index = 0; index < count; index++)
                writer.Write((float)(values[index] / 100.0));

            stream.Position = 0;
            for (int index = 0; index < count * 2; index++)
            {
                ushort word = reader.ReadUInt16();
                target[index + offset] = word;
            }
        }
        void ScaleWave(ushort[] data, string name)
        {
            var acoustic = Planshet.Acoustics.FirstOrDefault(x => x.Name == name);
            if (acoustic == null)
                return;
            // WaveStartChannel is 1-based; the range is skipped entirely if it would run past the
            // array.
            var start = acoustic.WaveStartChannel - 1;
            var end = start + acoustic.WaveLengthChannel;
            if (data.Length <= end)
                return;
            for (int index = start; index < end; index++)
            {
                var scaled = (short)data[index] * pikFactor;
                // Multiplying by a pikFactor of 2 turns sample 1000 into 2000; results are cast
                // back through short to ushort.
                data[index] = (ushort)((short)scaled);
            }
        }
        double pikFactor = 1;
        void UpdatePikFactor(OneStepRecord record)
        {
            var key = "$pik$";
            if (!record.CurvesData.ContainsKey(key))
                return;
            if (double.IsNaN(record.CurvesData[key]))
                return;
            // Keeps the previous factor when "$pik$" is absent or NaN, so the last valid value
            // stays in effect.
            pikFactor = record.CurvesData[key];
        }

        public override void CurvesCalculated(OneStepRecord data)
        {
            UpdatePikFactor(data);
        }

        public override void CurvesCalcByTime(OneStepRecord data)
        {
            UpdatePikFactor(data);
        }

        public override void RegDataReceived(RegData raw)
        {
            if (raw.IsOscData)
                return;
            if (raw.DataB.Length < 17066)
                return;
            if (!raw.HasNewData)
                return;

            // Copies into a fixed 30000-slot buffer, dropping anything beyond it, so the fixed
            // offsets below always fit.
            var data = new ushort[30000];
            for (int index = 0; index < raw.DataB.Length; index++)
            {
                if (index >= data.Length)
                    continue;
                data[index] = raw.DataB[index];
            }

            var wave = new ushort[2048];
            for (int index = 0; index < 2048; index++)
                wave[index] = raw.DataB[index + 32];

            // The low 4 bits give the power-of-two divider, for example 3 gives 8, and from and to
            // are forced even within 0 to 1022.
            int shift = data[16041] & 15;
            int from = data[16038] & 1022;
            int to = data[16039] & 1022;
            int divider = (int)Math.Pow(2.0, shift);
            double[] spectrum = CalcSpectrum(wave);
            int offset = 16043;

            double spectrumSum = 0;
            double levelSum = 0;
            var levels = new double[1024];
            // Levels are read from 16043 onward starting at the band's first slot, and are stored
            // before the next loop overwrites those same slots.
            for (int index = from; index < to; index++)
            {
                int position = index + offset;
                spectrumSum += spectrum[index + 1];
                // With divider 8, a stored word of 800 gives level 100.
                double level = (double)data[position - from] / (double)divider;
                levelSum += level;
                levels[index] = level;
            }
            // Scales the spectrum so that, summed over the band, it matches the device levels;
            // outside the band the scaled spectrum is written, and inside it the levels
            // themselves.
            double scale = levelSum / spectrumSum;

            var values = new double[1024];
            for (int index = 0; index < 1024; index++)
            {
                int position = index + offset;
                double value = spectrum[index + 1] * scale;
                if (index >= from && index < to)
                    value = levels[index];
                data[position] = (ushort)value;
                values[index] = value;
            }

            // Raw spectrum, raw spectrum as floats and the merged values as floats are written to
            // fixed areas before the wave is scaled and the block replaces the received one.
            WriteClipped(data, spectrum, 18000);
            WriteAsFloats(data, spectrum, 20000, 1024);
            WriteAsFloats(data, values, 25000, 1024);
            ScaleWave(data, "1+");
            raw.DataB = data;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            movementDetector.SetDepth(data.DepthCM, data.Time);
            if (!raw.HasNewData)
                return;
            // Stores the depth change since the last new block, for example 1500 then 1520 gives
            // 20; the first block measures from zero.
            Brideno.Utils.Set(data.Chanels, "depth_calcd", (double)Math.Abs(raw.TrueDepth - lastDepth));
            lastDepth = raw.TrueDepth;
            if (data.Chanels.ContainsKey("$pik$") && sidePanel != null)
                sidePanel.SetPIK(data.Chanels["$pik$"]);
            if (sidePanel != null)
                sidePanel.SetData(data);
        }

        private int lastDepth;

        public override void StartRecord()
        {
            if (sidePanel != null)
                sidePanel.RecMode(true);
        }

        public override void StopRecord()
        {
            if (sidePanel != null)
                sidePanel.RecMode(false);
        }

        public void SendCmd(params Zas_TSH_Cmd[] cmds)
        {
            var commands = cmds;
            string text = "Command ";
            for (int index = 0; index < commands.Length; index++)
            {
                var command = commands[index];
                text += (index > 0 ? "; " : "") + command;
            }

            // Text is "Command " followed by the commands joined with "; ".
            Registrator.SendRegComand(new RegCommand(text), null);
        }


        static Zas_TSH_OPV()
        {
            // Subscribed once per type; a type-2 command whose parameter is exactly two zero
            // decimals makes the active instance send command 1 with value 0.
            Registrator.GlobalRegComand += (sender, args) =>
            {
                if (Active == null)
                    return;
                if (args.Command.CommandType != (RegCommandType)2)
                    return;
                var values = args.Command.Param as decimal[];
                if (values == null)
                    return;
                if (values.Length != 2)
                    return;
                if (values[0] != 0)
                    return;
                if (values[1] != 0)
                    return;
                Zas_TSH_Cmd command = new Zas_TSH_Cmd(1, 0);
                Active.SendCmd(command);
            };
        }
    }
}

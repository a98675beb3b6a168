/*
 * Bridges a spectrometer tool into the registration pipeline. Each new raw frame's two 128-channel
 * spectra go through an SGK1024Processing object, and calibrated and normalised spectra are
 * written back into the same word buffer. Separate callbacks copy accumulated spectra and the
 * derived channel values into records. Roughly every 1.1 minutes a control command is computed
 * and, when the on-screen control allows it, sent to the device. Nothing is processed until
 * StartRegistring has created the processor. Buffer positions come from the offset fields, which
 * Activate may override.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class KaskadSgk1024 : KaskadDllBase
    {
        public override int ToolAdress
        {
            get
            {
                return 43008;
            }
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            base.ClsName = "KaskadSgk1024";

            // The clsname argument replaces the default class name only when its lower-cased value
            // ends in that same suffix.
            if (base.ArgParams.ContainsKey("clsname") && base.ArgParams["clsname"].ToLower().EndsWith("clsname"))
            {
                base.ClsName = base.ArgParams["clsname"].Trim();
            }

            // Each numeric option overrides its field default only when it is present and parses
            // as an int; otherwise the default stays.
            int calibratedOffsetArg;
            if (base.ArgParams.ContainsKey("CalibratedOffset") && int.TryParse(base.ArgParams["CalibratedOffset"], out calibratedOffsetArg))
            {
                this.calibratedOffset = calibratedOffsetArg;
            }
            int inputOffsetArg;
            if (base.ArgParams.ContainsKey("InputOffset") && int.TryParse(base.ArgParams["InputOffset"], out inputOffsetArg))
            {
                this.inputOffset = inputOffsetArg;
            }
            int dataOffsetArg;
            if (base.ArgParams.ContainsKey("DataOffset") && int.TryParse(base.ArgParams["DataOffset"], out dataOffsetArg))
            {
                this.dataOffset = dataOffsetArg;
            }
            int inputAddress;
            if (base.ArgParams.ContainsKey("InputAddress") && int.TryParse(base.ArgParams["InputAddress"], out inputAddress))
            {
                // InputAddress is read after InputOffset, so it wins when both are given. The +1
                // matches the one-based reading in RegDataReceived: address 9199 gives inputOffset
                // 9200, and reading starts at DataB[9199].
                this.inputOffset = inputAddress + 1;
            }
        }

        public string ClbFile
        {
            get
            {
                // Both branches join the constants path and the class name, once with Path.Combine
                // and once with a literal slash.
                string text = Path.Combine(RegPaths.ConstPath, base.ClsName);
                if (File.Exists(text))
                {
                    return text;
                }
                return RegPaths.ConstPath + "/" + base.ClsName;
            }
        }

        public override object GetControl(object param)
        {
            // Each call creates a new control and replaces the reference that RegDataReceived
            // checks before sending commands.
            this.sgkControl = new KaskadSGK1024Control();
            return this.sgkControl;
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
            string text = base.Planshet.PriborNumber.GetNumber("Обработка_спектров");
            try
            {
                int serialNumber;
                // A processor is created only if the number parses and the calibration file
                // exists. If either check fails, no new processor is made. Exceptions from the
                // constructor are shown in a message box instead of being thrown.
                if (int.TryParse(text, out serialNumber))
                {
                    if (File.Exists(this.ClbFile))
                    {
                        this.processing = new SGK1024ProcessingAm(this.ClbFile, serialNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Not initialised dll " + ex.Message, "Обработка_спектров", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Restarts the command interval, so the first command is computed no sooner than 1.1
            // minutes after registration starts.
            this.lastCommandTime = DateTime.Now;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (this.processing != null)
            {
                // The frame result is cast to SGK1024Params. The eight result fields and two
                // calibration coefficients are then stored as the named double channels.
                SGK1024Params sgk1024Params = (SGK1024Params)this.processing.CalcFrame();
                Utils.Set(data.Chanels, "Интенсивность_калия", (double)sgk1024Params.инт_калий);
                Utils.Set(data.Chanels, "Массовое_содержание_калия", (double)sgk1024Params.мас_калий);
                Utils.Set(data.Chanels, "Интенсивность_урана", (double)sgk1024Params.инт_уран);
                Utils.Set(data.Chanels, "Массовое_содержание_урана", (double)sgk1024Params.мас_уран);
                Utils.Set(data.Chanels, "Интенсивность_тория", (double)sgk1024Params.инт_торий);
                Utils.Set(data.Chanels, "Массовое_содержание_тория", (double)sgk1024Params.мас_торий);
                Utils.Set(data.Chanels, "Востановленная_гамма_активность", (double)sgk1024Params.вост_гамм_акт);
                Utils.Set(data.Chanels, "Интегральная_гамма_активность", (double)sgk1024Params.инт_гам_акт);
                Utils.Set(data.Chanels, "ИАТОРИЙ", (double)this.processing.mAClbrACoef);
                Utils.Set(data.Chanels, "ИАУРАН", (double)this.processing.mAClbrBCoef);
            }
        }

        public override void SkDataReceived(OneStepRecord data)
        {
            if (this.processing != null)
            {
                // Accumulation time in seconds is the frame count times the device cycle in
                // milliseconds divided by 1000. For example, 60 frames at 1000 ms gives 60 s.
                Utils.Set(data.Chanels, "Время_накопления_сек", (double)this.processing.SkCount * (double)base.PriborConfig.DeviceCicle / 1000.0);
                if (data.FloatArray.ContainsKey("Отдельный_спектр") && data.FloatArray.ContainsKey("Накопительный_спектр"))
                {
                    float[] singleSpectrum = data.FloatArray["Отдельный_спектр"];
                    float[] accumulatedSpectrum = data.FloatArray["Накопительный_спектр"];
                    // The processor's spectra are copied into the record's arrays only when their
                    // lengths match exactly. A size mismatch leaves that array untouched.
                    if (singleSpectrum.Length == this.processing.FSoftSpector_SK.Length)
                    {
                        this.processing.FSoftSpector_SK.CopyTo(singleSpectrum, 0);
                    }
                    if (accumulatedSpectrum.Length == this.processing.FFullSpector_SK.Length)
                    {
                        this.processing.FFullSpector_SK.CopyTo(accumulatedSpectrum, 0);
                    }
                }
                // The frame counter is reset after every record, so each record covers only the
                // frames since the previous one.
                this.processing.ResetSK();
            }
        }

        private ushort[] ToUShortArray(float[] a)
        {
            // Zero and negative counts become 0. Positive values are truncated toward zero.
            return a.Select(s => s <= 0f ? (ushort)0 : (ushort)s).ToArray();
        }

        private static ushort MapCommand(ushort a)
        {
            // Only the top twelve bits are compared, and the low four bits are kept. For example,
            // 44099 matches 44096 with low bits 3 and becomes 43024 | 3 = 43027. Values that match
            // neither pattern pass through unchanged.
            if ((a & 65520) == 44096)
            {
                a = (ushort)(43024 | (a & 15));
            }
            else if ((a & 65520) == 44160)
            {
                a = (ushort)(43040 | (a & 15));
            }
            return a;
        }

        public static void SendCmd(ushort cmd)
        {
            cmd = KaskadSgk1024.MapCommand(cmd);
            // An active assembler plugin takes priority. Otherwise the command is queued on a
            // VulcanRegistrator as "AddToCmdSeq_" plus its decimal value. With neither present,
            // the command is dropped.
            if (KaskadAsmUniversal.ActivePlugin != null)
            {
                KaskadAsmUniversal.ActivePlugin.SendAsmToVulcan(cmd);
                return;
            }
            if (Registrator.Current is VulcanRegistrator)
            {
                ((VulcanRegistrator)Registrator.Current).PerformComand(new RegCommand("AddToCmdSeq_" + cmd.ToString()), null);
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            if (this.processing != null && raw.HasNewData)
            {
                int[] lowSpectrum = new int[128];
                int[] highSpectrum = new int[128];
                for (int i = 0; i < 128; i++)
                {
                    // Input positions are one-based. The low spectrum occupies the 128 words
                    // starting at DataB[inputOffset-1], and the high spectrum the next 128. Each
                    // word is passed through LIS.Swap first.
                    lowSpectrum[i] = LIS.Swap(raw.DataB[(this.inputOffset + i) - 1]);
                    highSpectrum[i] = LIS.Swap(raw.DataB[this.inputOffset + i + 128 - 1]);
                }
                this.processing.SetSpecrt(lowSpectrum, highSpectrum);
                // The frame count goes in the word just before the calibrated block. With the
                // default of 18000, that is DataB[17999], then the low spectrum at 18000–18127 and
                // the high spectrum at 18128–18255.
                raw.DataB[this.calibratedOffset - 1] = (ushort)this.processing.SkCount;
                this.processing.Preparation();
                this.processing.Shift();
                this.processing.AddSKData();
                for (int j = 0; j < 128; j++)
                {
                    // Calibrated spectra are read after Shift and AddSKData but before Normalize.
                    raw.DataB[j + this.calibratedOffset] = this.ToUShortArray(this.processing.mAClbrLowSpector)[j];
                    raw.DataB[j + this.calibratedOffset + 128] = this.ToUShortArray(this.processing.mAClbrHighSpector)[j];
                }
                // Normalize receives the device cycle converted to seconds. The soft and full
                // spectra read afterwards go to the output block, which is 19000–19255 by default.
                this.processing.Normalize(base.PriborConfig.DeviceCicle / 1000.0);
                for (int k = 0; k < 128; k++)
                {
                    raw.DataB[k + this.outputOffset] = this.ToUShortArray(this.processing.FSoftSpector)[k];
                    raw.DataB[k + this.outputOffset + 128] = this.ToUShortArray(this.processing.FFullSpector)[k];
                }
                // On the frame when 1.1 minutes have passed, a command is computed and the
                // accumulators are reset instead of accumulating that frame. The shown text is the
                // hex form of the command before MapCommand remaps it.
                if ((DateTime.Now - this.lastCommandTime).TotalMinutes >= 1.1)
                {
                    this.processing.CalcAccum();
                    ushort command = this.processing.ReturnCommand();
                    string text = Convert.ToString(command, 16);
                    // A nonzero command is sent only when a live, undisposed control exists with
                    // automatic control checked. The accumulators are reset either way.
                    if (command != 0 && this.sgkControl != null && !this.sgkControl.IsDisposed && this.sgkControl.AutoControlChecked)
                    {
                        KaskadSgk1024.SendCmd(command);
                        this.sgkControl.SetCmdText(text);
                    }
                    this.processing.ResetAccum();
                    this.lastCommandTime = DateTime.Now;
                }
                else
                {
                    this.processing.AccumSpecs();
                }
            }
        }

        private KaskadSGK1024Control sgkControl;

        /// <summary>
        /// Stays null until StartRegistring succeeds, and every data callback skips its work while
        /// it is null.
        /// </summary>
        private SGK1024Processing processing;

        /// <summary>
        /// Default buffer positions, each replaceable through Activate arguments.
        /// </summary>
        private int calibratedOffset = 18000;

        private int dataOffset = 17000;

        private int inputOffset = 9200;

        private int outputOffset = 19000;

        private DateTime lastCommandTime = DateTime.Now;
    }
}

/*
 * Retunes two detector settings automatically from spectrum data while the control's Auto box is
 * checked. GetControl must run first, because ChannelsCalculated does nothing until the control
 * exists. Each calculation adds a spectral correction to each channel's frequency and keeps the
 * result within the 0..4095 setting range. At most once per three seconds, changed values go to
 * SetFEU, which sends them as a command and records them in the device's command list.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using IGN43Lib;
using LorneLioDlt;
using ValsaRel;
using BeldeDor;

namespace Brideno.Plugins
{
    public class Lornelio_LK_L_complex : BasePlugin
    {
         LornelioLKLComplexControl c;

        /// <summary>
        /// Reset after each adjustment is sent, so it marks the start of the current three-second
        /// hold-off.
        /// </summary>
        private DateTime _startProgramTime = DateTime.Now;

        public override object GetControl(object param)
        {
            c = new LornelioLKLComplexControl();
            return c;

        }


        public override void RegDataReceived(RegData raw)
        {
            raw.Counter = -1; //отменим проверку на синхру

            base.RegDataReceived(raw);
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (c != null)
            {
                if (raw.HasNewData)
                {
                    if (data.FloatArray.ContainsKey("FeuLC") && data.FloatArray.ContainsKey("FeuCA"))
                    {
                        if (data.Chanels.ContainsKey("FeuLC") && data.Chanels.ContainsKey("FeuCA"))
                        {
                            double a = this._ConvertFromDigitalToFreq(data.Chanels["FeuLC"]);
                            double b = this._ConvertFromDigitalToFreq(data.Chanels["FeuCA"]);

                            double fx = a + this._ConvertFromDigitalToFreq(data.FloatArray["FeuLC"], 435d);

                            double fAmp = b + this._ConvertFromDigitalToFreq(data.FloatArray["FeuCA"], 108d);

                            // A corrected value whose setting would fall outside 0..4095 is dropped
                            // and the plain channel frequency is kept instead.
                            if (fx < this._ConvertFromDigitalToFreq(0d) || fx > this._ConvertFromDigitalToFreq(4095d))
                                fx = a;
                            if (fAmp < this._ConvertFromDigitalToFreq(0d) || fAmp > this._ConvertFromDigitalToFreq(4095d))
                                fAmp = b;

                            if (c.Auto_checkBox.Checked && !double.IsNaN(fx) && !double.IsNaN(fAmp))
                            {
                                TimeSpan spawnTime = DateTime.Now - _startProgramTime;

                                if (spawnTime.TotalSeconds > 3)
                                {
                                    // A send happens only when the correction moves either value
                                    // by more than 0.01.
                                    if (Math.Abs(a - fx) > 0.01 || Math.Abs(b - fAmp) > 0.01)
                                    {
                                        SetFEU(fx, fAmp);

                                        _startProgramTime = DateTime.Now;

                                        c.AutoStabStatus_label.Text = "Fx = " + fx.ToString("f2") + ";  F_amp = " +
                                                                      fAmp.ToString("f2");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a 0..4095 setting linearly onto 900..1800, so 0 gives 900 and 4095 gives 1800.
        /// </summary>
        private double _ConvertFromDigitalToFreq(double f)
        {
            return ((f * 900d / 4095d) + 900);
        }
        
        /// <summary>
        /// Returns (base - exact) / (base + exact). Here exact is the spectrum sum just above
        /// neededFreq, and base is the sum just below it less a third of the difference between the
        /// two outer windows. The four windows are each 5% wide and together span 90% to 110% of
        /// neededFreq. The result is 0 when the denominator's magnitude is below 2.
        /// </summary>
        private double _ConvertFromDigitalToFreq(float[] f, double neededFreq)
        {
            double startFreq = 0;
            double endFreq = 0;

            double before = SearchEnvelopeOfSpectrum(f, neededFreq * 0.9, neededFreq * 0.95); 
            double end1 = SearchEnvelopeOfSpectrum(f, neededFreq * 0.95, neededFreq * 1);
            double exact = SearchEnvelopeOfSpectrum(f, neededFreq * 1, neededFreq * 1.05);
            double end2 = SearchEnvelopeOfSpectrum(f, neededFreq * 1.05, neededFreq * 1.10);

            startFreq = end1 - ((before - end2)/3) - exact;
            endFreq = end1 - ((before - end2) / 3) + exact;

            if (Math.Abs(endFreq) < 2)
                return 0;

            return startFreq/endFreq;


        }

        private double SearchEnvelopeOfSpectrum(float[] f, double startFreq, double endFreq)
        {
            double sum = 0;

            // Bounds are truncated and inclusive, so adjacent windows share their edge bin; for
            // 435, bins 413, 435 and 456 each count twice. Indices outside the array are skipped.
            for (int i = (int)startFreq; i <= (int)endFreq; i++)
            {
                if (i >= 0 && i < f.Length)
                {
                    sum += f[i];
                }
            }

            return sum;
        }

        public void SetFEU(double feu1, double feu2)
        {
            int vfeu1 = this._ConvertFromFreqToDig(feu1);
            int vfeu2 = this._ConvertFromFreqToDig(feu2);

            // With settings 500 and 1200 this gives "30500)(41200".
            string cmd = string.Concat(FormatFeuParam(3, vfeu1), ")(", FormatFeuParam(4, vfeu2));

            // The pair is appended to the last table command and sent only when both
            // KaskadAsmUniversal values are set. Otherwise nothing is sent, but the command values
            // below are still recorded.
            if (KaskadAsmUniversal.ActivePlugin != null && KaskadAsmUniversal.LastTableCmd != null)
            {
                Registrator.SendRegComand(
                    new RegCommand(string.Concat(KaskadAsmUniversal.LastTableCmd, ")(", cmd, ")")), this);
            }

            U8BoundCmdItem("ДисФЭУ1", (int)feu1);
            U8BoundCmdItem("ДисФЭУ2", (int)feu2);
        }

        /// <summary>
        /// Sets LastValue on every command with this name whose range contains the value; a value
        /// outside the range leaves LastValue unchanged.
        /// </summary>
        private void U8BoundCmdItem(string cmdName, int val)
        {
            foreach (PriborCommand priborCommand in base.PriborConfig.VulcanCommands)
            {
                if (!(cmdName != priborCommand.CommandName) &&
                    (val >= priborCommand.MinValue && val <= priborCommand.MaxValue))
                {
                    priborCommand.LastValue = new decimal?(val);
                }
            }
        }

        private int _ConvertFromFreqToDig(double f)
        {
           // Inverse of the 900..1800 mapping, truncated toward zero: 1350 gives 2047.
           return (int) (f*4095d/900d - 4095d);
        }

        private string FormatFeuParam(int number, int value)
        {
            return string.Format("{0}{1:0000}", number, value);
        }

        public Lornelio_LK_L_complex()
        {
        }
    }
}

/*
 * Turns each raw block of 2048 samples into a magnitude spectrum and fills Spec channels with
 * window sums over it. It also averages four channels while the depth stays still and publishes
 * those averages once movement starts. RegDataReceived stores the latest spectrum in signal, and
 * ChannelsCalculated2 reads it on the next calculation. The movement detector's events switch
 * between collecting samples and publishing averages. SyvetiaRecInfo is a small task/step record.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    public class SovaS9NoiseBrideno : BasePlugin
    {
        public SovaS9NoiseBrideno() { }
        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            // The base call must come first, because the windows are read from Argument, which it
            // sets.
            base.Activate(argument, plt, cfg);
            specWindows = ZazSpecWindows.GetSpecWindows(Argument);

            // Replaces the detector created by the field initializer, so only this instance gets
            // the handlers.
            movementDetector = new MovementDetector();
            movementDetector.StartMoving += Detector_StartMoving;
            movementDetector.StopMoving += Detector_StopMoving;
        }

        /// <summary>
        /// Stopping drops any collected samples and restarts collection from empty.
        /// </summary>
        private void Detector_StopMoving(object sender, EventArgs e)
        {
            timerOn = false;
            timeData.Clear();
            if (TimeDiagram.Active != null)
            {
                TimeDiagram.Active.OnOff(true);
            }
        }

        /// <summary>
        /// Each non-empty sample list is averaged into BetaVMs under a key built from its channel
        /// name, and the lists are then cleared.
        /// </summary>
        private void Detector_StartMoving(object sender, EventArgs e)
        {
            timerOn = true;
            string[] fars = FAR_NAMES;
            for (int i = 0; i < fars.Length; i++)
            {
                string chname = fars[i];
                if (timeData.ContainsKey(chname))
                {
                    if (timeData[chname].Count <= 0) continue;
                    Utils.Set(BetaVMs, $".1Ã«{chname}", timeData[chname].Average());
                }
            }
            timeData.Clear();
            if (TimeDiagram.Active != null) TimeDiagram.Active.OnOff(false);
        }

        bool timerOn;
        string[] FAR_NAMES = new string[]
        {
            "B011.1",
            "B012.1",
            "B013.1",
            "B009.1"
        };
        /// <summary>
        /// Samples per channel gathered while stationary, keyed by the FAR_NAMES entries.
        /// </summary>
        Dictionary<string, List<double>> timeData = new Dictionary<string, List<double>>();
        /// <summary>
        /// Last published averages, rewritten into every calculated record.
        /// </summary>
        Dictionary<string, double> BetaVMs = new Dictionary<string, double>();
        MovementDetector movementDetector = new MovementDetector();
        ZazSpecWindows[] specWindows = { };
        double[] signal = new double[2048];

        /// <summary>
        /// FFT of order 11 covers 2^11 = 2048 points and gives the magnitude of every bin.
        /// </summary>
        static double[] GetSpectrum(double[] re)
        {
            double[] spectrum = new double[2048];
            double[] im = new double[2048];
            BridenoMath.Complex.FFT(1, 11, re, im);
            for (int i = 0; i < 2048; i++)
                spectrum[i] = Math.Sqrt(re[i] * re[i] + im[i] * im[i]);
            return spectrum;
        }

        public override void ChannelsCalculated2(RegistredData data, RegData raw)
        {
            // The depth is updated first, so any start or stop event fires before this record is
            // accumulated.
            movementDetector.SetDepth(data.DepthCM, data.Time);
            base.ChannelsCalculated(data, raw);

            for (int i = 0; i < specWindows.Length; i++)
            {
                double value = specWindows[i].GetSum(signal, 48.828125);
                Utils.Set(data.Chanels, $"Spec{i + 1}", value);
            }

            foreach (string chname in BetaVMs.Keys)
            {
                Utils.Set(data.Chanels, chname, BetaVMs[chname]);
            }

            // While moving, nothing is collected. Missing or NaN channel values are skipped.
            if (timerOn) return;

            string[] fars = FAR_NAMES;
            for (int i = 0; i < fars.Length; i++)
            {
                string chname = fars[i];
                if (!timeData.ContainsKey(chname)) timeData.Add(chname, new List<double>());
                if (data.Chanels.ContainsKey(chname) == false) continue;
                if (double.IsNaN(data.Chanels[chname])) continue;
                timeData[chname].Add(data.Chanels[chname]);
            }
        }


        public override void RegDataReceived(RegData raw)
        {
            // Blocks shorter than 2144 words are left unchanged apart from the counter.
            raw.Counter = -1;

            if (raw.DataB.Length < 2144) return;

            int n = 2048;
            double[] a = new double[n];

            for (int i = 0; i < n; i++)
            {
                ushort b = raw.DataB[i + 35];
                // Wraps offset-binary to signed, for example 32768 becomes 0 and 0 becomes -32768.
                b -= 32768;
                raw.DataB[i + 35] = b;
                a[i] = (short)b;
            }

            signal = GetSpectrum(a);

            // Header words 0 to 2143 are kept, and spectrum bins 1 to 2047, scaled by 100, go to
            // offsets 3001 to 5047. Bin 0 is not written.
            ushort[] dataSpec = new ushort[6000];
            for (int i = 0; i < 2144; i++)
                dataSpec[i] = raw.DataB[i];
            for (int i = 1; i < n; i++)
                dataSpec[i + 3000] = (ushort)(signal[i] * 100);

            raw.DataB = dataSpec;
        }
    }

    public class SyvetiaRecInfo
    {
        // задача
        private string task;
        public string Task
        {
            get => this.task;
            set
            {
                // Assigning an equal value is a no-op.
                if (this.task == value) return;
                this.task = value;
            }
        }

        // этап
        private string step;
        public string Step
        {
            get => this.step;
            set
            {
                if (this.step == value) return;
                this.step = value;
            }
        }

        // вывод текстового представления
        public override string ToString() => $"{this.Task}/{this.Step}";
    }
}

/*
 * Takes frames from the registration pipeline and keeps a copy of a 4096-sample block from each
 * one, while a background thread recomputes a spectrum from it every 100 ms and finds the
 * strongest bin inside a window taken from the acoustic curve of the same name. RegDataReceived
 * also shifts the samples, writes the clamped spectrum into an enlarged frame buffer and archives
 * 4101 values per new frame while recording. ChannelsCalculated publishes the peak value and its
 * bin index. The sample block, spectrum and peak fields are shared between the receive path and
 * the FFT thread.
 */
using Brideno.Registration;
using ValsaRel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class Mrk_9t : BasePlugin
    {
        Mrk9T_Control control;

        string curveName;

        private bool Registring;
        private ushort[] ushorts;
        private double[] dataFFT;
        private int fftIntegral;
        private double fftIntegralValue;
        private int startRec;
        /// <summary>
        /// Until StartRegistring finds a matching curve, this bound lets the search cover every bin
        /// from 1 to 4095.
        /// </summary>
        private int endRec = 4097;
        private DateTime lastRec = DateTime.Now;
        private int lastCounter;

        private ToolUniversalFormat arch;
        private bool record;

        public override object GetSidePanelControl()
        {
            control = new Mrk9T_Control();
            return control;
        }

        private void CalculateFFT()
        {
            while (Registring)
            {
                Thread.Sleep(100);

                if (ushorts != null && ushorts.Length == 4096)
                {
                    // The array is twice the sample count, so its upper 4096 entries stay zero
                    // when it is passed to FFT with a size of 4096.
                    ushort[] data = new ushort[4096 * 2];

                    ushorts.CopyTo(data, 0);

                    FFT fft = new FFT(data, 4096);

                    dataFFT = new double[fft.A.Length];

                    for (int i = 0; i < dataFFT.Length; i++)
                    {
                        // Each bin's magnitude is taken as |A| + |B| rather than a square root of
                        // squares.
                        dataFFT[i] = Math.Abs(fft.A[i]) + Math.Abs(fft.B[i]);
                    }

                    int maxIndex = 0;
                    double max = double.MinValue;

                    // Bin 0 is never considered. With startRec = 100 and endRec = 500, only bins
                    // 100 to 500 compete; if none qualify, the index stays 0 and the value stays
                    // double.MinValue.
                    for (int i = 1; i < 4096; i++)
                    {
                        if (i < startRec || i > endRec)
                        {
                            continue;
                        }

                        if (Math.Abs(dataFFT[i]) > max)
                        {
                            maxIndex = i;
                            max = dataFFT[i];
                        }
                    }

                    fftIntegralValue = max;

                    fftIntegral = maxIndex;
                }
            }
        }

        public override void StartRegistring()
        {
            Registring = true;

            Thread thread = new Thread(CalculateFFT);

            thread.Start();

            // The window is set after the thread starts, but the thread sleeps 100 ms before its
            // first pass.
            var acoustic = Planshet.Acoustics.FirstOrDefault(a => a.Name == curveName);

            if (acoustic != null)
            {
                startRec = acoustic.StartViewMks;

                endRec = acoustic.EndViewMks;
            }
        }

        public override void StopRegistring()
        {
            Registring = false;
        }

        public override void RegDataReceived(RegData raw)
        {
            if (!raw.HasNewData)
            {
                return;
            }

            // Comparing with lastCounter keeps a frame that arrives twice with the same counter
            // from being archived twice.
            if (record && arch != null && raw.Counter != lastCounter)
            {
                ushort[] row = new ushort[4101];

                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = raw.DataB[i + 32];
                }

                arch.AddFrame(raw.Depth_M, raw.Speed, raw.Time, row);
            }

            lastCounter = raw.Counter;

            if (control != null)
            {
                control.SetStatus(raw.DataB[36]);
            }

            lastRec = DateTime.Now;

            ushorts = new ushort[4096];

            for (int i = 0; i < 4096; i++)
            {
                ushorts[i] = raw.DataB[i + 37];
            }

            // The 2045 offset is subtracted only after the copy, so the FFT thread sees unshifted
            // samples.
            for (int i = 0; i < 4096; i++)
            {
                if (i + 37 < raw.DataB.Length)
                {
                    raw.DataB[i + 37] -= 2045;
                }
            }

            // Frame values fill the start of this buffer, and spectrum bins 1 to 4095 land at
            // offsets 5001 to 9095.
            ushort[] rawData = new ushort[10000];

            for (int i = 0; i < raw.DataB.Length; i++)
            {
                rawData[i] = raw.DataB[i];
            }

            if (dataFFT != null && dataFFT.Length >= 4096)
            {
                for (int i = 1; i < 4096; i++)
                {
                    double value = Math.Abs(dataFFT[i]);

                    if (value > 32767d)
                    {
                        value = 32767d;
                    }

                    rawData[i + 5000] = (ushort)value;
                }
            }

            raw.DataB = rawData;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);

            Brideno.Utils.Set(data.Chanels, "Амплитуда", fftIntegralValue);

            // The bin index is scaled by 32766/32768, so bin 4096 would report 4095.75.
            Brideno.Utils.Set(data.Chanels, "Интеграл FFT", fftIntegral * (32766d / 32768d));
        }

        public override void StartRecord()
        {
            record = true;
            arch = new ToolUniversalFormat(4101 * 2);
            arch.AddHeader(new string[] { "Version=1.0" }, WellInfo.CurrentWellInfo);
        }

        public override void StopRecord()
        {
            record = false;
            // The archive name joins a date string, the panel name and the curve name, with a .ts
            // extension.
            string name = Path.Combine(RegPaths.RecordedDataPath, StringExtentions.GetDateString(true) + "_" + Planshet.Name + "_" + curveName + ".ts");
            // The archive is created in StartRecord, so StartRecord has to run before this call.
            arch.Write(name);
        }
    }
}

/*
 * Fits an exponential y = A·exp(-x/decay) to the counts inside the first window of the first
 * spectrum of each received frame. The 1024-point fitted curve is appended to the frame at offset
 * 2000. The curve's values at the two window bounds are exposed as two extra channels. Calc fills
 * g_fmass, g_b and g_c during RegDataReceived, and ChannelsCalculated later reads g_b and g_c, so
 * the channels reflect the latest fitted frame. Each written interval is also announced as, and
 * then converted to, a .jmk copy in a per-planshet folder.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class JMLPlugin : BasePlugin
    {

        /// <summary>
        /// Fitted curve, one value per channel 0..1023. Entries change only on a successful fit, so
        /// otherwise they keep earlier values.
        /// </summary>
        int[] g_fmass = new int[1024];
        double[] _params = new double[6];

        /// <summary>
        /// Fitted values at the lower and upper window bounds, set at the end of Calc.
        /// </summary>
        int g_b = 0;
        int g_c = 0;

        public override void AfterWriteInterval(string fileName, Registration.IntervalInfo info, Registration.RecSession session)
        {
            // Converts the finished interval to the same .jmk path that WritingInterval
            // registered.
            JMKDataFormat.ConvertIntervalToJMK(fileName, JMKFileName(fileName));
        }

        public override void WritingInterval(string fileName, Registration.IntervalInfo info, Registration.RecSession session )
        {
            base.WritingInterval(fileName, info, session);
            info.OtherFormatFiles.Add(JMKFileName(fileName));
        }

        private string JMKFileName(string a)
        {
            // The folder is created on demand, and the result is that folder plus the input name
            // with its extension replaced by .jmk.
            var JMKDir = RegPaths.RecordedDataPath + Planshet.Name;
            if (!System.IO.Directory.Exists(JMKDir)) System.IO.Directory.CreateDirectory(JMKDir);

            return System.IO.Path.Combine(JMKDir, System.IO.Path.GetFileNameWithoutExtension(a) + @".jmk");
        }

        public override object GetControl(object param)
        {
            if (Registrator.CurrentConnected) return Registrator.Current.GetGainControl() as Control;
            return base.GetControl(param);
        }

        public override void RegDataReceived(RegData raw)
        {
            // The output frame is 4000 samples: longer input is truncated and shorter input is
            // zero-padded. Without a spectrum or window, the frame is returned without a fitted
            // curve.
            ushort[] array = new ushort[4000];
            for (int i = 0; i < raw.DataB.Length; i++)
            {
                if (i < array.Length)
                    array[i] = raw.DataB[i];
            }
            if (Planshet.Spectrs.Count<=0) 
            {
                {
                    raw.DataB = array;
                    return;
                }
              
            }
            if (Planshet.Spectrs[0].Windows.Count <= 0)
            {
                {
                    raw.DataB = array;
                    return;
                }
              
            }

            Point point1 = Planshet.Spectrs[0].Windows[0];
            // Max/min hands Calc the upper bound first whatever the point order. The fit reads the
            // untruncated DataB.
            Calc(Math.Max(point1.X, point1.Y), Math.Min(point1.X, point1.Y), raw.DataB);
            for (int j = 0; j < g_fmass.Length; j++)
            {
                // Slots 2000..3023 receive the curve, clamped to 65535.
                array[j + 2000] = (ushort)Math.Min(g_fmass[j], (int)ushort.MaxValue);
            }
            raw.DataB = array;
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            data.Chanels.Set("ВАРИАНТ 2000", (double)g_b);
            data.Chanels.Set("ВАРИАНТ  8900", (double)g_c);
        }


        public void Calc(int g_k1, int g_u1, ushort[] pDataB)
        {
            // Short frames and out-of-range or reversed windows are ignored. On rejection, g_b,
            // g_c and g_fmass keep their previous values.
            if (pDataB.Length < 1024)
                return;
            if (g_k1 < 0 || g_k1 >= g_fmass.Length)
                return;
            if (g_u1 < 0 || g_u1 > 1024)
                return;
            if (g_k1 < g_u1)
                return;

            double scale = 1.0;
            double decayScale = 0.5;
            int count = g_k1 - g_u1 + 1;
            int averageWidth = count;
            double sumXLogY = 0.0;
            double sumLogY = 0.0;
            double sumCounts = 0.0;
            double amplitude = 0.0;
            // Closed forms for Σx and Σx² over channels u..k. For example, with u=3 and k=10:
            // count is 8, Σx = 13·8/2 = 52 and Σx² = 72+168+140 = 380. (u+k)·count is always even,
            // so the integer division is exact.
            double sumX = (g_u1 + g_k1) * count / 2;
            double sumXOriginal = sumX;
            double sumXX = (double)count * (double)g_u1 * g_u1 + count * (count - 1d) * g_u1 + count * (count - 1d) * (2d * count - 1d) / 6d;

            for (int channel = g_u1; channel <= g_k1; channel++)
            {
                if (channel >= pDataB.Length)
                    continue;
                sumCounts += pDataB[channel];
                // Zero counts are left out of the log sums, since log(0) is undefined.
                if (pDataB[channel] > 0)
                {
                    double logY = Math.Log(pDataB[channel]);
                    sumXLogY += channel * logY;
                    sumLogY += logY;
                }
            }

            double sumLogYOriginal = sumLogY;
            // These scalings form the numerator and denominator of the least-squares slope b of
            // log y against x. Decay becomes -1/b and amplitude becomes exp(intercept).
            sumLogY *= sumX;
            sumX *= sumX;
            sumXX *= count;
            sumXLogY *= count;

            double decay;
            if (sumXLogY - sumLogY == 0d)
            {
                // -9999 marks a failed fit; the check before filling the curve tests for it.
                decay = -9999d / decayScale;
                amplitude = -9999d / scale;
            }
            else
            {
                decay = (sumX - sumXX) / (sumXLogY - sumLogY);
                if (decay == 0d)
                {
                    decay = -9999d / decayScale;
                }
                else
                {
                    amplitude = Math.Exp((sumLogYOriginal + sumXOriginal / decay) / count);
                    if (amplitude >= 999999d)
                        amplitude = -9999d / scale;
                }
            }

            if (amplitude != -9999d / scale && decay != -9999d / decayScale && decay != 0d)
            {
                for (int channel = 0; channel < 1024; channel++)
                {
                    double exponent = -(double)channel / decay;
                    // Channels whose exponent would exceed 33 keep their earlier value. This can
                    // only happen with a negative decay, that is, a rising fit.
                    if (exponent <= 33d)
                        g_fmass[channel] = (int)Math.Round(Math.Abs(amplitude * Math.Exp(exponent)));
                }
            }

            double windowMean = 0d;
            for (int channel = g_u1; channel <= g_u1 + averageWidth; channel++)
            {
                if (channel < pDataB.Length)
                    windowMean += pDataB[channel];
            }
            windowMean /= averageWidth;

            double tailMean = 0d;
            for (int channel = g_k1; channel <= g_k1 + averageWidth; channel++)
            {
                if (channel < pDataB.Length)
                    tailMean += pDataB[channel];
            }
            tailMean /= averageWidth;

            // Stores the amplitude, mean counts starting at each bound, the mean count per window
            // channel, and the decay.
            _params[0] = amplitude * scale;
            _params[1] = windowMean * scale;
            _params[2] = tailMean * scale;
            _params[3] = sumCounts * scale / count;
            _params[4] = decay * decayScale;
            this.g_b = this.g_fmass[g_u1];
            this.g_c = this.g_fmass[g_k1];
        }
    }
}

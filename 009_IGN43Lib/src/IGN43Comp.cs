using System;
using System.Windows.Forms;

namespace IGN43Lib
{
    /// <summary>
    /// Обработка спектров ИГН-43 и окно результатов. Каналы спектра - временные окна по
    /// ChannelWidth мкс после импульса генератора; из счета вычитается фон (F1 для МЗ, F2 для БЗ),
    /// по спаду после FitStart мкс находятся время жизни TAU и амплитуда AM.
    /// </summary>
    public class IGN43Comp : UserControl
    {
        private readonly Label resultLabel = new Label { AutoSize = true };

        public IGN43Comp()
        {
            AutoSize = true;
            Controls.Add(resultLabel);
        }

        public IgnProcessingType CurrentType { get; set; }

        public double ChannelWidth { get; set; } = 20;

        public double FitStart { get; set; } = 400;

        /// <summary>
        /// Returns null when a spectrum is missing.
        /// </summary>
        public IGN43OutData CalcIgn43(IGN43InData data)
        {
            if (data == null || data.MZ == null || data.BZ == null)
                return null;

            double[] mz = Net(data.MZ, data.F1);
            double[] bz = Net(data.BZ, data.F2);
            var result = new IGN43OutData { Depth = data.Depth };

            Fit(mz, out double tau1, out double am1);
            Fit(bz, out double tau2, out double am2);
            result.TAU1 = tau1;
            result.AM1 = am1;
            result.TAU2 = tau2;
            result.AM2 = am2;

            result.MZ400 = new[] { At(mz, 400) };
            result.BZ400 = new[] { At(bz, 400) };
            result.MZ600 = new[] { At(mz, 600) };
            result.BZ600 = new[] { At(bz, 600) };
            result.PH400 = result.MZ400[0] != 0 ? result.BZ400[0] / result.MZ400[0] : 0;
            result.PH600 = result.MZ600[0] != 0 ? result.BZ600[0] / result.MZ600[0] : 0;

            ShowResult(result);
            return result;
        }

        private static double[] Net(int[] spectrum, int background)
        {
            var net = new double[spectrum.Length];
            for (int i = 0; i < spectrum.Length; i++)
                net[i] = spectrum[i] - background;
            return net;
        }

        private double Time(int channel) => (channel + 0.5) * ChannelWidth;

        /// <summary>
        /// Net count at time t, linear between the centres of the windows.
        /// </summary>
        private double At(double[] net, double t)
        {
            double x = t / ChannelWidth - 0.5;
            int i = (int)Math.Floor(x);
            if (i < 0)
                return net.Length > 0 ? net[0] : 0;
            if (i >= net.Length - 1)
                return net.Length > 0 ? net[net.Length - 1] : 0;
            return net[i] + (net[i + 1] - net[i]) * (x - i);
        }

        /// <summary>
        /// Least squares of ln(N) = ln(AM) - t/TAU over the windows after FitStart with a positive
        /// net count; TAU and AM are 0 when fewer than two windows qualify or the count does not fall.
        /// </summary>
        private void Fit(double[] net, out double tau, out double am)
        {
            tau = am = 0;
            double n = 0, st = 0, sy = 0, stt = 0, sty = 0;
            for (int i = 0; i < net.Length; i++)
            {
                double t = Time(i);
                if (t < FitStart || net[i] <= 0)
                    continue;
                double y = Math.Log(net[i]);
                n++;
                st += t;
                sy += y;
                stt += t * t;
                sty += t * y;
            }
            double d = n * stt - st * st;
            if (n < 2 || d == 0)
                return;
            double slope = (n * sty - st * sy) / d;
            if (slope >= 0)
                return;
            tau = -1 / slope;
            am = Math.Exp((sy - slope * st) / n);
        }

        private void ShowResult(IGN43OutData r)
        {
            string text = string.Format("{0}\nГлубина {1} см\nTAU МЗ {2:F1} мкс, TAU БЗ {3:F1} мкс\nБЗ/МЗ 400 мкс {4:F3}, 600 мкс {5:F3}",
                CurrentType, r.Depth, r.TAU1, r.TAU2, r.PH400, r.PH600);
            if (resultLabel.InvokeRequired)
                resultLabel.BeginInvoke(new Action(() => resultLabel.Text = text));
            else
                resultLabel.Text = text;
        }
    }
}

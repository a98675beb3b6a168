/*
 * Gathers repeated inclinometer samples and reduces them to a spread per quantity.
 * PelnovelTestPoint reads zenith, azimuth, N and Vizir values for one sample from registered data.
 * Any missing or out-of-range value becomes -360. PelnovelTestResult collects such points between
 * a start and stop time and reports the sample standard deviation of each quantity, skipping the
 * -360 markers. PelnovelTest is the plugin shell: it only sets its display name, and its event
 * handlers do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;
using IGN43WRAP;
using Brideno.CompDLL;
using Brideno.ConfigItems;

namespace Brideno.Plugins
{
    /// <summary>
    /// Holds one numbered test run: the points taken during it and its start and stop times.
    /// </summary>
    public class PelnovelTestResult
    {
        private int num;
        private List<PelnovelTestPoint> points;
        private DateTime start;
        private DateTime stop;

        /// <summary>
        /// Only the stop time is stamped here; the start time must be set through StartTime, or
        /// TimeS measures from the default DateTime.
        /// </summary>
        public void Stop()
        {
            stop = DateTime.Now;
        }

        /// <summary>
        /// Sample standard deviation (divisor n-1), with the mean and deviations both taken over
        /// signed values. With one element the divisor is zero, so the result
        /// is NaN (0/0). An empty array returns 0. Example: {1, 3} gives mean 2 and sqrt((1+1)/1) ≈
        /// 1.414.
        /// </summary>
        private double CalcOtklon(double[] a)
        {
            if (a.Length == 0) return 0d;
            double middleValue=0d;
            for (int i = 0; i < a.Length; i++)
            {
                middleValue += a[i];
            }
            middleValue = middleValue / a.Length;
            double result = 0d;
            for (int i = 0; i < a.Length; i++)
            {
                result += (a[i] - middleValue) * (a[i] - middleValue);
            }
            result = Math.Sqrt(result / (a.Length - 1));
            return result;
        }

        public int Num
        {
            get { return num; }
            set { num = value; }
        }

        public PelnovelTestResult(int num)
        {
            this.num = num;
            this.points = new List<PelnovelTestPoint>();
        }

        public List<PelnovelTestPoint> Points
        {
            get { return points; }
            set { points = value; }
        }

        public DateTime StartTime
        {
            get { return start; }
            set { start = value; }
        }

        public DateTime StopTime
        {
            get { return stop; }
            set { stop = value; }
        }

        public double Zenit
        {
            // Each quantity is filtered on its own -360 marker, so Zenit, Azimut, N and Vizir may
            // each be computed over a different number of points.
            get { return CalcOtklon((from p in points where p.Zenit != -360d select p.Zenit).ToArray()); }
        }

        public double Azimut
        {
            get { return CalcOtklon((from p in points where p.Azimut != -360d select p.Azimut).ToArray()); }
        }

        public double N
        {
            get{return CalcOtklon((from p in points where p.N != -360d select p.N).ToArray());}
        }

        public double Vizir
        {
            get { return CalcOtklon((from p in points where p.Vizir != -360d select p.Vizir).ToArray()); }
        }

        /// <summary>
        /// The value is negative if Stop has not been called after StartTime was set, because stop
        /// still holds the default DateTime.
        /// </summary>
        public double TimeS
        {
            get { return (stop - start).TotalSeconds; }
        }

        public override string ToString()
        {
            // Builds a header line and one semicolon-separated data line. NumOfPoints counts only
            // points with a valid Zenit, which may differ from the counts behind the other
            // columns. The start time shows hours and minutes only.
            string res = "Num;Time;NumOfPoints;Zen;Az;N;Vizir" + Environment.NewLine;
            res += num.ToString()+";";
            res +=start.ToString("HH:mm")+";";
            res+=(from p in Points where p.Zenit != -360d select p).Count().ToString()+";";
            res += Zenit.ToString() + ";";
            res += Azimut.ToString() + ";";
            res += N.ToString() + ";";
            res += Vizir.ToString() + Environment.NewLine;
            return res;
        }
    }
    public class PelnovelTestPoint
    {
        private double zenit;
        private double azimut;
        private double n;
        private double vizir;

        /// <summary>
        /// Begins with -360 and returns it unchanged when d or its Channels is null. Whatever
        /// TryGetValue leaves in val is then range-checked: anything outside -180..360, including
        /// NaN, becomes -360. For example, 400 becomes -360, while -90 is kept.
        /// </summary>
        private double GetRegValue(RegistredData d, string ch)
        {
            double val = -360d;
            if (d != null && d.Channels != null)
            {
                ChannelStatus ST = d.ChStatus;
                d.Reg8.TryGetValue(ch, out val, ref ST);
                if (!(val >= -180 && val <= 360)) val = -360d;
            }
            return val;
        }

        /// <summary>
        /// The suffix is appended to each base channel name, so suffix "1" reads "Zenit1",
        /// "Azimuth1", "N1" and "Vizir1".
        /// </summary>
        public PelnovelTestPoint(RegistredData d, string chSuf)
        {
            this.zenit = GetRegValue(d, "Zenit" + chSuf);
            this.azimut = GetRegValue(d, "Azimuth" + chSuf);
            this.n = GetRegValue(d, "N" + chSuf);
            this.vizir = GetRegValue(d, "Vizir" + chSuf);
        }

        public double Zenit
        {
            get { return zenit; }
            set { zenit = value; }
        }

        public double Azimut
        {
            get { return azimut; }
            set { azimut = value; }
        }

        public double N
        {
            get { return n; }
            set { n = value; }
        }

        public double Vizir
        {
            get { return vizir; }
            set { vizir = value; }        }
    }

    /// <summary>
    /// Плагин сложного определения нивелирных коэффициентов
    /// </summary>
    public class PelnovelTest:BasePlugin
    {
        PelnovelClbForm frm;

        /// <summary>
        /// Срабатывает при начале регистрации
        /// </summary>
        public override void StartRegistring()
        {
        }

        /// <summary>
        /// Срабатывает при вычислении показаний каналов
        /// </summary>
        /// <param name="data"></param>
        /// <param name="raw"></param>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        /// <summary>
        /// Срабатывает при остановке регистрации
        /// </summary>
        public override void StopRegistring()
        {
        }

        /// <summary>
        /// Only the display name is set here.
        /// </summary>
        public PelnovelTest()
        {
            this.Name = "Плагин сложного определения нивелирных коэффициентов";
        }
    }
}

/*
 * A plugin that writes its speed field to two output channels for each calculated data set, and
 * keeps median helpers. Mediana takes the median of a list. The ushort overload takes the median
 * of a window of a sample array. The double overload adds the value to a caller-owned rolling list
 * and takes that list's median.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Brideno.Plugins;
using Brideno;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class KronosTest : BasePlugin
    {
        public KronosTest()
        {}

        #region Members

        /// <summary>
        /// Static, so one array is shared by every instance.
        /// </summary>
        static double[] lastOUT = new double[] { };

        int Ps;
        ushort[] raw_d_out;
        int speed;
        DateTime lastTime;

        List<double> bufferPs = new List<double>();

        List<double> buffer = new List<double>();

        #endregion

        #region Methods

        public override void StartRegistring()
        {
            
        }

        /// <summary>
        /// Copies and sorts the values, then takes index Length/2. For an even count this is the
        /// upper middle value: {1,4,2,3} sorts to 1,2,3,4 and returns 3. An empty list throws
        /// IndexOutOfRangeException.
        /// </summary>
        private double Mediana(List<double> list)
        {
            double[] d = new double[list.Count];
            int num = 0;
            foreach (double item in list)
            {
                d[num++] = item;
            }

            Array.Sort(d);
            return d[d.Length / 2];
        }

        private double GetMediana(ushort[] sample, int pos_in_bigger_sample, int length_out)
        {
            // The window is clipped to the end of the sample. With 10 elements, position 8 and
            // length 5, it holds 2 elements and the median is at index 1.
            ushort[] array = new ushort[Math.Min(length_out, sample.Length - pos_in_bigger_sample)];
            Array.Copy(sample, pos_in_bigger_sample, array, 0, array.Length);
            if (pos_in_bigger_sample + length_out > sample.Length)
            {
                Array.Sort(array);
                return (array[array.Length / 2] + ((ushort)0.45));
            }
            // Sorts the copied window, leaving the caller's array in its order.
            Array.Sort(array);
            return (array[array.Length / 2] + ((ushort)0.45));
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Both channels receive the same value.
            data.RegisterOutData(BasePluginChannelMapping.Speed4_OUTDATA, speed);
            data.RegisterOutData(BasePluginChannelMapping.Speed3_OUTDATA, speed);

        }

        public override void RegDataReceived(RegData raw)
        {
        }

        private void CalcVrash()
        {

        }

        /// <summary>
        /// The new value counts toward the median it returns. For a list {5,1}, adding 3 gives
        /// 1,3,5 and returns 3.
        /// </summary>
        private double GetMediana(double OUTValue, List<double> m_LastValVrashSpeed)
        {
            m_LastValVrashSpeed.Add(OUTValue);
            double[] d = new double[m_LastValVrashSpeed.Count];
            m_LastValVrashSpeed.CopyTo(d);
            Array.Sort(d);
            double ret = (d[d.Length / 2]);

            // Once the list reaches exactly 50 values it is emptied after the median is taken. The
            // next call then starts from a single value.
            if (m_LastValVrashSpeed.Count == 50)
                m_LastValVrashSpeed.Clear();

            return ret;
        }
        #endregion
    }
}

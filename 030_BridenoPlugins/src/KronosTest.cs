/*
 * Filters and measures the leading samples of each 256-sample packet. StartRegistring loads FIR
 * coefficients from coeffs.txt, resets the filter history and reads the sample count from
 * Argument. RegDataReceived filters the first maxCount samples of each packet, carrying the filter
 * history across packets, and flags breaks in the packet counter. It then replaces the packet with
 * a 701-element array holding the raw data, the flag and the filtered values. ChannelsCalculated
 * reports the maximum, minimum and peak-to-peak spans of the first maxCount values.
 */
using System;
using Brideno;
using System.IO;
using System.Windows.Forms;
using Brideno.WinForms;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media.Media3D;
using System.Dynamic;
using System.Text.Json.Serialization;
using RalnoRia;

namespace Brideno.Plugins
{
  public class KronosTest : BasePlugin
    {
        /// <summary>
        /// Static, so every plugin instance shares one coefficient set; it stays empty, or keeps
        /// earlier values, when coeffs.txt is absent.
        /// </summary>
        static double[] coeff = new double[0];
        int maxCount;
        public override void StartRegistring()
        {
            base.StartRegistring();
            ReloadCoeffs();
            double[] coeff1 = coeff;
            string str = "";
            for (int i = 0; i < coeff1.Length; i++)
            {
                double coefficient = coeff1[i];
                str += coefficient.ToString() + " ";
            }
            MessageBox.Show(str, "Коэффициенты");
            // Clearing here stops a new run's filter output from mixing in samples left over from
            // an earlier run.
            sourceStream.Clear();
            // TryParse sets maxCount to 0 when Argument is not an integer, which overrides the
            // default of 100 and leaves nothing filtered or reported.
            int.TryParse(Argument.Trim(), out maxCount);
        }
        /// <summary>
        /// Trimmed mean: sorts the list in place, drops the lowest and highest values and averages
        /// the rest, so [5,1,3,9] gives (3+5)/2 = 4.
        /// </summary>
        private double CalcCoefficient(List<double> a)
        {
            a.Sort();
            a.RemoveAt(0);
            a.RemoveAt(a.Count - 1);
            return a.Average();
        }
        /// <summary>
        /// Peak-to-peak span of a window, with indices past the array end skipped; signed values
        /// {-1, 4, 2} give |(-1) - 4| = 5.
        /// </summary>
        private double CalcCoefficient1(ushort[] a, int offset, int len)
        {
            List<double> list = new List<double>();
            for (int i = 0; i < len; i++)
            {
                int index = i + offset;
                if (index < a.Length)
                {
                    list.Add((short)a[index]);
                }
            }
            list.Sort();
            return Math.Abs(list[0] - list[list.Count - 1]);
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (!raw.HasNewData)
            {
                return;
            }
            List<double> list = new List<double>();
            for (int i = 0; i < maxCount; i++)
            {
                if (i >= raw.DataB.Length)
                {
                    continue;
                }
                list.Add((short)raw.DataB[i]);
            }
            // list.Max throws on an empty list, e.g. when maxCount is 0 or DataB is empty, so no
            // channels are set then.
            if (list.Count == 0)
            {
                return;
            }
            Utils.Set(data.Chanels, "R23max", list.Max());
            Utils.Set(data.Chanels, "R23min", list.Min());
            // With 100 samples the two halves are measured separately (Amin from 0..49, area from
            // 50..99); with 20, only Amin from the whole window; any other count sets neither.
            if (maxCount == 100)
            {
                Utils.Set(data.Chanels, "Amin", CalcCoefficient1(raw.DataB, 0, 50));
                Utils.Set(data.Chanels, "area", CalcCoefficient1(raw.DataB, 50, 50));
            }
            else if (maxCount == 20)
            {
                Utils.Set(data.Chanels, "Amin", CalcCoefficient1(raw.DataB, 0, 20));
            }
        }
        int prevNum;
        ushort[] matr;
        DateTime dateTime;
        public override void RegDataReceived(RegData raw)
        {
            if (!raw.HasNewData)
            {
                return;
            }
            if (raw.DataB.Length != 256)
            {
                return;
            }
            double[] filteredSamples = new double[maxCount];
            for (int i = 0; i < maxCount; i++)
            {
                // Reading the value as short turns raw 65535 into -1, so samples are treated as
                // signed 16-bit.
                double a = (short)raw.DataB[i];
                filteredSamples[i] = Filter1(a, sourceStream);
            }
            // Layout: 0..255 raw packet, 299 the counter-break flag, and from 300 the filtered
            // samples.
            ushort[] array = new ushort[701];
            raw.DataB.CopyTo(array, 0);
            int packetNumber = raw.DataB[255];
            array[299] = 0;
            TimeSpan timeSpan = raw.Time - dateTime;
            double totalMilliseconds = timeSpan.TotalMilliseconds;
            // Counter in element 255 wraps at 255, so 255 followed by 0 counts as consecutive
            // (prevNum - packetNumber == 255). Any other step sets the flag, including the first packet
            // after a restart, because prevNum starts at 0.
            if (packetNumber - prevNum != 1 && prevNum - packetNumber != 255)
            {
                Console.WriteLine("NumCalc: " + prevNum + " Num: " + packetNumber + " mills: " + totalMilliseconds);
                Console.WriteLine(raw.Time.ToLongTimeString());
                array[299] = 1;
            }
            dateTime = raw.Time;
            prevNum = packetNumber;
            for (int j = 0; j < maxCount; j++)
            {
                // The fractional part is dropped and negatives keep their 16-bit pattern, so -3.7
                // becomes -3 and is stored as 65533.
                array[j + 300] = (ushort)(short)filteredSamples[j];
            }
            matr = new ushort[maxCount];
            for (int k = 0; k < maxCount; k++)
            {
                matr[k] = raw.DataB[k];
            }
            raw.DataB = array;
        }
        private void ReloadCoeffs()
        {
            string text = RegPaths.App + "\\coeffs.txt";
            if (!File.Exists(text))
            {
                return;
            }
            List<double> list = new List<double>();
            string[] array = File.ReadAllText(text).Split(' ');
            for (int i = 0; i < array.Length; i++)
            {
                string s = array[i];
                double result = 0.0;
                // NormDecimal runs before parsing; parts that fail to parse, such as empty strings
                // from doubled spaces, are skipped.
                if (double.TryParse(s.NormDecimal(), out result))
                {
                    list.Add(result);
                }
            }
            coeff = list.ToArray();
        }
        List<double> sourceStream;
        List<double> xNormStream;
        /// <summary>
        /// FIR filter over the last coeff.Length inputs, with coeff[0] weighting the oldest; it
        /// returns 0 until the window is full, so coeff [0.5,0.5] with inputs 2 then 4 yields 0,
        /// then 3.
        /// </summary>
        private double Filter1(double x, List<double> sourceStream)
        {
            sourceStream.Add(x);
            while (sourceStream.Count > coeff.Length)
            {
                sourceStream.RemoveAt(0);
            }
            double sum = 0.0;
            if (sourceStream.Count == coeff.Length)
            {
                for (int i = 0; i < sourceStream.Count; i++)
                {
                    sum += coeff[i] * sourceStream[i];
                }
            }
            return sum;
        }
        public KronosTest()
        {
			maxCount = 100;
            sourceStream = new List<double>();
            xNormStream = new List<double>();
        }
    }
}

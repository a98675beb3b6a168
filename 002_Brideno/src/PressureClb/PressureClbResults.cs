/*
 * Collects calibration measurements keyed by nominal temperature and fits the coefficients A to D
 * of the stated expression from them.
 */
using Brideno.Registration;
using System.Collections.Generic;

namespace Brideno.PressureClb
{
    public class PressureClbResults
    {
        public Dictionary<double, PressureClbResult> TempItems { get; set; } = new Dictionary<double, PressureClbResult>();

        public string Consts { get; set; }

        public double Porg { get; set; }

        /// <summary>
        /// A * x1 + B * X1 * x2 + C * x2 + D
        /// </summary>
        public string Expression { get { return "A * k_p + B * k_p * temp + C * temp + D"; } }

        public void CalcConsts(PressureClbProfile profile)
        {
            var cd = new List<double[]>();
            // Points are gathered in profile order, skipping any temperature or pressure without a
            // measurement. Keys must equal the profile values exactly, since they are compared as
            // doubles.
            foreach (var temp in profile.TempList)
            {
                if (TempItems.ContainsKey(temp.Value))
                {
                    var tempVal = TempItems[temp.Value];
                    foreach (var pressure in profile.PressureList)
                    {
                        if (tempVal.PressureItems.ContainsKey(pressure.Value))
                        {
                            var prRealVal = tempVal.PressureItems[pressure.Value];
                            var val = new double[] { prRealVal.PressureCode, prRealVal.TempValue, prRealVal.RealPressure.Value };
                            cd.Add(val);
                        }
                    }
                }
            }
            // Each row is pressure code, measured temperature and reference pressure. The result
            // gives A to D in its first four entries and Porg in the fifth.
            double[] res = CalcMetrConsts.CalcConsts3D(cd, true);
            this.Consts = $"A = {res[0]}\r\nB = {res[1]}\r\nC = {res[2]}\r\nD = {res[3]}";
            Porg = res[4];
        }
    }
}

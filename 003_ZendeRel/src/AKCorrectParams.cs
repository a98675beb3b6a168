/*
 * Holds two reference amplitudes, A1o and A2o, and derives an attenuation coefficient and a
 * threshold from them. SetA1A2 stores the amplitudes and falls back to a fixed coefficient of 3.5
 * when they give no positive one. CalcPorog turns them into a threshold. Load reads a saved
 * instance from an XML file.
 */
using System;
using System.Text;
using System.IO;

namespace ZendeRel
{
    public  class AKCorrectParams:Brideno.XmlSerrializedObject
    {
        public bool Inited { get; set; } = false;

        public AKCorrectParams()
        { }

        /// <summary>
        /// Returns null both when the file is missing and when reading it throws, so the caller
        /// must supply its own default.
        /// </summary>
        public static AKCorrectParams Load(string fileName)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    return Brideno.XmlSerrializedObject.FromFile<AKCorrectParams>(fileName);
                }
                catch { }
            }
            return null;
        }

        public bool Enabled { get; set; }

        public double A1o { get; set; } // Порог срабатывания при S = 0

        public double A2o { get; set; } // Порог срабатывания при S = S

        /// <summary>
        /// Example: A1o=100, A2o=10 and s=0.5 give 20/0.5*log10(10) = 40. A2o at or above A1o gives
        /// zero or less.
        /// </summary>
        public double CalcAplfa(double s)
        {
            // A2o = A1o * 10 ^ (-alfa * S / 20), тогда
            // alfa = 20 / S * Log(A1o/A2o, 10)
            // Log(A1o/A2o,10) = Log(A1o, 10) - Log(A2o, 10)

            return 20 / s * Math.Log10(A1o / A2o);
        }

        public void SetA1A2(double a1o, double a2o, double u0, double l1, double s)
        {
            double alfa = double.NaN;

            A1o = a1o;
            A2o = a2o;

            if (A1o >= 1 && A2o >= 1)
                alfa = CalcAplfa(s);

            // Reached when either amplitude is below 1 or A2o is not below A1o. A1o is then
            // rebuilt from u0 attenuated over l1, and A2o from A1o attenuated further over s.
            if (double.IsNaN(alfa) || alfa <= 0)
            {
                alfa = 3.5;
                A1o = u0 / Math.Pow(10, alfa * l1 / 20);
                A2o = A1o / Math.Pow(10, alfa * s / 20);
            }
            Inited = true;

        }

        /// <summary>
        /// un reduces to A1o*10^(alfa*l1/20). With A1o=100, A2o=10, s=0.5 and l1=1, alfa is 40, un
        /// is 10000, uo is about 6683 and the result is about 418.
        /// </summary>
        public double CalcPorog(double u0, double l1, double s)
        {
             double alfa = CalcAplfa(s);

            //     Uн=  U0 /10^(ДB1/20)
            //     ДB1=20*LOG(U0/A1o)


            double db1 = 20 * Math.Log10(u0 / A1o);
            double un = u0 / Math.Pow(10, (db1 - alfa * l1) / 20);
            double uo = un / Math.Pow(10, 3.5 * l1 / 20);
            double res = uo / (16 * l1 * l1);

            return res;
        }

        public override Brideno.XmlSerrializedObject CreateNew()
        {
            return new AKCorrectParams();
        }

        public override string ToString()
        {
            var res = new StringBuilder();
            res.AppendLine("A1o=" + A1o.ToString("0.000")).
                AppendLine("A2o=" + A2o.ToString("0.000"));

            return res.ToString();
        }
    }
}

/*
 * Stores two reference acoustic readings with two on/off flags, serialized to and from XML through
 * the base class, and derives an attenuation coefficient and a threshold from them. SetA1A2
 * records the readings. It falls back to a default attenuation of 3.5 when they cannot give a
 * positive coefficient, and CalcPorog then builds the threshold from A1o and that coefficient.
 */
using System;
using System.IO;
using System.Text;
using Brideno.Registration;
using IK5Wrapper;

namespace Brideno.Plugins
{
    public class AKCorrectParams : XmlSerrializedObject
    {
        public AKCorrectParams()
        {
        }

        /// <summary>
        /// Returns null both when the file is absent and when reading it throws, so callers must
        /// supply their own defaults.
        /// </summary>
        public static AKCorrectParams Load(string fileName)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    var prms = FromFile<AKCorrectParams>(fileName);

                    return prms;
                }
                catch
                { }
            }

            return null;
        }

        /// <summary>
        /// Only the two readings are listed, one per line with three decimals; the flags are left
        /// out.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine("A1o=" + A1o.ToString("0.000"));
            sb.AppendLine("A2o=" + A2o.ToString("0.000"));

            return sb.ToString();
        }

        /// <summary>
        /// Данные сконфигурированы
        /// </summary>
        public bool Inited { get; set; }
        /// <summary>
        /// Данные включены
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// Первое отсчет акустики
        /// </summary>
        public double A1o { get; set; }
        /// <summary>
        /// Второй отсчет акустики
        /// </summary>
        public double A2o { get; set; }

        public double CalcAplfa(double s)
        {
            // Example: A1o = 1000, A2o = 100, s = 2 gives 20 / 2 * log10(10) = 10; an A1o below
            // A2o gives a negative result.
            return 20 / s * Math.Log10(A1o / A2o);
        }

        public void SetA1A2(double a1o, double a2o, double u0, double l1, double s)
        {
            var a = double.NaN;

            A1o = a1o;
            A2o = a2o;

            // Readings under 1 leave a as NaN, which sends control into the fallback below.
            if (A1o >= 1 && A2o >= 1)
                a = CalcAplfa(s);

            if (double.IsNaN(a) || a <= 0)
            {
                // Example: u0 = 8191, l1 = 1, s = 2 gives A1o ≈ 8191 / 1.496 ≈ 5475 and A2o ≈ 5475
                // / 2.239 ≈ 2445.
                a = 3.5;
                A1o = u0 / Math.Pow(10, a * l1 / 20);
                A2o = A1o / Math.Pow(10, a * s / 20);
            }

            // Set even when the fallback replaced the given readings.
            Inited = true;
        }

        public double CalcPorog(double u0, double l1, double s)
        {
            var a = CalcAplfa(s);

            var d = 20 * Math.Log10(u0 / A1o);

            // Since d = 20·log10(u0/A1o), Um equals A1o·10^(a·l1/20). With the fallback values (a
            // = 3.5, u0 = 8191, l1 = 1) this gives Um = 8191, U0 ≈ 5475 and a result of about 5475
            // / 16 ≈ 342.
            var Um = u0 / Math.Pow(10, (d - a * l1) / 20);

            var U0 = Um / Math.Pow(10, 3.5 * l1 / 20);

            return U0 / (16 * l1 * l1);
        }

        public override XmlSerrializedObject CreateNew()
        {
            return new AKCorrectParams();
        }
    }
}

/*
 * Computes derived values from one block of registered channel data and keeps coefficient tables
 * for a separate iterative calculation. ChannelsCalculated takes channel values from the raw data,
 * looks up certain channels by exact name, lets matching key=value lines in Config.txt in the
 * startup folder override some of them, and then evaluates quadratic temperature-difference and
 * load expressions. StartRegistring fills every table and constant that NuturalValues, μ_номер and
 * Клапан read, so it must run before them. Any exception during the channel pass is reported in a
 * message box and not rethrown.
 */
using System;
using System.Linq;
using Brideno.KarbonMain;
using System.Data;
using System.Windows.Forms;
using Brideno;
using System.IO;

namespace Brideno.Plugins
{
    public class CaltevexInkl75 : BasePlugin
    {
        #region Fields

        private bool StartReg;
        private double k_к;
        private double Uкз;
        private double Pобр;
        private int iter;
        private double A;
        /// <summary>
        /// A 3x4 table whose columns are picked by μ_номер; its third row is the first row minus
        /// the second.
        /// </summary>
        private double[,] NuA;
        /// <summary>
        /// Row 0 scales the Rẽ input and row 1 divides the result in NuturalValues; both have four
        /// columns, like NuA.
        /// </summary>
        private double[,] R4;
        /// <summary>
        /// Only row 0 is read, by NuturalValues, as the reference value subtracted from T.
        /// </summary>
        private double[,] T4;
        /// <summary>
        /// Holds 23 entries; the first nine match Xобм, then it stays at 0.445 while Xобм keeps
        /// falling to 0.240.
        /// </summary>
        private double[] Xвн_k;
        private double[] Xобм;
        private double Rэн_1;
        private double Rэн_2;
        private double Uн;
        private double PобрNew;
        private double Ik_Iвн_Pob_ud;
        private double Pоб_рп;
        private double Ik2_rp;
        private double PК_рп;
        private double dPобм_м;
        /// <summary>
        /// Holds 23 values in ascending order, so the search in Клапан can stop at the first entry
        /// at or above a threshold.
        /// </summary>
        private double[] dPоб;
        private double[] dPобр;
        
        #endregion

        #region Constructor

        public CaltevexInkl75()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Only the null check reads data; every value comes from raw.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            try
            {


                if (data != null)
                {
                    // An empty data1 or data2 makes the [0] reads below throw, and the outer catch
                    // reports it.
                    double[] data1 =
                        (
                        from s in raw.Data where s.Chanel.Name.Contains(":1") select s.Value
                        ).ToArray();

                    double[] data2 =
                        (
                        from s in raw.Data where s.Chanel.Name.Contains(":2") select s.Value).ToArray();


                    double P_пэ = 15;
                    // Takes the first channel whose name contains the tag, as a percentage of the
                    // first ":1" value, for example 0.4 / 0.8 * 100 = 50; a zero divisor yields
                    // infinity or NaN because double division does not throw.
                    var PercPod_1 = (raw.Data.Where(e => e.Chanel.Name.Contains("ПрдА/вихF")).ToList()[0].Value) / data1[0] * 100;
                    var PercPod_2 = (raw.Data.Where(e => e.Chanel.Name.Contains("ПрдА/вихF")).ToList()[0].Value) / data2[0] * 100;

                    // Exact-name lookup; a missing channel makes ToList()[0] throw. The T11 and
                    // T12 copies start equal and are overridden separately below.
                    ChanelInfo Hе1T1 = raw.Data.Where(f => f.Chanel.Name.ToString() == "Hе1Л1").ToList()[0].Chanel;
                    var Hе1T11 = Hе1T1.Value;
                    var Hе1T12 = Hе1T1.Value;

                    ChanelInfo Uз1T1 = raw.Data.Where(f => f.Chanel.Name.ToString() == "Uз1Л1").ToList()[0].Chanel;

                    var Uз1T11 = Uз1T1.Value;
                    var Uз1T12 = Uз1T1.Value;
                    // Only the first line containing the key is used, and a line for a longer key
                    // that contains this one also matches. The value is the text between the first
                    // and second '=', so "Uз1T1=0.5" gives 0.5. A parse failure is swallowed and
                    // the channel value is kept.
                    if (File.Exists(Application.StartupPath + "\\Config.txt"))
                    {
                        string[] str = File.ReadAllLines(Application.StartupPath + "\\Config.txt");
                        // This branch runs when some line contains "Uз1T1".
                        if (str.Any(s => s.Contains("Uз1T1")))
                        {
                            try
                            {
                                Uз1T11 = double.Parse(str.Where(s => s.Contains("Uз1T1")).ToArray()[0].Split('=')[1].Split('\n')[0]);
                            }
                            catch (Exception ex) { }
                            try
                            {
                                Uз1T12 = double.Parse(str.Where(s => s.Contains("Uз1T1")).ToArray()[0].Split('=')[1].Split('\n')[0]);
                            }
                            catch (Exception ex) { }
                        }
                    }
                    // Quadratic in U: for U = 1, 1 * (2448 + 0.956) * 0.66 ≈ 1616.31.
                    double dQzag_Dz1T11 = Uз1T11 * (2448 + 0.956 * Uз1T11) * 0.66;
                    double dQzag_Dz1T12 = Uз1T12 * (2448 + 0.956 * Uз1T12) * 0.66;

                    ChanelInfo T_в1T1 = raw.Data.Where(f => f.Chanel.Name.ToString() == "Tв1П1T1").ToList()[0].Chanel;
                    double T_в1T11 = T_в1T1.Value;
                    double T_в1T12 = T_в1T1.Value;

                    ChanelInfo T_воз1T1 = raw.Data.Where(f => f.Chanel.Name.ToString() == "Tв1Л1T1").ToList()[0].Chanel;
                    double T_воз1T11 = T_воз1T1.Value;
                    double T_воз1T12 = T_воз1T1.Value;
                    double Hе2T1;
                    double T_в2Cб2;
                    double m_тепл2;
                    double dHе2T1;
                    // The file is read again, and any edit to it since the read above is picked
                    // up.
                    if (File.Exists(Application.StartupPath + "\\Config.txt"))
                    {
                        string[] str = File.ReadAllLines(Application.StartupPath + "\\Config.txt");
                        // Both keys must be present on some line before either temperature is
                        // overridden.
                        if (str.Any(s => s.Contains("T_в1T1")) && str.Any(s => s.Contains("T_воз1T1")))
                        {
                            try
                            {
                                T_в1T11 = double.Parse(str.Where(s => s.Contains("T_в1T1")).ToArray()[0].Split('=')[1].Split('\n')[0]);
                            }
                            catch (Exception ex) { }
                            try
                            {
                                T_в1T12 = double.Parse(str.Where(s => s.Contains("T_в1T1")).ToArray()[0].Split('=')[1].Split('\n')[0]);
                            }
                            catch (Exception ex) { }
                            try
                            {
                                T_воз1T11 = double.Parse(str.Where(s => s.Contains("T_воз1T1")).ToArray()[0].Split('=')[1].Split('\n')[0]);
                            }
                            catch (Exception ex) { }
                            try
                            {
                                T_воз1T12 = double.Parse(str.Where(s => s.Contains("T_воз1T1")).ToArray()[0].Split('=')[1].Split('\n')[0]);
                            }
                            catch (Exception ex) { }
                        }
                        // Again a match on any line containing the key.
                        if (str.Any(s => s.Contains("Hе1T1")))
                        {
                            try
                            {
                                Hе1T11 = double.Parse(str.Where(s => s.Contains("Hе1T1")).ToArray()[0].Split('=')[1].Split('\n')[0]);
                            }
                            catch (Exception ex) { }
                            try
                            {
                                Hе1T12 = double.Parse(str.Where(s => s.Contains("Hе1T1")).ToArray()[0].Split('=')[1].Split('\n')[0]);
                            }
                            catch (Exception ex) { }
                        }
                    }
                    // With Tв = 60 and Tвоз = 20: 0.0015957 * 40 + 0.000001264 * (3600 - 400) ≈
                    // 0.06383 + 0.00404 = 0.06787.
                    var Qpr_1T1 = 0.0015957 * (T_в1T11 - T_воз1T11) + 0.000001264 * (T_в1T11 * T_в1T11 - T_воз1T11 * T_воз1T11);
                    var Qpr_1T2 = 0.0015957 * (T_в1T12 - T_воз1T12) + 0.000001264 * (T_в1T12 * T_в1T12 - T_воз1T12 * T_воз1T12);
                    // The first ":1" value decides the case. At or below 0.8 the full expressions
                    // are evaluated, and above it the dependent values are set to zero or copied.
                    if (data1[0] <= 0.8)
                    {
                        Hе2T1 = PercPod_1;
                        T_в2Cб2 = raw.Data.Where(f => f.Chanel.Name.ToString() == "Tв2Б1T1").ToList()[0].Chanel.Value;
                        double T_воз2 = raw.Data.Where(f => f.Chanel.Name.ToString() == "Tв2ФT1").ToList()[0].Chanel.Value;

                        m_тепл2 = 0.0015957 * (T_в2Cб2 - T_воз2) + 0.000001264 * (T_в2Cб2 * T_в2Cб2 - T_воз2 * T_воз2);
                        dHе2T1 = Hе2T1 - Hе1T11;
                        // The factor 0.0028 / 0.0008778 is about 3.19. The fixed P_пэ of 15 is
                        // subtracted after dQzag is added.
                        double dЧг_T1 = dHе2T1 * Qpr_1T1 * 0.0028 / 0.0008778 + dQzag_Dz1T11 - P_пэ;

                        double dЧг_T2 = dHе2T1 * Qpr_1T2 * 0.0028 / 0.0008778 + dQzag_Dz1T12 - P_пэ;
                    }
                    else
                    {
                        // Hе2 is set equal to Hе1, so its difference is exactly 0, and m_тепл2
                        // takes the load value instead of a temperature expression.
                        m_тепл2 = dQzag_Dz1T11;
                        Hе2T1 = Hе1T11;
                        dHе2T1 = 0;
                        T_в2Cб2 = 0;
                        Qpr_1T1 = 0;
                        dQzag_Dz1T12 = 0;
                        Qpr_1T2 = 0;
                        dQzag_Dz1T12 = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows any failure in this pass, such as a missing channel, an empty group or a
                // file error, with the method name as prefix, then returns.
                MessageBox.Show("ChannelsCalculated: " + ex.Message);
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            
        }

        /// <summary>
        /// Resets all coefficients on each call. PобрNew is 8 - 7.3 = 0.7. dPобм_м starts equal to
        /// Pобр, so the first difference in Клапан is 0 and resolves to index 0.
        /// </summary>
        public override void StartRegistring()
        {
            k_к = 3.18;
            Uкз = 0.011;
            Pобр = 8;
            PобрNew = 8 - 7.3;

            iter = 2;
            A = 0.02445;
            NuA = new double[,]
            {
                {0.6334, 0.4716, 0.4716, 0.5942},
                {0.6439, 0.4763, 0.4810, 0.6190},
                {0.6334 - 0.6439, 0.4716 - 0.4763, 0.4716 - 0.4810, 0.5942 - 0.6190}
            };

            // The integer products, for example 2434 * 2434 = 5,924,356, fit in int before they
            // are converted to double.
            R4 = new double[,]
            {
                {2434 * 2434, Math.Sqrt(2434 * 2311), 0.5 * Math.Sqrt(2434 * 2304), 2434 * 2263},
                {0.581 * 0.581, 0.581 * 0.582, 0.5 * Math.Sqrt(0.581 * 0.441), 0.581 * 0.611}
            };

            T4 = new double[,]
            {
                {50, 104.3, 339.39, 49.55},
                {2437.67, 2311.21, 2300, 2262.49},
                {0, 0, 0, 0},
                {0.149, 0.140, 0.135, 0.128},
                {0.94, 0.832, 0.771, 0.7},
                {0, 0, 0, 0},
            };

            Xвн_k = new double[] { 0.516, 0.507, 0.498, 0.485, 0.472, 0.465, 0.458, 0.450, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445, 0.445 };
            Xобм = new double[] { 0.516, 0.507, 0.498, 0.485, 0.472, 0.465, 0.458, 0.450, 0.445, 0.438, 0.430, 0.425, 0.416, 0.411, 0.405, 0.396, 0.380, 0.360, 0.352, 0.331, 0.300, 0.264, 0.240 };
            Rэн_1 = 61.70;
            Rэн_2 = 2;
            Uн = 0.0445;
            dPобм_м = Pобр;
            dPоб = new double[] { 0.012, 0.0128, 0.01395, 0.0151, 0.0159, 0.0167, 0.01775, 0.01875, 0.01965, 0.021, 0.022, 0.0235, 0.025, 0.0265, 0.028, 0.0297, 0.032, 0.0345, 0.0385, 0.0387, 0.0515, 0.0582, 0.0667 };
            dPобр = new double[] { 0.012, 0.0178, 0.02495, 0.0311, 0.0386, 0.0437, 0.04775, 0.0517, 0.05465, 0.058, 0.0612, 0.0645, 0.0688, 0.07195, 0.075, 0.0787, 0.082, 0.0875, 0.0955, 0.1087, 0.1315, 0.1582, 0.1867 };
        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns null when the file is absent. Every line must parse as a double; a blank or
        /// non-numeric line throws FormatException to the caller.
        /// </summary>
        private double[] LoadData(string path)
        {
            double[] result = null;
            if (File.Exists(Application.StartupPath + "\\" + path))
            {

                result = File.ReadAllLines(Application.StartupPath + "\\" + path).Select(s => double.Parse(s)).ToArray();
            }
            return result;
        }
        /// <summary>
        /// Rewrites the whole Config.txt with the given text appended as a new line, or creates the
        /// file with just that text. File errors are swallowed.
        /// </summary>
        private void SaveData(string path)
        {
            try
            {
                if (File.Exists(Application.StartupPath + "\\Config.txt"))
                {
                    string[] str = File.ReadAllLines(Application.StartupPath + "\\Config.txt");
                    File.WriteAllText(Application.StartupPath + "\\Config.txt", string.Join("\n", str) + "\n" + path);
                }
                else
                {

                    File.WriteAllText(Application.StartupPath + "\\Config.txt", path);
                }
            }
            catch (Exception exx) { }

        }
        /// <summary>
        /// For Вз = Вн = 1 the result is 1 / 0.85 ≈ 1.176. The denominator reaches zero when Вз -
        /// Вн = -1.054.
        /// </summary>
        private double Вэфф_з(double Вз, double Вн)
        {
            double result;
            result = Вз / (0.85 + (Вз - Вн) / 1.24);
            return result;
        }
        /// <summary>
        /// Finds the index of the first dPоб entry at or above Pобр - dPобм_м. A difference above
        /// the last entry, 0.0667, makes First() throw InvalidOperationException, and the index is
        /// not returned.
        /// </summary>
        private void Клапан()
        {
            var dPoб_обм = Pобр - dPобм_м;
            var number = (from double d1 in dPоб where d1 >= dPoб_обм select dPоб.ToList().IndexOf(d1)).First();
        }
        /// <summary>
        /// Maps i to a table column: 2–6 gives 0, 7–11 gives 1, 12–13 gives 2, and every other
        /// value, including 0, 1 and 14 or more, gives 3.
        /// </summary>
        private int μ_номер(int i)
        {
            int result;
            if ((i >= 2) && (i <= 6)) { result = 0; }
            else if ((i >= 7) && (i <= 11)) { result = 1; }
            else if ((i >= 12) && (i <= 13)) { result = 2; }
            else { result = 3; }
            return result;
        }
        /// <summary>
        /// The parameter iter hides the int field of the same name. The pointers are read and
        /// written at index j without bounds checks, so each of Rẽ, λ_20 and T must hold at least
        /// iter.Length values. Each call does one refinement pass.
        /// </summary>
        private unsafe void NuturalValues(int[] iter, double* Rẽ, double* λ_20, double* T)
        {
            int numberOfIterations = iter.Length;
            for (int j = 0; j < numberOfIterations; j++)
            {
                int i = iter[j];
                int μ_номер_result = μ_номер(i);
                double λ = 1.473723 * (λ_20[j] + NuA[0, μ_номер_result] * (T[j] - T4[0, μ_номер_result]));
                double ν_20 = R4[0, μ_номер_result] * Rẽ[j];
                double a = ν_20 / R4[1, μ_номер_result];
                // With a = 0 the denominator is 1 and the result equals λ. A negative λ makes
                // Math.Pow return NaN, so the comparison below is false.
                double λ_20_result = λ / (0.5 + 0.5 * Math.Sqrt(1 + 4 * a * Math.Pow(λ, 0.75)));
                double switchput = 0;
                if (Math.Abs(λ_20_result - λ_20[j]) > 0.01)
                {
                    // The sum equals λ_20_result, so an estimate that moved by more than 0.01 is
                    // replaced by the new one.
                    λ_20[j] = λ_20[j] + (λ_20_result - λ_20[j]);
                }
                else
                {
                    // A value within 0.01 is left unchanged, and the flag 1 is written to the
                    // console.
                    switchput = 1;
                    Console.WriteLine(switchput);
                }
            }

        }
        #endregion
    }
}

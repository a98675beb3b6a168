/*
 * Stores a per-planshet pressure calibration profile as an XML file under the calibrations folder,
 * checks that it has enough points and named channels, and holds measured results keyed by
 * temperature and then pressure. CalcConsts walks the profile's temperature and pressure lists in
 * order, takes only results present for both keys, and passes rows to a 3D fit whose outputs are
 * formatted as formula coefficients and error.
 */
using System.IO;
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrineNor.PressureClb
{
    public class PressureClbProfile
    {
        public static PressureClbProfile LoadProfile(string planshetName)
        {
            // Name is overwritten after loading, so the file name decides the profile's name, not
            // any Name stored inside the file.
            PressureClbProfile prof = GetFileName(planshetName).TryLoadFromXml<PressureClbProfile>(true);
            prof.Name = planshetName;
            return prof;
        }

        private static string GetFileName(string planshetName)
        {
            // The folder is created on every lookup, so both load and save can rely on it; "P1"
            // maps to CalibrationsPath\PressureClb\P1.xml.
            string path = Path.Combine(RegPaths.CalibrationsPath, "PressureClb");
            Directory.CreateDirectory(path);
            return Path.Combine(path, planshetName + ".xml");
        }

        public void Save()
        {
            // Writes under the current Name, so changing Name makes Save write to a different
            // file.
            this.SaveAsXml(GetFileName(Name));
        }

        public string Name { get; set; } // Имя планшета
        public string PressureChannelName { get; set; } // Имя канала давления
        public string TempChannelName { get; set; } // Имя кривой температуры

        public List<PressureItem> PressureList { get; set; } = new List<PressureItem>(); // Список давлений для которых необходимо откалибровать
        public List<TempItem> TempList { get; set; } = new List<TempItem>(); // Список температур для которых необходимо откалибровать

        /// <summary>
        /// Throws rather than returning false; true means at least two pressures, two temperatures
        /// and both channel names are set.
        /// </summary>
        public bool Validate()
        {
            if (PressureList.Count < 2)
            {
                throw new Exception("Необходимо указать значения давления");
            }
            if (TempList.Count < 2)
            {
                throw new Exception("Необходимо указать значения температуры");
            }
            if(string.IsNullOrWhiteSpace(PressureChannelName))
            {
                throw new Exception("Необходимо указать канал давления");
            }
            if (string.IsNullOrWhiteSpace(TempChannelName))
            {
                throw new Exception("Необходимо указать кривую температуры");
            }
            return true;
        }
    }


    public class PressureClbResult
    {
        public Dictionary<double, PressureClbResultItem> PressureItems { get; set; } = new Dictionary<double, PressureClbResultItem>();

        /// <summary>
        /// Null when no pressure points are recorded; otherwise the mean measured temperature, e.g.
        /// 20.1 and 19.9 give 20.0.
        /// </summary>
        public double? AvgTemp
        {
            get
            {
                if(PressureItems.Count > 0)
                {
                    return PressureItems.Values.Average(i => i.TempValue);
                }
                return null;
            }
        }
    }

    public class PressureClbResultItem
    {
        public PressureItem RealPressure { get; set; }
        public double PressureCode { get; set; }
        public double TempValue { get; set; }
    }

    public class PressureClbResults
    {
        /// <summary>
        /// The outer key is a profile temperature value and the inner key a profile pressure value;
        /// lookups use exact double equality.
        /// </summary>
        public Dictionary<double, PressureClbResult> TempItems { get; set; } = new Dictionary<double, PressureClbResult>();

        public string CalcConsts(PressureClbProfile profile)
        {
            List<double[]> values = new List<double[]>();
            // Combinations missing from either dictionary are skipped, so only measured points
            // enter the fit.
            foreach (var tempItem in profile.TempList)
            {
                if (TempItems.ContainsKey(tempItem.Value))
                {
                    PressureClbResult tempRes = TempItems[tempItem.Value];
                    foreach (var presItem in profile.PressureList)
                    {

                        if (tempRes.PressureItems.ContainsKey(presItem.Value))
                        {
                            PressureClbResultItem pressResItem = tempRes.PressureItems[presItem.Value];
                            double[] pres = new double[3] { pressResItem.PressureCode, pressResItem.TempValue, pressResItem.RealPressure.Value };
                            values.Add(pres);
                        }
                    }
                }

            }
            // Each row is {pressure code, measured temp, real pressure}; result indices 0–3 are
            // printed as A–D and index 4 as the error.
            var res = CalcMetrConsts.CalcConsts3D(values, true);

            return $"Формула:\r\nA * k_p + B * k_p * temp + C * temp + D\r\n\nA = {res[0]}\r\nB = {res[1]}\r\nC = {res[2]}\r\nD = {res[3]}\r\n\nПогрешность = {res[4]}";

        }

    }

}

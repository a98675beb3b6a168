using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using Brideno.Registration;

namespace Brideno
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Plansh : IPlansh
    {
        private Planshet planshet;

        /// <summary>
        /// Loads the sheet from the file, rewrites one curve's calibration and saves it back. It
        /// works on its own copy, not on the sheet held by this object.
        /// </summary>
        public void SetClbPoints(string fileName,
            string devNum, string curveName,
            bool enabled, string points, double clbDat)
        {
            // The acoustic devices' plot calibrations (plots of digital:value points) are not in
            // the planshet any more; nothing here to write them to.
#if ORIGINAL_API
            Planshet pl = Planshet.Load(fileName);
            {
                CurveCalibrations c = pl.AcousticDevices[devNum].LineCurves[curveName].CurveCalibrations;
                c.Enabled = enabled;
                // Existing sets are cleared, so the call replaces the whole calibration of the
                // curve rather than merging into it.
                c.Sets.Clear();
                // Points come as entries split by ";", each read as "plot:type-constants-pairs",
                // where pairs are "digital:value". After splitting the whole string on ";", pieces
                // without "-" are further pairs of the preceding entry and are joined back to it.
                string[] raw = points.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                List<string> merged = new List<string>();
                foreach (string piece in raw)
                {
                    if (!piece.Contains("-") && merged.Count > 0)
                        merged[merged.Count - 1] += ";" + piece;
                    else
                        merged.Add(piece);
                }
                string[] arr = merged.ToArray();
                string[] one;
                string[] str;
                string space = "32767;32640.0;32513.688;...;0.303129;0.1515645;0.0000636";
                for (int i = 0; i < arr.Length; ++i)
                {
                    one = arr[i].Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    str = one[0].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                    int plotNum = Convert.ToInt32(str[0]);
                    PlotW plot = new PlotW(plotNum);
                    plot.Constants = one[1];
                    // Replacing an existing plot number keeps the last entry for a number in the
                    // string, instead of Add throwing on a duplicate key.
                    if (pl.AcousticDevices[devNum].LineCurves[curveName].CurveCalibrations.Sets.ContainsKey(plotNum))
                        pl.AcousticDevices[devNum].LineCurves[curveName].CurveCalibrations.Sets.Remove(plotNum);
                    pl.AcousticDevices[devNum].LineCurves[curveName].CurveCalibrations.Sets.Add(plotNum, plot);
                    switch (str[1])
                    {
                        case "Ampl":
                            plot.ValueType = PlotValueType.Amplitude;
                            break;
                        case "Phase":
                            plot.ValueType = PlotValueType.Phase;
                            break;
                        // Any type other than "Phase" is treated as amplitude.
                        default:
                            plot.ValueType = PlotValueType.Amplitude;
                            break;
                    }
                    str = one[2].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int s = 0; s < str.Length; ++s)
                    {
                        if (!str[s].Contains(":"))
                            continue;
                        if (pl.AcousticDevices[devNum].LineCurves[curveName].CurveCalibrations.Sets.ContainsKey(plotNum))
                        {
                            string[] pointParts = str[s].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
                            PlotD pd = new PlotD(Convert.ToInt32(pointParts[0]), Convert.ToDouble(pointParts[1]));
                            // A repeated digital measure within one plot makes Add throw, and the
                            // sheet is then not saved.
                            plot.Points.Add(pd.DigitalMeasure, pd);
                        }
                    }
                    // The constants read from the entry are overwritten here with the fixed table,
                    // so only this table is saved.
                    pl.AcousticDevices[devNum].LineCurves[curveName].CurveCalibrations.Sets[plotNum].Constants = space;
                }
                pl.AcousticDevices[devNum].LineCurves[curveName].CurveCalibrations.ClbDate = clbDat;
                pl.Save();
            }
#endif
        }

        /// <summary>
        /// Loads the constants file, writes the curve's constants ("name = value" lines) for the
        /// device number with the calibration date, and saves it back, independent of the loaded
        /// sheet. The curve's calibration is kept; a device length of zero or less leaves the stored
        /// length as it is.
        /// </summary>
        public void SetConstData(string fileName,
            string devNum, string curveName,
            double recPointM, double clbDate,
            string consts, double devLengthM)
        {
            // The planshet's acoustic-device constants (receive point, delay) are not kept any
            // more; its caller (Main_Form's constants import) hands a constants file.
#if ORIGINAL_API
            Planshet pl = Planshet.Load(fileName);
            {
                DeviceConstants c = pl.AcousticDevices[devNum].DeviceConstants;
                double lengthCm = devLengthM * 100.0;
                // Zero or negative lengths are replaced by 1 cm, so the stored length is always
                // positive.
                if (lengthCm <= 0)
                    lengthCm = 1.0;
                double recDelayUs = 0;
                if (consts.Contains(":"))
                {
                    string[] str = consts.Split(new string[] { ":" }, StringSplitOptions.None);
                    // With colons present, the delay is taken from the eighth field, so consts
                    // needs at least eight colon-separated parts, or this throws. Either way the
                    // stored delay is the negated input.
                    recDelayUs = -Convert.ToDouble(str[7]);
                }
                else
                    recDelayUs = -Convert.ToDouble(consts);
                // The receive-point zero is shifted down by a fixed 720 cm, since 4800 * 150 /
                // 1000 = 720; a receive point of 10 m gives 1000 - 720 = 280.
                double recZeroCmU = (recPointM * 100.0) - (4800 * 150.0 / 1000.0);
                c.ReceivePointZeroCmU = recZeroCmU;
                c.ClbDate = clbDate;
                c.DeviceLengthCm = lengthCm;
                c.ReceiveDelayUs = recDelayUs;
                pl.Save();
            }
#else
            ConstantsCollection pl = ConstantsCollection.FromFile(fileName);
            CurveConstants cc = pl.GetCurveConstants(devNum, curveName) ?? new CurveConstants(curveName);
            cc.Collection = CurveConstants.FromStringList(consts).Collection;
            pl.SetCurveConstants(devNum, cc, devLengthM > 0 ? (decimal?)devLengthM : null, DateTime.FromOADate(clbDate));
            pl.Save(fileName);
#endif
        }

        public string GetCurrentPlanshet()
        {
            if (planshet != null)
            {
                MemoryStream s = new MemoryStream();
                planshet.SaveAsXml(s);
                s.Position = 0;
                return new StreamReader(s).ReadToEnd();
            }
            return string.Empty;
        }

        /// <summary>
        /// Lists devices as "key:numberInBlock/curveCount" joined by ";", with no trailing
        /// separator; gives an empty string when nothing is loaded or there are no devices.
        /// </summary>
        public string GetDevices()
        {
            // The planshet keeps no acoustic device table (number in block, curves) any more.
#if ORIGINAL_API
            if (planshet != null)
            {
                Dictionary<string, AcousticDevice>.Enumerator en =
                    planshet.AcousticDevices.GetEnumerator();
                StringBuilder all = new StringBuilder();
                string str = string.Empty;
                while (en.MoveNext())
                {
                    str = en.Current.Key + ":" + en.Current.Value.NumberInBlock.ToString() +
                        "/" + en.Current.Value.LineCurves.Count.ToString();
                    all.Append(str + ";");
                }
                // Drops the final ";" added after the last device.
                if (all.ToString() != string.Empty)
                    return all.ToString().Substring(0, all.Length - 1);
            }
#endif
            return string.Empty;
        }

        public int AcousticCount
        {
            get
            {
                if(planshet != null)
                    return planshet.Acoustics.Count;
                return 0;
            }
        }

        public int SpectrCount
        {
            get
            {
                if (planshet != null)
                    return planshet.Spectrs.Count;
                return 0;
            }
        }

        public IAcoustic GetAcoustic(int num)
        {

            return null;
        }

        public ISpectr GetSpectr(int num)
        {
            return null;
        }

        public Planshet Planshet
        {
            get { return planshet; }
            set { planshet = value; }
        }

        /// <summary>
        /// Replaces the sheet held by this object; the getters below read from it.
        /// </summary>
        public void LoadFromFile(string fileName)
        {
            planshet = Planshet.FromFile(fileName);
        }

        public string PriborNum
        {
            get
            {
                if (planshet != null)
                    return planshet.PriborNumber.ToString();
                else
                    return string.Empty;
            }
        }

        public string PriborName
        {
            get
            {
                if (planshet != null)
                    return planshet.PriborName;
                else
                    return string.Empty;
            }
        }

        public int CurvesCount
        {
            get
            {
                if (planshet != null)
                    return planshet.Curves.Count;
                else
                    return 0;
            }
        }

        public int RoadsCount
        {
            get
            {
                if (planshet != null)
                    return planshet.Roads.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Throws if no sheet has been loaded or assigned.
        /// </summary>
        public void Save(string fileName)
        {
            planshet.Save(fileName);
        }


        public IRoad GetRoad(int num)
        {
            return null;
        }

        public ILineCurve GetCurve(int num)
        {
            return null;
        }

        public bool Edit()
        {
            return true;
        }
    }
}

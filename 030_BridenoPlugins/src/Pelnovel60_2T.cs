/*
 * Plugin that links a logging device to the native Calc60Lib2 library: `Activate` reads the
 * plugin's argument string into coefficients, module name, channel suffix, an on/off option and a
 * calibration folder. `StartRegistring` uses the module name and folder to find and load a
 * calibration for the device number. It first tries a calibration file on disk. If that fails, it
 * extracts calibration bytes stored in the device constants file. All native calls go through
 * overridable wrappers. A single static side panel, created on demand, is told which calibration
 * number was loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Calibration loading and native calculation wrappers for one device; the calcValue fields are
    /// declared but not touched in the code here.
    /// </summary>
    public class Pelnovel60_2T : BasePlugin
    {
        /// <summary>
        /// Filled by `Activate` from its argument; stays 0 when the argument is absent and becomes
        /// 0 when it does not parse.
        /// </summary>
        private double firstCoefficient;
        private double secondCoefficient;
        private double calcValue1;
        private double calcValue2;
        private double calcValue3;
        private double calcValue4;
        private double calcValue5;
        private double calcValue6;
        private double calcValue7;
        private double calcValue8;
        /// <summary>
        /// Subfolder of `RegPaths.ConstPath` searched first for a ready-made calibration file.
        /// </summary>
        private string clbFolder;
        /// <summary>
        /// Its length is the window size for `WeightedAverage`, and its sum is the divisor.
        /// </summary>
        private double[] weights;
        /// <summary>
        /// One sample history per key, created on first use in `WeightedAverage`.
        /// </summary>
        private Dictionary<string, Stat> stats;
        private int counter;
        protected string ChSuf;
        private int intParameter;
        /// <summary>
        /// When non-empty, replaces the first curve's constant source when looking up the device
        /// number. Upper-cased, it becomes the side panel's `Tag`.
        /// </summary>
        protected string ModuleName;
        /// <summary>
        /// `Activate` only ever sets this to true, and only on an exact match of the trimmed
        /// argument.
        /// </summary>
        private bool optionEnabled;
        /// <summary>
        /// Static, so every instance of this plugin shares one panel and reports calibration loads
        /// to it.
        /// </summary>
        private static PelnovelSTControl sidePanelControl;

        /// <summary>
        /// `LoadClb` receives a calibration number and a directory path marshalled as an ANSI BSTR.
        /// </summary>
        [DllImport("Calc60Lib2.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool LoadClb(ushort p0, [MarshalAs(UnmanagedType.AnsiBStr)] string p1);

        [DllImport("Calc60Lib2.dll", CallingConvention = CallingConvention.StdCall)]
        private unsafe static extern bool CalcVoltage(int p0, double* p1);

        [DllImport("Calc60Lib2.dll", CallingConvention = CallingConvention.StdCall)]
        private unsafe static extern bool Calc60Data2Tmp(int ax, int ay, int az, int fx, int fy, int fz, int tmp1, int tmp2, double* Teta, double* Phi, double* Alpha, double* Gamma, double* G, double* M);

        [DllImport("Calc60Lib2.dll", CallingConvention = CallingConvention.StdCall)]
        private unsafe static extern bool Calc60Data2TmpN(int ax, int ay, int az, int fx, int fy, int fz, int tmp1, int tmp2, double* Teta, double* Phi, double* Alpha, double* Gamma, double* G, double* M, double* N);

        [DllImport("Calc60Lib2.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool Loaded();

        /// <summary>
        /// These wrappers are virtual so a subclass can redirect every native call.
        /// `StartRegistring` goes through them rather than calling the imports directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool Load_Clb(ushort num, string path)
        {
            return Pelnovel60_2T.LoadClb(num, path);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual unsafe bool Calc_Voltage(int u, double* uu)
        {
            return Pelnovel60_2T.CalcVoltage(u, uu);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual unsafe bool Calc_60Data2Tmp(int ax, int ay, int az, int fx, int fy, int fz, int tmp1, int tmp2, double* Teta, double* Phi, double* Alpha, double* Gamma, double* G, double* M)
        {
            return Pelnovel60_2T.Calc60Data2Tmp(ax, ay, az, fx, fy, fz, tmp1, tmp2, Teta, Phi, Alpha, Gamma, G, M);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual unsafe bool Calc_60Data2TmpN(int ax, int ay, int az, int fx, int fy, int fz, int tmp1, int tmp2, double* Teta, double* Phi, double* Alpha, double* Gamma, double* G, double* M, double* N)
        {
            return Pelnovel60_2T.Calc60Data2TmpN(ax, ay, az, fx, fy, fz, tmp1, tmp2, Teta, Phi, Alpha, Gamma, G, M, N);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool _Loaded()
        {
            return Pelnovel60_2T.Loaded();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            bool loaded = false;
            // The first curve's constant source names both the device-number lookup and the
            // constants file.
            string source = base.Planshet.LasCurves[0].ConstantSourse;
            if (ModuleName.Length > 0)
            {
                source = ModuleName;
            }
            string number = base.Planshet.PriborNumber.GetNumber(source);
            // The same constant string is prepended until the number has at least three
            // characters.
            while (number.Length < 3)
            {
                number = HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6150) + number;
            }
            string clbDir = Path.Combine(RegPaths.ConstPath, clbFolder);
            string clbFile = Path.Combine(clbDir, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6156) + number + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6182));
            if (File.Exists(clbFile))
            {
                int clbNumber = 0;
                string fileName = Path.GetFileNameWithoutExtension(clbFile);
                // The calibration number is the part of the file name after its fifth character.
                // For example, a remainder of "042" parses to 42. If parsing fails, `loaded` stays
                // false and the fallback below runs.
                if (int.TryParse(fileName.Substring(5, fileName.Length - 5), out clbNumber))
                {
                    // The native loader gets the directory with a constant appended, not the file
                    // path, plus the parsed number.
                    loaded = Load_Clb((ushort)clbNumber, clbDir + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6144));
                }
            }
            if (!loaded)
            {
                // Fallback: the device's entry in the constants file may carry embedded
                // calibration data.
                string constFile = RegPaths.ConstPath + source + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(11142);
                if (File.Exists(constFile))
                {
                    DeviceConstants device = ConstantsCollection.FromFile(constFile).Collection.GetItem(number) as DeviceConstants;
                    if (device != null)
                    {
                        // The loop does not stop after a success, so the last curve that has
                        // calibration data decides `loaded`.
                        foreach (CurveConstants curve in device.Collection)
                        {
                            if (curve.AdditCurveInfo.ClbFiles.Count > 0 && curve.AdditCurveInfo.ClbFiles[0].Data != null)
                            {
                                string clbPath = RegPaths.ConstPath + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(61992);
                                if (!Directory.Exists(clbPath))
                                {
                                    Directory.CreateDirectory(clbPath);
                                }
                                int nom = 0;
                                // `nom` stays 0 if the trimmed number is not an integer, so the
                                // file name and load call then use 0.
                                int.TryParse(number.Trim(), out nom);
                                // `WriteAllBytes` overwrites any earlier file of the same name.
                                // Each load therefore reads the bytes just written from the
                                // constants file.
                                File.WriteAllBytes(clbPath + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6156) + nom.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(49644)) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62004), curve.AdditCurveInfo.ClbFiles[0].Data);
                                // The cast to `ushort` keeps only the low 16 bits of `nom`.
                                loaded = Load_Clb((ushort)nom, clbPath);
                            }
                        }
                    }
                }
            }
            // On success the padded number is shown on the side panel. On failure a message box
            // titled with the source reports the source and number.
            if (loaded)
            {
                SetClbloaded(number);
            }
            else
            {
                MessageBox.Show(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62016) + source + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(5510) + number, source);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SetClbloaded(string num)
        {
            // The panel exists only after the host has called `GetSidePanelControl`, so the first
            // loads may find it null.
            if (sidePanelControl != null)
            {
                sidePanelControl.ClbLoaded(num);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            // `base.Activate` must run first, because it fills `ArgParams`, which every branch
            // below reads.
            base.Activate(argument, plt, cfg);
            if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62264)))
            {
                // The value is trimmed and passed through `StringExtentions.NormDecimal` before
                // parsing. A parse failure writes 0 into the field.
                double.TryParse(StringExtentions.NormDecimal(base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62264)].Trim()), out firstCoefficient);
            }
            if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62280)))
            {
                double.TryParse(StringExtentions.NormDecimal(base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62280)].Trim()), out secondCoefficient);
            }
            if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6482)))
            {
                int.TryParse(base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6482)].Trim(), out intParameter);
            }
            if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62296)))
            {
                ModuleName = base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62296)].Trim();
            }
            if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62312)))
            {
                ChSuf = base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(62312)].Trim();
            }
            if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(24568)))
            {
                if (base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(24568)].Trim() == HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(3016))
                {
                    optionEnabled = true;
                }
            }
            if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6126)))
            {
                clbFolder = base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6126)].Trim();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double WeightedAverage(string key, double value)
        {
            // Keeps a per-key history cut to `weights.Length` by `Stat.Limit`. Until the history
            // is full, the raw value is returned.
            if (!stats.ContainsKey(key))
            {
                stats.Add(key, new Stat());
            }
            Stat stat = stats[key];
            stat.Add(value);
            stat.Limit(weights.Length);
            if (stat.Count == weights.Length)
            {
                // Divides the weighted sum by the weight total. For example, weights {1,2,1} with
                // a history of 10, 20 and 30 give (10+40+30)/4 = 20.
                return weights.Select((weight, index) => weight * stat[index]).Sum() / weights.Sum();
            }
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            // The panel is rebuilt if it was never created or has been disposed. Otherwise the
            // existing shared panel is returned, with its `Tag` and `ChSuf` from whichever
            // instance created it.
            if (sidePanelControl == null || sidePanelControl.IsDisposed)
            {
                PelnovelSTControl control = new PelnovelSTControl();
                control.Tag = ModuleName.ToUpper();
                control.ChSuf = ChSuf;
                sidePanelControl = control;
            }
            return sidePanelControl;
        }
    }
}

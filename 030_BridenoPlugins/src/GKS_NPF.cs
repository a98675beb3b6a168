/*
 * Handles each new data frame by searching the configured finders for a peak, averaging recent
 * spectra and writing the sums into the data channels. ChannelsCalculated checks IsNewFrame, calls
 * FindAndUpdate only when both the Speed and Spectr arrays exist, and then writes the cached
 * results and dE on every call. The constructor loads settings from the user XML file, and SetGain
 * saves them again. One static form is shared, so StartRegistring closes any earlier form before
 * it opens a new one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Brideno.Registration;
namespace Brideno.Plugins
{
    public class GKS_NPF : BasePlugin
    {
        public const int SpectrSize = 256;

        private static GKS_NPF_Form fGKS_NPF_Form;

        private double _dE;

        public double dE
        {
            get => _dE;
            set
            {
                _dE = value;
            }
        }

        private GKS_NPF_MaxFinder _FindedMax;
        public GKS_NPF_MaxFinder FindedMax
        {
            get => _FindedMax;
            set
            {
                _FindedMax = value;
            }
        }

        bool p_Auto;
        public bool Auto
        {
            get => p_Auto;
            set
            {
                if (p_Auto == value)
                    return;
                p_Auto = value;
            }
        }

        /// <summary>
        /// Loads the saved config if the file exists and otherwise starts from defaults; dE then
        /// takes DefaultDE.
        /// </summary>
        public GKS_NPF()
        {
            Auto = false;
            if (File.Exists(UserConfig))
                fConfig = XmlSerrializedObject.FromFile<GKS_NPF_Config>(UserConfig);
            else
                Config = new GKS_NPF_Config();
            dE = Config.DefaultDE;
        }


        public void SaveConfig()
        {
            Config.Save(UserConfig);
        }

        string UserConfig { get => RegPaths.UserDeviceSettingsPath + "\\GKS_NPF.xml"; }


        private GKS_NPF_Config fConfig;
        public GKS_NPF_Config Config
        {
            get => fConfig;
            set
            {
                fConfig = value;
            }
        }


        /// <summary>
        /// The gain is sent and saved before the base start, and dE and Auto are reset so that each
        /// run starts from the configured defaults.
        /// </summary>
        public override void StartRegistring()
        {
            SetGain(Config.CurrentGain);
            dE = Config.DefaultDE;
            Auto = false;
            base.StartRegistring();

            if (fGKS_NPF_Form != null)
                fGKS_NPF_Form.RealClose();
            fGKS_NPF_Form = new GKS_NPF_Form(this);

            fGKS_NPF_Form.Show();
            fGKS_NPF_Form.Gain_groupBox.Visible = IsMT;
        }


        public override void StopRegistring()
        {
            if (fGKS_NPF_Form == null)
                return;

            fGKS_NPF_Form.RealClose();
        }

        public bool IsMT { get => Argument.ToLower().Trim() == "gks-npf_mt"; }
        
        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            if (!IsMT)
            {
                foreach (var sp in ((Planshet)info.Planshet).Spectrs)
                    sp.Visible = true;
            }


            base.WritingInterval(fileName, info, session);
        }
        /// <summary>
        /// A sliding window of raw spectra, oldest first, trimmed to IntSumCalcAvgCount; it is not
        /// cleared when a new run starts.
        /// </summary>
        List<float[]> FloatArrays = new List<float[]>();

        void FindAndUpdate(RegistredData data)
        {
            var arr = data.FloatArray["Spectr"];
            var speed = data.FloatArray["Speed"];

            // Cleared first, so FindedMax stays null when no finder returns a non-negative result.
            FindedMax = null;
            Config.KaMax.CompareFinder = Config.UrMax;
            Config.KaMax.MaxCompareKoef = Config.KaToUrCompareKoef;
            foreach (var Finder in Config.Finders)
                Finder.SourсeType = Config.SourсeType;

            // Finders are tried in array order, and the first one whose FindMax result is not
            // negative is used; in Auto mode dE becomes PeakE / CurrentMax, e.g. 640 / 10 gives
            // 64.
            foreach (var Finder in Config.Finders)
            {
                if (Finder.FindMax(speed, dE, Math.Abs(data.Speed)) < 0)
                    continue;
                FindedMax = Finder;
                if (Auto)
                    dE = FindedMax.PeakE / FindedMax.CurrentMax;
                break;
            }

            var spectr = arr;
            FloatArrays.Add(arr);
            while (FloatArrays.Count > Config.IntSumCalcAvgCount)
                FloatArrays.RemoveAt(0);

            // Takes the element-wise mean over the window, e.g. [2,4] and [4,8] give [3,6]; the
            // newest spectrum's length sets the size, so older arrays must be at least that long.
            arr = new float[spectr.Length];
            foreach (var fa in FloatArrays)
            {
                for (int i = 0; i < arr.Length; i++)
                    arr[i] += (float)fa[i];
            }

            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] /= FloatArrays.Count;
            }

            arr = Registration.Spectr.Smooth(arr);

            foreach (var Finder in Config.Finders)
            {
                Finder.GetIntSum(arr, dE);
            }

            Otrezki = GetSum(800, 1000, arr);
            NoiseOtrezki = GetSum(1000, Config.KaMax.L, arr);
        }

        double Otrezki;
        double NoiseOtrezki;

        /// <summary>
        /// Converts the energy bounds to bin indices by truncating division by dE, then sums the
        /// inclusive range and skips indices outside the array; with dE 64, GetSum(800, 1000)
        /// covers bins 12 to 15.
        /// </summary>
        double GetSum(double min, double max, float[] arr)
        {
            double res = 0;
            int imin = (int)(min / dE);
            int imax = (int)(max / dE);


            for (int i = imin; i <= imax; i++)
            {
                if (i < 0)
                    continue;
                if (i >= arr.Length)
                    continue;
                res += arr[i];
            }
            return res;
        }


        /// <summary>
        /// Without MT, a new frame means the counter dropped below the last stored value. With MT,
        /// any change of the counter counts, and an unchanged counter of -1 defers to HasNewData.
        /// </summary>
        protected virtual bool IsNewFrame(RegistredData data, RegData raw)
        {
            bool counterReset = raw.Counter < LastCounter;
            if (!IsMT)
            {
                // The non-MT path stores the counter on every call; the MT path stores it when it
                // changes.
                LastCounter = raw.Counter;
                return counterReset;
            }

            if (LastCounter != raw.Counter)
            {
                LastCounter = raw.Counter;
                return true;
            }

            if (raw.Counter == -1)
                return raw.HasNewData;
            return false;
        }

        int LastCounter = 0;
        /// <summary>
        /// The channels are written on every call, so the last computed values repeat between new
        /// frames.
        /// </summary>
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            if (IsNewFrame(data, raw))
            {
                if (data.FloatArray.ContainsKey("Speed") && data.FloatArray.ContainsKey("Spectr"))
                     FindAndUpdate(data);
            }

            Utils.Set(data.Chanels, "_Otrezki", Otrezki);
            Utils.Set(data.Chanels, "_NoiseOtrezki", NoiseOtrezki);
            
            foreach(var finder in Config.Finders)
            {
                Utils.Set(data.Chanels, finder.Name.ToLower() + "_Sum", finder.CurrentSum);
                Utils.Set(data.Chanels, finder.Name.ToLower() + "_rr", finder.CurrentCorrel);
                Utils.Set(data.Chanels, finder.Name.ToLower() + "_Otkl", finder.CurrentOtklon);
            }

            Utils.Set(data.Chanels, "_dE", dE);

            if (fGKS_NPF_Form != null && !fGKS_NPF_Form.IsDisposed)
            {
                fGKS_NPF_Form.SetData(data);
            }
        }

        /// <summary>
        /// The gain is truncated to int. On the non-MT path the code is shifted left 8 bits and 3
        /// is added, e.g. gain 18 gives 4611, which is sent with 166 and the code itself. Config is
        /// updated and saved after either path.
        /// </summary>
        public void SetGain(decimal gain)
        {
            if (IsMT && Registrator.CurrentConnected)
            {
                string gainHex = Convert.ToString((int)gain, 16);
                string command = string.Format("", gainHex);
                Registrator.Current.PerformComand(new RegCommand(command), null);
            }
            else
            {
                int gainCode = (int)gain;
                Registrator.SendParam((gainCode << 8) + 3, 166, gainCode);
            }

            Config.CurrentGain = gain;
            Config.Save(UserConfig);
        }
    }
}

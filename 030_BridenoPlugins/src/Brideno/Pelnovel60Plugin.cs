/*
 * Loads a calibration through the native PelnovelLoader.dll and turns each raw record into
 * azimuth, Beta, their errors, sigma, regulation time and voltage channels. StartRegistring parses
 * the plugin argument, finds a calibration .bin file or asks the user for one, and loads it on a
 * short-lived thread; the result is left in the static IsUsingClb. ChannelsCalculated then passes
 * each raw record to the native routines and adds the four angle outputs to running averages.
 * CurvesCalc, reached from timer and SK records, publishes those averages and resets them.
 * ChannelsCalculated does nothing beyond its base call until a calibration has loaded.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno
{
    public class Pelnovel60Plugin : BasePlugin
    {
        /// <summary>
        /// Only Pelnovel60 is dispatched by GetVoltage and GetChannelCalc; Pelnovel36 falls to
        /// their default branches.
        /// </summary>
        public enum ImnType { Pelnovel36 = 0, Pelnovel60 = 1 };

        private const string NoNumber = "";
        private const string ClbPrefix = "";
        private const string ClbAltPrefix = "";
        private const string ClbExt = "";
        private const string ClbAltExt = "";
        private const string ClbNotLoadedText = "Calibration was not loaded.";

        #region Вычисление ИММНа 60 лет
        /// <summary>
        /// Static, so a calibration loaded by one instance enables calculation in every instance of
        /// this plugin.
        /// </summary>
        static bool IsUsingClb = false;
        double sigma_EF;
        double sigma_ED;
        double sigma_EG;
        double sigma_EM;
        /// <summary>
        /// Accumulators filled per sample by ChannelsCalculated and emptied by CurvesCalc after
        /// their averages are taken.
        /// </summary>
        AngleAvg argPelengN = new AngleAvg(), argPelengErrN = new AngleAvg(), argVariationN = new AngleAvg(), argVariationErrN = new AngleAvg();

        [DllImport("PelnovelLoader.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool LoadClb_60(ushort ikp, [MarshalAs(UnmanagedType.AnsiBStr)] string setPath);

        public Pelnovel60Plugin()
        {
            // Tolerance around 1 for sigmaB, used only when a reper channel is configured; with
            // 0.020, samples with sigmaB between 0.98 and 1.02 exclusive are averaged.
            Variation = 0.020;
            // No file holds the default calibration folder: it comes from the config string's "clb=".
            clbPath = "";
        }

        [DllImport("PelnovelLoader.dll", CallingConvention = CallingConvention.StdCall)]
        private static unsafe extern bool Calc_60_Data(
            int pitch,
            int yaw,
            int roll,
            int xB,
            int yB,
            int zB,
            int Region,
            double* angle,        //на выходе – Az
            double* dangle,        //на выходе – погрешность определения Az
            double* gamma,      //на выходе – Beta
            double* dgamma,      //на выходе – погрешность определения Beta
            double* sigmaB,        //на выходе – среняя квадратическая ошибка измерений
            double* treg
        );

        [DllImport("PelnovelLoader.dll", CallingConvention = CallingConvention.StdCall)]
        private static unsafe extern bool Calc_60_Voltage(int volt, double* dTreg);
        #endregion

        /// <summary>
        /// These static fields pass the sensitivity and folder to the loader thread and carry its
        /// completion flag back, so they are set before the thread starts.
        /// </summary>
        static int sensivity;
        static string clbFolderPath;
        static bool undergroundState;
        int VoltageChanel;
        static Thread calcSearch;
        bool ReperChanCOS = false;
        double Variation;
        string clbPath;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            // Keys are matched trimmed and case-insensitively; entries without exactly one '=' are
            // ignored, and a repeated key overwrites the earlier value.
            string[] argsInRegistry = Argument.Split(';');
            for (int i = 0; i < argsInRegistry.Length; i++)
            {
                var param = argsInRegistry[i].Split('=');
                if (param.Length == 2)
                {
                    if (param[0].ToLower().Trim() == "voltagecalib")
                    {
                        int.TryParse(param[1].Trim(), out VoltageChanel);
                    }
                    else if (param[0].ToLower().Trim() == "chanelrepercos")
                    {
                        double rChCOS = 1.2;
                        // Only a successful parse enables reper filtering; "chanelrepercos=0.05"
                        // admits samples with sigmaB from 0.95 to 1.05 exclusive.
                        if (double.TryParse(StringExtentions.NormDecimal(param[1]), out rChCOS))
                        {
                            ReperChanCOS = true;
                            Variation = rChCOS;
                        }
                    }
                    else if (param[0].ToLower().Trim() == "clb")
                    {
                        clbPath = param[1].Trim();
                    }
                }
            }
            // Runs after parsing, so the clb folder name is already known when the calibration is
            // located.
            base.StartRegistring();

            string clbDirectory = RegPaths.ConstPath + clbPath + "\\";
            string path = "";
            string number = Planshet.PriborNumber.GetNumber(clbPath);
            // Each later prefix and extension combination is tried only when the previous
            // candidate does not exist on disk.
            if (!string.IsNullOrEmpty(number) && number.Trim() != NoNumber)
                path = clbDirectory + ClbPrefix + number + ClbExt;
            if (!File.Exists(path))
                path = clbDirectory + ClbPrefix + number + ClbAltExt;
            if (!File.Exists(path))
                path = clbDirectory + ClbAltPrefix + number + ClbAltExt;
            if (!File.Exists(path))
                path = clbDirectory + ClbAltPrefix + number + ClbExt;
            if (!File.Exists(path))
            {
                string filter = @"bin into clb file (*.bin)|*.bin";
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = filter;
                ofd.InitialDirectory = clbDirectory;
                // Cancelling leaves IsUsingClb unchanged, and no load is attempted.
                if (ofd.ShowDialog() != DialogResult.OK)
                    return;
                else
                    path = ofd.FileName;
            }

            string clbName = Path.GetFileNameWithoutExtension(path);
            int sensivityMode = 0;
            // The characters after the fifth are read as the sensitivity, so a name "abcde12"
            // gives 12. A five-character name, or a tail that is not a number, gives 0.
            if (clbName.Length >= 5)
                int.TryParse(clbName.Substring(5, clbName.Length - 5), out sensivityMode);
            object folder = Path.GetDirectoryName(path) + "\\";
            undergroundState = true;
            sensivity = sensivityMode;
            clbFolderPath = (string)folder;
            // The load runs on its own thread so the wait below can give up after about one second
            // (100 sleeps of 10 ms).
            calcSearch = new Thread(new ThreadStart(UpdatePelnovelLoader));
            calcSearch.Start();
            for (int wait = 0; wait < 100 && undergroundState; wait++)
                Thread.Sleep(10);
            // The thread is aborted whether or not it finished; a load that ends later can still
            // set IsUsingClb afterwards.
            calcSearch.Abort();
            if (!IsUsingClb)
                MessageBox.Show(ClbNotLoadedText, clbPath);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdatePelnovelLoader()
        {
            try
            {
                // An exception from the native call leaves IsUsingClb as it was, and the flag
                // below is still cleared so the waiting loop can exit.
                IsUsingClb = LoadClb_60((ushort)sensivity, clbFolderPath);
            }
            catch
            { }
            undergroundState = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void CurvesCalcByTime(OneStepRecord data)
        {
            CurvesCalc(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SkDataReceived(OneStepRecord data)
        {
            CurvesCalc(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CurvesCalc(OneStepRecord msg)
        {
            // The averages are copied into fields so that ChannelsCalculated can keep reporting
            // them after the accumulators are cleared below.
            sigma_EF = argPelengN.Averange;
            sigma_ED = argPelengErrN.Averange;
            sigma_EG = argVariationN.Averange;
            sigma_EM = argVariationErrN.Averange;
            // Averages with no samples added are published as whatever AngleAvg returns for an
            // empty set.
            Utils.Set(msg.Chanels, "SigmaMin", AngleTo360(sigma_EF));
            Utils.Set(msg.Chanels, "Theta", AngleTo360(sigma_ED));
            Utils.Set(msg.Chanels, "PelengErr", AngleTo360(sigma_EG));
            Utils.Set(msg.Chanels, "VariationErr", AngleTo360(sigma_EM));
            argPelengN.Clear();
            argPelengErrN.Clear();
            argVariationN.Clear();
            argVariationErrN.Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        unsafe double GetVoltage(ImnType imnType, int channelVoltage)
        {
            // Only Pelnovel60 is computed; any other type returns 0.
            double voltage;
            switch (imnType)
            {
                case ImnType.Pelnovel60:
                    // The native call writes the voltage through the pointer.
                    Calc_60_Voltage(channelVoltage, &voltage);
                    break;
                default:
                    return 0.0;
            }
            return voltage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        unsafe void GetChannelCalc(ImnType imnType, int xB, int yB, int zB, int pitch, int yaw, int region, int sensitivity, double* angle, double* sigmaAngle, double* gamma, double* sigmaGamma, double* sigmaB, double* dTreg)
        {
            switch (imnType)
            {
                case ImnType.Pelnovel60:
                    // The native signature takes pitch, yaw, then sensitivity in its third slot,
                    // followed by xB, yB, zB and region; the six outputs are written through the
                    // pointers.
                    Calc_60_Data(pitch, yaw, sensitivity, xB, yB, zB, region, angle, sigmaAngle, gamma, sigmaGamma, sigmaB, dTreg);
                    break;
                default:
                    return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override unsafe void ChannelsCalculated(RegistredData data, RegData raw)
        {
            base.ChannelsCalculated(data, raw);
            if (!IsUsingClb)
                return;
            double Az = 0, Azerr = 0, gamma = 0, gammaerr = 0, sigmaB = 0, dTreg = 0, voltage = 0;
            // Fixed byte positions of the raw record: 2, 4 and 6 hold X, Y and Z; 3 and 5 hold
            // pitch and yaw; 7 holds the region; 8 holds the option byte.
            byte g_nRegion = (byte)raw.DataB[7];
            byte g_nOptionalSystems = (byte)raw.DataB[8];
            // The option byte is offset by 4000, so 12 becomes 4012.
            var sensitivitySearch = g_nOptionalSystems + 4000;
            char XB = (char)raw.DataB[2];
            char YB = (char)raw.DataB[4];
            char ZB = (char)raw.DataB[6];
            char pitch = (char)raw.DataB[3];
            char yaw = (char)raw.DataB[5];
            int voltageChanelValue=0;
            // A configured channel index is read only when it lies inside DataB; otherwise the
            // voltage is computed from 0.
            if (VoltageChanel > 0)
            {
                if (VoltageChanel < raw.DataB.Length)
                    voltageChanelValue = (char)raw.DataB[VoltageChanel];
            }
            voltage = GetVoltage(ImnType.Pelnovel60, voltageChanelValue);
            GetChannelCalc(ImnType.Pelnovel60, XB, YB, ZB, pitch, yaw, g_nRegion, sensitivitySearch, &Az, &Azerr, &gamma, &gammaerr, &sigmaB, &dTreg);

            // With a reper channel configured, a sample enters the averages only when sigmaB lies
            // within Variation of 1; without one, every sample is averaged.
            if (Math.Abs(sigmaB - 1) < Variation || !ReperChanCOS)
            {
                argPelengN.AddValue(Az);
                argPelengErrN.AddValue(Azerr);
                argVariationN.AddValue(gamma);
                argVariationErrN.AddValue(gammaerr);
            }
            // These are the averages last published by CurvesCalc, not including this sample;
            // sigma, dTreg and voltage are from this sample.
            Utils.Set(data.Chanels, "SigmaMin", AngleTo360(sigma_EF));
            Utils.Set(data.Chanels, "Theta", AngleTo360(sigma_ED));
            Utils.Set(data.Chanels, "PelengErr", AngleTo360(sigma_EG));
            Utils.Set(data.Chanels, "VariationErr", AngleTo360(sigma_EM));
            Utils.Set(data.Chanels, "Sigma", sigmaB);
            Utils.Set(data.Chanels, "DTreg", dTreg);
            Utils.Set(data.Chanels, "Voltage", voltage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double AngleTo360(double angle)
        {
            // The C# remainder keeps the sign of its operand, so negatives are shifted up: -30
            // gives 330, and 725 gives 5.
            double temp = angle % 360;
            while (temp < 0) temp += 360;
            return temp;
        }
    }
}

/*
 * Turns raw tool samples into twenty computed channels through a native calculation wrapper, and
 * keeps a text log of each step. A calibration file must first be loaded in StartRegistring; until
 * that load succeeds, RegDataReceived ignores every sample. Each new sample is read from the raw
 * array at the offset set in Activate and passed to the wrapper. The results are kept in nullable
 * fields, which ChannelsCalculated later copies into the registered data. StartRecord starts a
 * fresh log and StopRecord writes it to the backup folder.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using IK5Wrapper;

namespace Brideno.Plugins
{
    public class Lornelio_5IK : BasePlugin
    {
        private IK5Wrapper.IK5Wrapper mWrapper;
        /// <summary>
        /// Gate for RegDataReceived; it becomes true only when the wrapper reports a successful
        /// calibration load.
        /// </summary>
        private bool calibLoaded = false;
        /// <summary>
        /// The results of the latest successful calculation, one field per output channel; a null
        /// value means the channel is not written.
        /// </summary>
        private float? temperature;
        private float? d14_temp;
        private float? c_depth;
        private float? kk_pr_r;
        private float? kk_pr_u;
        private float? kk_alpha;
        private float? kk_beta;
        private float? kk_gamma;
        private float? azimuth;
        private float? roll;
        private float? tang;
        private float? sen;
        private float? hirls;
        private float? keyel;
        private float? horv;
        private float? keyv;
        private float? s_pl;
        private float? dhh;
        private float? doy;
        private float? extra;
        /// <summary>
        /// Log text built up between StartRecord and StopRecord.
        /// </summary>
        private StringBuilder sbIK = new StringBuilder();
        /// <summary>
        /// Offset of the first of the twenty input values within raw.DataB; it stays 0 unless
        /// Activate parses one.
        /// </summary>
        private int chv;

        /// <summary>
        /// C runtime floating-point control word; calling it with a mask of 0 only reads the
        /// current word.
        /// </summary>
        [DllImport("msvcr70.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
public static extern int _controlfp(int value, uint mask);

        /// <summary>
        /// Resolves a numeric id to a string; every channel name, file-name part and format string
        /// in this class comes from here.
        /// </summary>
        private static string GetString(int id)
        {
            return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            // If the dialog is cancelled, calibLoaded keeps its previous value.
            base.StartRegistring();
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "ИНФ(*.inf)|*.inf";
            openFileDialog.InitialDirectory = Brideno.RegPaths.ConstPath;
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            calibLoaded = mWrapper.LoadCalibrationFile(openFileDialog.FileName);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetChannel(float? a, string b, RegistredData c)
        {
            if (a.HasValue)
            {
                Brideno.Utils.Set(c.Chanels, b, (double)a.Value);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            SetChannel(temperature, GetString(69432), data);
            SetChannel(d14_temp, GetString(69456), data);
            SetChannel(c_depth, GetString(69480), data);
            SetChannel(kk_pr_r, GetString(69504), data);
            SetChannel(kk_pr_u, GetString(69528), data);
            SetChannel(kk_alpha, GetString(69552), data);
            SetChannel(kk_beta, GetString(69576), data);
            SetChannel(kk_gamma, GetString(69600), data);
            SetChannel(azimuth, GetString(69624), data);
            SetChannel(roll, GetString(69648), data);
            SetChannel(tang, GetString(69672), data);
            SetChannel(sen, GetString(69696), data);
            SetChannel(hirls, GetString(69720), data);
            SetChannel(keyel, GetString(69744), data);
            SetChannel(horv, GetString(69768), data);
            SetChannel(keyv, GetString(69792), data);
            SetChannel(s_pl, GetString(69816), data);
            SetChannel(dhh, GetString(69840), data);
            SetChannel(doy, GetString(69864), data);
            SetChannel(extra, GetString(69888), data);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
            sbIK = new StringBuilder();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StopRecord()
        {
            // The file name is built from the backup path, two looked-up parts and the current
            // date string; WriteAllText replaces any existing file of that name.
            File.WriteAllText(Brideno.RegPaths.BackUpPath + GetString(8082) + Brideno.StringExtentions.GetDateString(true) + GetString(69912), sbIK.ToString());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            int chv1 = 0;
            // If the key is missing or its value is not an integer, chv keeps its earlier value.
            if (!base.ArgParams.ContainsKey(GetString(6450)))
            {
                return;
            }
            if (!int.TryParse(base.ArgParams[GetString(6450)], out chv1))
            {
                return;
            }
            chv = chv1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            if (!calibLoaded)
            {
                return;
            }
            if (!raw.HasNewData)
            {
                return;
            }

            double[] chr = new double[20];
            for (int i = 0; i < 20; i++)
            {
                // Takes a window of twenty values; for example, chv = 4 gives chr[0] = DataB[4]
                // through chr[19] = DataB[23].
                chr[i] = raw.DataB[i + chv];
            }

            sbIK.AppendFormat(GetString(69950), raw.Time.ToShortDateString(), raw.Time.ToShortDateString(), raw.Depth_M);
            sbIK.AppendLine(GetString(69984));
            for (int i = 0; i < 20; i++)
            {
                // This dump lists DataB[0..19] without the chv offset.
                sbIK.AppendFormat(GetString(70010), raw.DataB[i]);
            }
            sbIK.AppendLine();
            sbIK.AppendLine(GetString(70026));
            // The inputs are logged in the same order as they are passed to Calculate: chr[16..19]
            // first, then chr[0..15].
            sbIK.AppendFormat(GetString(70056), new object[] { chr[16], chr[17], chr[18], chr[19], chr[0], chr[1], chr[2], chr[3], chr[4], chr[5], chr[6], chr[7], chr[8], chr[9], chr[10], chr[11], chr[12], chr[13], chr[14], chr[15] });
            sbIK.AppendLine();

            try
            {
                _controlfp(_controlfp(0, 0), uint.MaxValue);
                // Saves the control word so it can be put back after the native call, which keeps
                // any change made by the wrapper from leaking into managed code.
                int savedFpControl = _controlfp(0, 0);
                // Fills all twenty result fields, which ChannelsCalculated reads later.
                mWrapper.Calculate(chr[16], chr[17], chr[18], chr[19], chr[0], chr[1], chr[2], chr[3], chr[4], chr[5], chr[6], chr[7], chr[8], chr[9], chr[10], chr[11], chr[12], chr[13], chr[14], chr[15], out temperature, out d14_temp, out c_depth, out kk_pr_r, out kk_pr_u, out kk_alpha, out kk_beta, out kk_gamma, out azimuth, out roll, out tang, out sen, out hirls, out keyel, out horv, out keyv, out s_pl, out dhh, out doy, out extra);
                _controlfp(savedFpControl, uint.MaxValue);
                sbIK.AppendLine(GetString(70320));
                sbIK.AppendFormat(GetString(70352), new object[] { temperature, d14_temp, c_depth, kk_pr_r, kk_pr_u, kk_alpha, kk_beta, kk_gamma, azimuth, roll, tang, sen, hirls, keyel, horv, keyv, s_pl, dhh, doy, extra });
                sbIK.AppendLine();
                sbIK.AppendLine();
            }
            catch
            {
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Lornelio_5IK()
        {
            jqf9C4uwty1npQ2wttN.rLb46Nu87TrXedVwKyt.aCjOhQvz3achN();
            // One wrapper instance serves both the calibration load and every calculation.
            mWrapper = new IK5Wrapper.IK5Wrapper();
        }

    }
}

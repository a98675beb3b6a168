/*
 * Wraps two CalcMKM.dll functions. One takes a calibration path, a probe number and four float
 * pointers. The other takes a raw ushort pointer, the same four float pointers and an output
 * pointer. The constructor sizes the arrays and sets a default probe number. Activate later sets a
 * default class name, calls base.Activate, and then lets argument keys replace the class name and
 * the probe number.
 */
using System;
using Brideno.Registration;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public class KaskadMKM : KaskadDllBase
    {
        /// <summary>
        /// The native side works through raw pointers, so any arrays passed in must be pinned and
        /// long enough for what it accesses.
        /// </summary>
        [DllImport("CalcMKM.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int CalcClbKoef(string pathCls, int probeNum, float* pCoef1, float* pCoef2, float* pCoef3, float* pCoef4);

        [DllImport("CalcMKM.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void CalcFrame(ushort* dataRaw, float* pCoef1, float* pCoef2, float* pCoef3, float* pCoef4, float* dataCalc);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            this.ClsName = Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(77224));
            base.Activate(argument, plt, cfg);
            // The class name is replaced only when the lowercased value ends with the same text as
            // the key itself.
            if (base.ArgParams.ContainsKey(Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532))))
            {
                if (base.ArgParams[Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532))].ToLower().EndsWith(Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532))))
                {
                    this.ClsName = base.ArgParams[Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532))].Trim();
                }
            }
            // The probe number changes only when the value parses as an int. For example, "12"
            // gives 12, while "abc" or an empty value fails TryParse and leaves 9149 from the
            // constructor.
            if (base.ArgParams.ContainsKey(Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6450))))
            {
                int value;
                if (int.TryParse(base.ArgParams[Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(6450))], out value))
                {
                    this.probeNumber = value;
                }
            }
        }

        public override int ToolAdress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 59392;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadMKM() : base()
        {
            // Rectangular arrays: clbMatrix holds 2×3 = 6 floats and clbCross holds 2×2 = 4.
            this.clbMatrix = new float[2, 3];
            this.clbOffsets = new float[3];
            this.clbScales = new float[3];
            this.clbCross = new float[2, 2];
            this.dataCalc = new float[22];
            this.probeNumber = 9149;
        }

        private float[,] clbMatrix;

        private float[] clbOffsets;

        private float[] clbScales;

        private float[,] clbCross;

        private float[] dataCalc;

        private bool isCalibrationLoaded;

        private int probeNumber;

        /// <summary>
        /// Because the field is private static, each KaskadMKM instance shares this one slot, and
        /// it is reachable only inside this class.
        /// </summary>
        private static KaskadMKM activeInstance;
    }
}

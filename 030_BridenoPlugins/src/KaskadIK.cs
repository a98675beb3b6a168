/*
 * Sets up a KaskadDllBase subclass around three native entry points: two from CalcIK.dll and
 * _controlfp from the C runtime. The constructor allocates fixed-length int and float buffers.
 * Activate assigns default Mnem and ClsName strings before calling base.Activate, then checks
 * ArgParams afterwards, so a matching argument key replaces a default.
 */
using Brideno.Registration;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public class KaskadIK : KaskadDllBase
    {
        /// <summary>
        /// Both CalcIK.dll functions take a mnemonic string followed by raw pointers, so callers
        /// must pass pinned buffers at least as long as the native code reads or writes.
        /// </summary>
        [DllImport("CalcIK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int CalcClbKoef(string MnemProbe, string path_cls, int probe_num, int* pIsClb, float* pGamAir, float* pCoef, float* pFiar, float* pGamma, float* pPrmPol, float* pOprSig, float* pCof, float* pSico);
        [DllImport("CalcIK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void CalcFrameIK(string MnemProbe, ushort* DATA_RAW, float* GamAir, float* Coef, float* Cof, float* Sico, float* DATA_CALC);
        /// <summary>
        /// _controlfp sets the C runtime's floating-point control word, and the mask selects which
        /// bits of the value take effect.
        /// </summary>
        [DllImport("msvcr70.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int _controlfp(int value, uint mask);
        private bool isCalibrationLoaded = false;
        private int probeNumber;
        private int stepCount;
        private int[] isClb;
        private float[] gamAir;
        private float[] coef;
        private float[] fiar;
        private float[] gamma;
        private float[] prmPol;
        private float[] oprSig;
        private float[] cof;
        private float[] sico;
        private float[] dataCalc;
        /// <summary>
        /// Because the field is static, every KaskadIK instance shares this single slot.
        /// </summary>
        internal static KaskadIK activeInstance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            this.Mnem = Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(77126));
            this.ClsName = Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(77138));
            base.Activate(argument, plt, cfg);
            // ClsName is replaced only when this key is present and its lowercased value ends with
            // the same text as the key itself. Otherwise the default assigned above stays.
            if (base.ArgParams.ContainsKey(Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532))))
            {
                if (Convert.ToString(base.ArgParams[Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532))].ToLower()).EndsWith(Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532))))
                {
                    this.ClsName = base.ArgParams[Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(7532))].Trim();
                }
            }
            // This check runs last. When both keys are given, the class name built here from the
            // uppercased mnemonic plus a suffix overwrites the one from the previous branch.
            if (base.ArgParams.ContainsKey(Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14202))))
            {
                this.Mnem = base.ArgParams[Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(14202))].ToUpper();
                this.ClsName = this.Mnem + Convert.ToString(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(64164));
            }
        }

        public override int ToolAdress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 24576;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadIK() : base()
        {
            // Activate in this class never reassigns the probe number, so 8899 is the value every
            // instance keeps.
            this.probeNumber = 8899;
            this.stepCount = 5;
            // The buffer lengths are fixed here and are named after the pointer parameters of
            // CalcClbKoef and CalcFrameIK. For example, oprSig has 900 elements and dataCalc has
            // 1045.
            this.isClb = new int[50];
            this.gamAir = new float[200];
            this.coef = new float[100];
            this.fiar = new float[500];
            this.gamma = new float[300];
            this.prmPol = new float[100];
            this.oprSig = new float[900];
            this.cof = new float[100];
            this.sico = new float[100];
            this.dataCalc = new float[1045];
        }
    }
}

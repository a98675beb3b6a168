/*
 * Plugin for the TVER probe that declares native calibration and frame-calculation entry points.
 * When activated with CLB=1, it rewrites incoming register words in place. Activate must run
 * before RegDataReceived, because the calibration flag it sets decides whether the first 20 data
 * words are altered.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class TverIK : BasePlugin
    {
        /// <summary>
        /// The native routines write through raw pointers, so callers must pin buffers at least as
        /// large as the native code fills.
        /// </summary>
        [DllImport("CalcIK_2014.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int CalcClbKoef(
            string MnemProbe, string path_cls, int probe_num,
            int* pIsClb, float* pGamAir, float* pCoef,
            float* pFiar, float* pGamma, float* pPrmPol,
            float* pOprSig, float* pCof, float* pSico);

        [DllImport("CalcIK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void CalcFrame(
            string MnemProbe, float* pRaw, float* pGamma, double* pIcfs,
            float* pResist, float* pGamAir, float* pCoef, float* pCof, float* pSico);


        /// <summary>
        /// Sets the floating-point control word bits selected by mask and returns the resulting
        /// control word.
        /// </summary>
        [DllImport("msvcr70.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 _controlfp(Int32 value, UInt32 mask);
        /// <summary>
        /// Virtual wrapper so a subclass can replace the native calibration call; it passes every
        /// argument unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual unsafe int _CalcClbKoef(
            string MnemProbe, string path_cls, int probe_num,
            int* pIsClb, float* pGamAir, float* pCoef,
            float* pFiar, float* pGamma, float* pPrmPol,
            float* pOprSig, float* pCof, float* pSico) { return CalcClbKoef(MnemProbe, path_cls, probe_num, pIsClb, pGamAir, pCoef, pFiar, pGamma, pPrmPol, pOprSig, pCof, pSico); }

        protected int[] IsClb;
        protected float[] GamAir;
        protected float[] Coef;
        protected float[] Cof;
        protected float[] Sico;
        protected string DevName;
        protected bool ConstLoaded;
        protected int DataShift;
        private string probeName;
        private bool calibrationMode;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // If CLB is absent, calibration stays off; if its value fails to parse, TryParse
            // leaves 0, so only an exact value of 1 enables it.
            if (ArgParams.ContainsKey("CLB"))
            {
                int ok = 0;
                Int32.TryParse(ArgParams["CLB"], out ok);
                calibrationMode = (ok == 1);
            }
            else
            {
                calibrationMode = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            if (calibrationMode)
            {
                for (int i = 0; i < 20; i++)
                {
                    // Guards packets with fewer than 20 words.
                    if (i < raw.DataB.Length)
                    {
                        // The & binds tighter than ^, so the low 14 bits are kept and then bit 13
                        // is flipped; for example 0x1234 becomes 0x3234 and 0xE000 becomes 0x0000.
                        raw.DataB[i] = (ushort)(raw.DataB[i] & 0x3FFF ^ 0x2000);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TverIK()
        {
            // Fixed-size working buffers are allocated once per plugin instance.
            IsClb = new int[50];
            GamAir = new float[200];
            Coef = new float[100];
            Cof = new float[500];
            Sico = new float[300];

            DevName = "MADK";
            probeName = "TVER";
        }
    }
}

/*
 * Declares a plugin that holds calibration arrays and binds two C-convention functions from
 * CalcIK.dll. Both take a probe mnemonic and pointers to int, float and double buffers. The first
 * is reachable through a virtual wrapper that derived classes can override to replace the native
 * call. The shown members allocate none of these buffers.
 */
using System.Runtime.InteropServices;
using Brideno.Registration;
using Brideno.Common;

namespace Brideno.Plugins
{
    public class TverIK : BasePlugin
    {
        /// <summary>
        /// These arrays are meant to be passed as pointers to the native functions; whoever calls
        /// them must allocate the arrays with at least the lengths the DLL writes and pin them
        /// during the call.
        /// </summary>
        protected int[] IsClb;
        protected float[] GamAir;
        protected float[] Coef;
        protected float[] Cof;
        protected float[] Sico;

        protected string DevName;
        protected bool ConstLoaded;

        // смещение данных в пакете
        protected int DataShift;

        // гамма узла (телефона)
        private string _NodeGamma;

        // признак использования предыдущих данных для входного потока
        private bool _UsePreviousData;

        /// <summary>
        /// With default marshaling, the string arguments go to the DLL as ANSI char pointers; the
        /// int return value is passed back unchanged by the wrapper below.
        /// </summary>
        [DllImport("CalcIK.dll", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern int CalcClbKoef(string MnemProbe, string path_cls, int probe_num, int* pIsClb, float* pGamAir, 
            float* pCoef, float* pFiar, float* pGamma, float* pPrmPol, float* pOprSig, float* pCof, float* pSico);

        [DllImport("CalcIK.dll", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern void CalcFrame(string MnemProbe, float* pRaw, float* pGamma, double* pIcfs, float* pResist,
            float* pGamAir, float* pCoef, float* pCof, float* pSico);

        /// <summary>
        /// Forwards every argument unchanged to the native CalcClbKoef and returns its result;
        /// being virtual, it lets a subclass substitute or wrap the DLL call without touching
        /// callers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual unsafe int _CalcClbKoef(string MnemProbe, string path_cls, int probe_num, int* pIsClb, float* pGamAir, 
            float* pCoef, float* pFiar, float* pGamma, float* pPrmPol, float* pOprSig, float* pCof, float* pSico)
        {
            return CalcClbKoef(MnemProbe, path_cls, probe_num, pIsClb, pGamAir, pCoef, pFiar, pGamma, pPrmPol, pOprSig,
                pCof, pSico);
        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(
                      System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }
    }
}

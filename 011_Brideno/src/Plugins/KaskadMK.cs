/*
 * A KaskadDllBase plugin that binds two Cdecl entry points of the native CalcMLL.dll and keeps
 * float coefficient and calibration fields. Its overrides Activate, StartRegistring and
 * ChannelsCalculated have empty bodies, and ToolAdress reports 0.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class KaskadMK : KaskadDllBase
    {
        private float[,] _calibrationTable;

        private float[] _coefM;

        private float[] _coefK;

        private float[] _coefR;

        private float[] _coefL;

        private bool _isCalibrated;

        private int _paramCount;

        /// <summary>
        /// The four float pointers must point to pinned buffers, for example fixed over float
        /// arrays, that stay valid for the whole native call. The native int result is returned as
        /// is.
        /// </summary>
        [DllImport("CalcMLL.dll", EntryPoint = "CalcClbKoef", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern int CalcClbKoef(string strParamsPnt, int iParCount, float* pqM, float* pqK, float* pqR, float* pqL);

        /// <summary>
        /// Takes the ushort frame buffer and three float buffers by pointer, so callers must pin
        /// each of them for the call's duration. Nothing is returned.
        /// </summary>
        [DllImport("CalcMLL.dll", EntryPoint = "CalcFrame", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern void CalcFrame(ushort* pscTxArr, float* pqBMm, float* pqBMd, float* pqM, float* pqK, float* pqR);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
        }

        public override int ToolAdress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadMK()
        {
        }
    }
}

/*
 * Declares two Cdecl entry points in the native CalcLL.dll and holds float and probe fields beside
 * them. The StartRegistring and ChannelsCalculated overrides are empty, so neither native call is
 * made here.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno.Common;

namespace Brideno.Plugins
{
    public class BK_7_9 : BasePlugin
    {
        /// <summary>
        /// Takes a path, a probe number and an UnderType, and receives float pointers. Callers need
        /// an unsafe context and must pin managed arrays with fixed for the whole call.
        /// </summary>
        [DllImport("CalcLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int CalcClbKoef(string path_cls, int probe_num, int UnderType, float* rKof7, float* rKof9, float* Koefs);

        /// <summary>
        /// Takes raw ushort data, two float values and float pointers, and returns nothing. The
        /// buffers must stay pinned while the native code runs.
        /// </summary>
        [DllImport("CalcLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void CalcFrame(ushort* DATA_RAW, float rKof7, float rKof9, float* Koefs, float* DATA_CALC);

        private float koef7;
        private float koef9;
        private float[] koefs;
        private bool calibrationLoaded;
        private int probeNumber;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }
    }
}

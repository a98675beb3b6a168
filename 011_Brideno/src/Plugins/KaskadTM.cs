/*
 * A KaskadDllBase plugin that exposes two public cdecl entry points from CalcAMS.dll: one fills a
 * float coefficient buffer from a calibration file path and probe number, the other combines two
 * raw ushort buffers with those coefficients into a float output buffer. The Rx float array field
 * matches the buffer type both calls take.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public class KaskadTM : KaskadDllBase
    {
        [DllImport(@"CalcAMS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int CalcClbKoef(string PathCLS, int ProbeNum, float* Koef);

        [DllImport(@"CalcAMS.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void CalcFrame(ushort* RawAcce, ushort* RawTens, float* Koef, float* CALC);

        private float[] Rx;
        private bool crcOk;
        private int sleepCounter;
        private string[] CALCname;

        /// <summary>
        /// This plugin reports tool address 0.
        /// </summary>
        public override int ToolAdress
        {

            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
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
        public KaskadTM()
        {
        }
    }
}

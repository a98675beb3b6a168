/*
 * Declares a plugin on KaskadDllBase whose overrides for activation, registration start and
 * channel calculation have empty bodies and whose tool address is always 0. It also binds cdecl
 * native entry points from CalcTP.dll and the C runtime's _controlfp, and holds fixed-size float
 * buffers with an initialization flag and a frame counter.
 */
using Brideno.Registration;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public class KaskadTD : KaskadDllBase
    {
        /// <summary>
        /// The native side receives a raw float pointer, so a managed array passed here must be
        /// pinned, for example with fixed, for the whole call.
        /// </summary>
        [DllImport("CalcTP.dll", CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int CalcClbKoef(string s, int iching, float* masPorK2);

        /// <summary>
        /// No buffer lengths are passed with these pointers, so each buffer must be pinned and
        /// already sized for the native call.
        /// </summary>
        [DllImport("CalcTP.dll", CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern void CalcFrame(string s, ushort* dataBuff, float* par, float* data);

        /// <summary>
        /// The bits set in mask are replaced by the matching bits of value in the floating-point
        /// control word, and the resulting word is returned.
        /// </summary>
        [DllImport("msvcr70.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int _controlfp(int value, uint mask);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {          
        }

        public override int ToolAdress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadTD()
        {
        }

        /// <summary>
        /// The state starts unset: two 4000-element buffers and a zero frame count.
        /// </summary>
        private bool _initialized = false;
        private float[] _coefficients = new float[4000];
        private float[] _frameData = new float[4000];
        private int _frameCount = 0;


    }
}

/*
 * A plugin built on KaskadDllBase that binds two cdecl entry points from CalcNk.dll. The first
 * fills a float coefficient buffer for a probe number from a calibration file path. The second
 * takes a ushort frame, a float set value and a coefficient buffer, and writes float and ushort
 * output buffers. The float and ushort array fields have the element types these pointer
 * parameters take.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public class KaskadNK : KaskadDllBase
    {
        [DllImport(@"CalcNk.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int PreparationCalibrationData2NkFromClbFile(int BufferSize, string PathCLS, int ProbeNumber, float* Koef);

        [DllImport(@"CalcNk.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int CalculationFrame2Nk(int BufferAdc12, ushort* VAL2Nk, float SetUs, float* Koef, float* CALC, ushort* RSLT);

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

        private bool crcOk;
        private float[] Rx_Koef;
        private float[] NK_CALC;
        private ushort[] NK_RSLT;
        int sleepCounter;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int StrobEpromFrames()
        {
            return 0;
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
        public KaskadNK()
        {
        }

        /// <summary>
        /// Each name has an explicit integer from 0 to 5, so reordering the members keeps its
        /// value.
        /// </summary>
        public enum SingleValuesNames
        {
            GR = 0,
            GRDN = 1,
            TRNP = 2,
            ITNT = 3,
            CCLC = 4,
            NCAL = 5,
        }
    }
}

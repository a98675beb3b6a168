/*
 * Declares a KaskadDllBase plugin that binds two Cdecl entry points in CalcGgk.dll. One fills a
 * float buffer with calibration data read from a named calibration file, starting at a given
 * channel number. The other takes a raw ushort frame and a depth, together with a calibration-data
 * pointer, and writes into float and ushort output buffers. The buffers are static 1024-element
 * arrays that every instance shares.
 */
using Brideno.Registration;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class KaskadGGK : KaskadDllBase
    {
        //структуры данных для функций обертки
        public enum SingleValuesNames { RHOB, GR, DCAL, ITEM = 3 }
        private bool bAlreadyLoaded = false;
        [DllImport("CalcGgk.dll", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int PreparationCalibrationDataGgkFromClbFile(int iArraySize, string lpszInpCalibrFileName, int iCalibrationChanelBeginNum,
            float* pfCalibrationDataOut);
        /// <summary>
        /// The native side gets only a pointer and a size, so any size passed with this buffer must
        /// stay at or below 1024 elements.
        /// </summary>
        private static float[] fCalibrationDataOut = new float[1024];
        [DllImport("CalcGgk.dll", CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int CalculationFrameGgk(int iArraySizeSource, ushort* pusSource, float fDepth,
            float* pfArrayGgkCountsDensityZond, float* pfArrayCalibrationData, ushort* pusArrayCalcChanelsOut);
        private static float[] fArrayGgkCountsDensityZond = new float[1024];
        private static ushort[] usArrayCalcChanelsOut = new ushort[1024];
        int iArraySizeGgk = 0;

        public override int ToolAdress
        {
            get
            {
                return 0;
            }
        }

        private int SetNormDevideByBarrier()
        {
            return 0;
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
        }

        public override void StartRegistring()
        {
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }


    }
}

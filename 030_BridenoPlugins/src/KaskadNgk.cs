/*
 * Wraps a native calculation library to turn raw frames of unsigned 16-bit words into calculated
 * float values. Both native calls share the calibrationCoefs array: LoadCoef has the library fill
 * it from a calibration file, and CalcDataFrame passes it back for each frame. Each call also
 * sends a device type code derived from the mnemonic.
 */
using Brideno;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public class KaskadNgk : KaskadDllBase2
    {
        [DllImport(@"CalcNgk.dll", EntryPoint = "PreparationCalibrationDataNgkFromClbFile", CallingConvention = CallingConvention.Cdecl)]
        static extern int PreparationCalibrationDataNgkFromClbFile(int p0, string p1, int p2, float[] p3);
        private float[] calibrationCoefs;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override float[] CalcDataFrame(ushort[] dataRaw)
        {
            float[] result = new float[4];
            // Converts the device cycle, taken as milliseconds, to minutes. For example, 3000
            // gives 3000 / 1000 / 60 = 0.05.
            float cycleMinutes = PriborConfig.DeviceCicle / 1000f / 60f;
            CalculationFrameNgk(GetDeviceType(), dataRaw, cycleMinutes, calibrationCoefs, result);
            return result;
        }

        [DllImport(@"CalcNgk.dll", EntryPoint = "CalculationFrameNgk", CallingConvention = CallingConvention.Cdecl)]
        static extern int CalculationFrameNgk(int p0, ushort[] p1, float p2, float[] p3, float[] p4);

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int LoadCoef(string clsFile, int num)
        {
            // Returns the native status code, and the native routine writes the coefficients into
            // calibrationCoefs in place.
            return PreparationCalibrationDataNgkFromClbFile(GetDeviceType(), clsFile, num, calibrationCoefs);
        }

        /// <summary>
        ///0x5000
        /// </summary>
        public override int ToolAdress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0x5000; }
        }
        protected override int DataRawSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0xa; }
        }
        protected override string ChPrefix { [MethodImpl(MethodImplOptions.NoInlining)] get => "NGK_"; }

        #region Private Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetDeviceType()
        {
            // A null mnemonic and any unmatched one both fall back to 3, the same code as ГФК-430.
            if (base.Mnem == null)
                return 3;
            string upper = ((string)base.Mnem).ToUpper();
            if (upper == "КВГД-1")
                return 1;
            if (upper == "ГФК-110")
                return 2;
            if (upper == "ГФК-430")
                return 3;
            if (upper == "ГФК-630")
                return 4;
            if (upper == "ГГК-ПЛ2")
                return 5;
            return 3;
        }

        #endregion;

        #region Protected Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string[] GetCalcFrameNames()
        {
            return new string[] { "Woda_deg_mmHg", "Nap_Rok_l", "Temp_deg_deg" };
        }
        #endregion;

        #region Public Constructors
        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadNgk()
        {
            // Allocated once here so that LoadCoef and CalcDataFrame work on the same buffer.
            calibrationCoefs = new float[0x2];
        }
        #endregion;
    }

}

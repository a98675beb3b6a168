/*
 * Configures a tool plugin built on KaskadDllBase: the constructor allocates three 1024-element
 * buffers, and Activate sets the mnemonic, configuration class and module name, calls the base
 * Activate, then lets argument parameters override the configuration class and model number.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brideno.Registration;
using Brideno.WinForms;

namespace Brideno.Plugins
{
    public class KaskadNK : KaskadDllBase
    {
        /// <summary>
        /// Both imports use cdecl and take raw pointers, so managed arrays passed to them must be
        /// pinned.
        /// </summary>
        [DllImport("CalcNk.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static int PreparationCalibrationData2NkFromClbFile(int scale, string modelFileName, int detectorsCount, float* modelCalibrationData);
        [DllImport("CalcNk.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static int CalculationFrame2Nk(int modelNumber, ushort* count200MkSec, float assimilatorIntegrationTime, float* modeCalibrationData, float* dispersionE1E2, ushort* auxiliaryData);
        public enum SingleValuesNames
        {
            GR,         // 0
            GRDN,       // 1
            TRNP,       // 2
            ITNT,       // 3
            CCLC,       // 4
            NCAL,       // 5
        }

        bool IsCalibrated = false;
        float[] E1E2;
        float[] CalibrationCoefficients;
        ushort[] auxiliaryData;
        int ModelNumber;

        public override int ToolAdress
        {
            get { return 20480; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            Mnem = "EX";
            ClsName = "DeviceConfig";
            ModuleName = "Ионосфера";
            // The fields above are set before the base call, so it sees them.
            base.Activate(argument, plt, cfg);

            if (ArgParams.ContainsKey("config"))
            {
                // The suffix test runs before Trim, so "MyConfig " with a trailing space fails and
                // ClsName stays unchanged.
                if (ArgParams["config"].ToLower().EndsWith("config"))
                    ClsName = ArgParams["config"].Trim();
            }

            if (ArgParams.ContainsKey("modelnumber"))
            {
                int modelNumber;
                // A non-numeric value leaves ModelNumber as it was.
                if (int.TryParse(ArgParams["modelnumber"], out modelNumber))
                    ModelNumber = modelNumber;
            }
        }

        public KaskadNK()
        {
            E1E2 = new float[1024];
            CalibrationCoefficients = new float[1024];
            auxiliaryData = new ushort[1024];
        }
    }
}

/*
 * Declares the native calibration and frame routines of CalcBMML.dll with cdecl calling, along
 * with fixed-size buffers for their coefficients and output. It also reads activation arguments
 * that choose the CLS file and the start channel.
 */
using Brideno;
using Brideno.Plugins;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    public class KaskadBMML : KaskadDllBase
    {
        [DllImport(ClbDllFile, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int CalcClbKoef(string PathCLS, int ProbeNum, float* KoefMB, float* KoefMGZ, float* KoefMPZ);

        [DllImport(ClbDllFile, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void CalcFrame(ushort* DATA_RAW, float* KoefMB, float* KoefMGZ, float* KoefMPZ, float* DATA_CALC);

        private const string ClbDllFile = "CalcBMML.dll";

        public override int ToolAdress => 59392;

        private float[,] KoefMB = new float[20, 30];

        private float[] KoefMGZ = new float[30];

        private float[] KoefMPZ = new float[30];

        private bool ClbLoaded;

        private float[] DATA_CALC = new float[220];

        private int StartCh = 9149;


        /// <summary>
        /// ClsName is set before base.Activate, so any use inside it sees BMML.CLS. The cls check
        /// lower-cases but does not trim first, so a value ending in a space is ignored, while the
        /// stored name keeps its case. start_ch stays 9149 unless it parses as an int.
        /// </summary>
        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            ClsName = "BMML.CLS";
            base.Activate(argument, plt, cfg);
            if (ArgParams.ContainsKey("cls") && ArgParams["cls"].ToLower().EndsWith("cls"))
            {
                ClsName = ArgParams["cls"].Trim();
            }
            if (ArgParams.ContainsKey("start_ch") && int.TryParse(ArgParams["start_ch"], out var result))
            {
                StartCh = result;
            }
        

        }
    }
}

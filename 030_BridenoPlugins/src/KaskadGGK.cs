/*
 * Plugin for the ГГК tool: it fixes its mnemonic, class and module defaults, lets the base
 * activation run, then applies overrides taken from ArgParams. It declares two pointer-based entry
 * points of CalcGgk.dll, one loading calibration amplitudes from a file and one computing a frame.
 * Three 1024-element static buffers are created once in the static constructor and shared by every
 * instance. GetTypeIndxByMnem turns Mnem into a numeric type index.
 */
using System;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    /// <summary>
    /// Плагин БП ГГК
    /// </summary>
    public class KaskadGGK : KaskadDllBase
    {
        /// <summary>
        /// Static, so all KaskadGGK instances share one amplitude buffer, one square-root buffer
        /// and one starts buffer of 1024 entries each.
        /// </summary>
        private static float[] xAmplArr;
        private static float[] xAmpl_sqrt_Arr;
        private static ushort[] xStarts;
        private bool flag = false;
        /// <summary>
        /// Stays 0 unless a "type" argument parses as an int during Activate.
        /// </summary>
        private int typeNumber;

        /// <summary>
        /// Positions 0 to 3 name the single values RHOB, GR, DCAL and ITEM.
        /// </summary>
        public enum SingleValuesNames
        {
            RHOB = 0,
            GR = 1,
            DCAL = 2,
            ITEM = 3
        }

        /// <summary>
        /// Takes a raw float pointer, so a caller must pin a buffer large enough for what the
        /// native side writes, such as the static arrays.
        /// </summary>
        [DllImport("CalcGgk.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int PreparationCalibrationDataGgkFromClbFile(int iNumberOfOpenedFile, string sClbFileName0, int iIndexStart, float* fArr3Xapmli);

        /// <summary>
        /// All array arguments are raw pointers, so callers must pin the raw frame, amplitude,
        /// square-root and starts buffers for the duration of the call.
        /// </summary>
        [DllImport("CalcGgk.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int CalculationFrameGgk(int iNumberOfOpenedFile, ushort* tArrMeasurementDataRaw, float tTimeOfWellDepthIterator_MinutePerMeter, float* tArrAmplitudes3_3_3Sequence, float* tArrAmplitudes3_3_3_Sqrt, ushort* tArrStarts);

        public override int ToolAdress => 10240;

        /// <summary>
        /// Переопределение работы на инициализацию значениями по умолчанию
        /// </summary>
        /// <param name="argument"></param>
        /// <param name="plt"></param>
        /// <param name="cfg"></param>
        public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {
            // Defaults are assigned before base.Activate so that call runs with them in place, and
            // ArgParams is read afterwards so its values take precedence.
            base.Mnem = "GGK-9S";
            base.ClsName = "LitoDens";
            base.ModuleName = "GGK";
            base.Activate(argument, plt, cfg);
            // The suffix check runs on the lowercased but untrimmed value, so "Foo.CLS" is
            // accepted and stored trimmed, while "foo.cls " with a trailing space is rejected.
            if (ArgParams.ContainsKey("cls") && ArgParams["cls"].ToLower().EndsWith("cls"))
            {
                base.ClsName = ArgParams["cls"].Trim();
            }
            if (ArgParams.ContainsKey("module"))
            {
                base.ModuleName = ArgParams["module"].Trim();
            }
            // The field changes only when "type" parses as an
            // int, otherwise it keeps its previous value.
            if (ArgParams.ContainsKey("type") && int.TryParse(ArgParams["type"], out int parsedType))
            {
                this.typeNumber = parsedType;
            }
        }

        /// <summary>
        /// Функция определяет номер кладки по мнемонике
        /// </summary>
        /// <returns></returns>
        private int GetTypeIndxByMnem()
        {
            // Uppercasing makes the comparison case-insensitive, and any mnemonic whose length is
            // not 4 gives 0 at once.
            string text = base.Mnem.ToUpper();
            if (text.Length != 4)
            {
                return 0;
            }
            // The fourth character picks a branch and the full string then confirms it; for "ABCD"
            // the 'D' branch matches neither name, breaks and ends with 0.
            switch (text[3])
            {
                case 'B':
                    if (text == "GGK-1")
                        return 1;
                    if (text == "GGK-1S")
                        return 3;
                    break;
                case 'D':
                    if (text == "GGK-2")
                        return 2;
                    if (text == "GGK-5S")
                        return 4;
                    break;
                case 'E':
                    if (text == "GGK-5")
                        return 5;
                    break;
                case 'F':
                    if (text == "GGK-7S")
                        return 6;
                    break;
                case 'G':
                    if (text == "GGK-6S")
                        return 7;
                    break;
                case 'I':
                    if (text == "GGK-9S")
                        return 8;
                    break;
                case 'K':
                    if (text == "GGK-9")
                        return 9;
                    break;
                case 'L':
                    if (text == "GGKSND")
                        return 10;
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Runs once before the type is first used, so the shared buffers exist before any instance
        /// touches them.
        /// </summary>
        static KaskadGGK()
        {
            xAmplArr = new float[1024];
            xAmpl_sqrt_Arr = new float[1024];
            xStarts = new ushort[1024];
        }
    }
}

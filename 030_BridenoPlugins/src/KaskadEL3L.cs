/*
 * Connects the ЭЛ-3Л tool to the CalcEL3L.dll native library. Activate reads launch arguments to
 * pick the coefficient file name, the processing code and the module name. StartRegistring then
 * uses those values to load calibration coefficients for the instrument number and records whether
 * the load succeeded. The constructor sets the default processing code and the calculated-frame
 * headers.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    /// <summary>
    /// Наследник KaskadDllBase для ЭЛ-3Л
    /// </summary>
    public class KaskadEL3L : KaskadDllBase
    {
        /// <summary>
        /// Processing code passed to CalcClbKoef: defaults to 9549 and is replaced only by a
        /// numeric SEL argument; per the import's note, 0 means slow processing and any other value
        /// fast.
        /// </summary>
        private int CoefficientProceing;

        /// <summary>
        /// Recomputed on every StartRegistring: false unless CalcClbKoef returned 0.
        /// </summary>
        private bool isCoded = false;
        String[] _CalcFrameHeaders;

        [DllImport("CalcEL3L.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int CalcClbKoef(string clsFile, int num, //Path to clsfile + data & num of project (Путь к файлу clsfile + номер для Кода проекта)
                                             int codeProcMd //Код обработки модулей (0 - медленная обработка, остальные - быстрая)
                                            );

        [DllImport("CalcEL3L.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe void CalcFrame(ushort* dataRaw, float* ds);

        /// <summary>
        /// Метод активации плагина (обработки аргумента строки запуска)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Brideno.Registration.Planshet plt, Brideno.PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            ClsName = " ЭЛ-3Л/ПГИ2";

            // The value is used only if, lowercased, it ends in "sel": "Tool.SEL" becomes ClsName
            // "Tool.SEL", while "Tool.txt" keeps the default name.
            if (base.ArgParams.ContainsKey("sel") && base.ArgParams["sel"].ToLower().EndsWith("sel") == true) 
            {
                ClsName = base.ArgParams["sel"].Trim(); 
            }

            int coefficientProcessing;
            // A non-numeric SEL value leaves the current processing code unchanged.
            if (base.ArgParams.ContainsKey("SEL") && int.TryParse(base.ArgParams["SEL"], out coefficientProcessing)) 
                CoefficientProceing = coefficientProcessing;

            if (ArgParams.ContainsKey("PN"))  ModuleName = ArgParams["PN"].Trim();
        }

        public override int ToolAdress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0xf114; }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
            base.StartRegistring();

            var number = Planshet.PriborNumber.GetNumber(ModuleName);
            int instrNum = 0;
            // Reset before the early returns, so any failure below leaves the flag false.
            isCoded = false; //Флаг успешной загрузки коэффициентов
            // Plain concatenation, so ClsName must carry any separator it needs.
            var f = Brideno.RegPaths.ConstPath + ClsName;

            // A non-integer instrument number returns silently, with no load and no warning.
            if (!int.TryParse(number, out instrNum)) return;

            if (!File.Exists(f))
            {
                SentTextMessage(ModuleName, "Ошибка при проверке кодирования :" + f, Brideno.NotifyIconType.Warning);
                return;
            }

            // Passes the CoefficientProceing value read from arguments in Activate as the
            // processing code.
            int result = CalcClbKoef(f, instrNum, CoefficientProceing);
            // CalcClbKoef signals success with 0; any other code counts as failure.
            isCoded = result == 0;

            if (isCoded) return;

            SentTextMessage(ModuleName, "Кодирование прибора :" + f + "\\" + instrNum.ToString(), Brideno.NotifyIconType.Warning);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadEL3L()
        {
            CoefficientProceing = 9549;

            _CalcFrameHeaders =
                new string[]
                 {
                 "Sys.s","BiasE4","RBIAS","RADMET","Mnogochnl","alfa","t_tr","Nik",
                 "T","BiasE4_2","N_BEXT","Vkl_Param","StabStrp","StabKanStrp",
                 "Yambu120"
                 };
        }
    }
}

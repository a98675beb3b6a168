using System.Runtime.InteropServices;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Плагин, использующий калибровочные коэффициенты для обработки кадров
    /// </summary>
    public class BK_7_9: BasePlugin
    {
        // Переменные для хранения коэффициентов калибровки
        float rKof7, rKof9;
        /// <summary>
        /// This is passed to the native routines as a float pointer, so its 36 slots are the whole
        /// space they get to read or write.
        /// </summary>
        float[] Koefs = new float[36];  // Массив калибровочных коэффициентов

        bool FirstLoad;

        // Счётчик пакетов
        int packege_cnt = 0;

        /// <summary>
        /// Функция из DLL, выполняющая вычисления по кадру
        /// </summary>
        /// <param name="DATA_RAW">Входящие данные</param>
        /// <param name="Koefs">Массив коэффициентов</param>
        /// <param name="DATA_CALC">Выходные данные</param>
        [DllImport("CalcLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern unsafe static void CalcFrame(ushort* DATA_RAW, float rKof7, float rKof9, float* Koefs, float* DATA_CALC);

        /// <summary>
        /// Функция загрузки калибровки из файла
        /// </summary>
        /// <param name="path_cls">Путь до файла калибровки</param>
        /// <param name="Koefs">Массив коэффициентов</param>
        [DllImport("CalcLL.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern unsafe static int CalcClbKoef(string path_cls, int probe_num, int UnderType, float* rKof7, float* rKof9, float* Koefs);
    }
}

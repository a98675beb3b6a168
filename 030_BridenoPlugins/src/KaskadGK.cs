/*
 * Plugin for the ГК tool built on KaskadDllBase2, backed by CalcGk.dll. LoadCoef has the library
 * fill the two-element inputData buffer from a calibration file, and CalcDataFrame hands that same
 * buffer back with each raw frame. Coefficients therefore need to be loaded before frames are
 * computed. Each call yields four values named, by position, by GetCalcFrameNames. The
 * mnemonic-derived type index is passed as the first argument of both native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Brideno.Plugins
{
    /// <summary>
    /// Плагин БП ГК
    /// </summary>
    public class KaskadGK : KaskadDllBase2
    {
        /// <summary>
        /// Per-instance buffer written by the calibration load and read by every frame calculation.
        /// </summary>
        private float[] inputData = new float[2];

        /// <summary>
        /// Добавление допоролнительных расчетов 
        /// </summary>
        [DllImport("CalcGk.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int PreparationCalibrationDataGkFromClbFile(int iNumberOfOpenedFile, string sClbFileName0, int iIndexStart, float[] fArr3Xapmli);

        [DllImport("CalcGk.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CalculationFrameGk(int iNumberOfOpenedFile, ushort[] tArrMeasurementDataRaw, float tTimeOfWellDepthIterator_MinutePerMeter, float[] tArrInputData, float[] tArrOutData);

        /// <summary>
        /// Смещение кластера
        /// </summary>
        public override int ToolAdress => 14336;

        /// <summary>
        /// Reports 13 as the raw data size to the base class.
        /// </summary>
        protected override int DataRawSize => 13;

        protected override string ChPrefix => "ChPrefix";

        /// <summary>
        /// Метод для расчета данных не относящихся к компонентам
        /// </summary>
        /// <param name="dataRaw"></param>
        /// <returns></returns>
        protected override float[] CalcDataFrame(ushort[] dataRaw)
        {
            float[] tArrOutData = default(float[]);
            float cycleMinutes = 0f;
            // Four slots, one per name from GetCalcFrameNames, in the same order.
            tArrOutData = new float[4];
            // Float division turns DeviceCicle into minutes, so 3000 becomes 3 and then 0.05.
            cycleMinutes = PriborConfig.DeviceCicle / 1000f / 60f;
            CalculationFrameGk(GetTypeIndxByMnem(), dataRaw, cycleMinutes, inputData, tArrOutData);
            return tArrOutData;
        }

        /// <summary>
        /// Внедрим расчет новых для нас компонент
        /// </summary>
        /// <param name="clsFile"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        protected override int LoadCoef(string clsFile, int num)
        {
            // Returns the library's status code unchanged; num is passed as the start index.
            return PreparationCalibrationDataGkFromClbFile(GetTypeIndxByMnem(), clsFile, num, inputData);
        }

        /// <summary>
        /// Наши расчетные частоты
        /// </summary>
        /// <returns></returns>
        protected override string[] GetCalcFrameNames()
        {
            // Order matters: index 0 of each computed frame is "zonds" and index 3 is "GLU".
            return new string[4] { "zonds", "RAB", "IE251", "GLU" };
        }

        /// <summary>
        /// Вычисляет номер группы на основании мнемоники
        /// </summary>
        /// <returns></returns>
        private int GetTypeIndxByMnem()
        {
            // A null Mnem throws here. Any mnemonic shorter than 4 characters falls back to index 1.
            string text = base.Mnem.ToUpper();
            if (text.Length < 4)
            {
                return 1;
            }
            // Dispatches on the fourth character, then compares the whole string; "gk-2"
            // uppercases to "GK-2", hits the '2' branch and returns 2.
            switch (text[3])
            {
                // Any mnemonic with 'B' as its fourth character returns 1 without a full
                // comparison.
                case 'B':
                    return 1;
                case '2':
                    if (text == "GK-2")
                        return 2;
                    break;
                case 'N':
                    if (text == "GR/N-3")
                        return 3;
                    break;
                // Both "1S" and "10S" names share '1' at index 3, so one branch checks both.
                case '1':
                    if (text == "GК-1S")
                        return 4;
                    if (text == "GК-10S")
                        return 9;
                    break;
                case '3':
                    if (text == "GК-3S")
                        return 5;
                    break;
                case '5':
                    if (text == "GК-5S")
                        return 6;
                    break;
                case '6':
                    if (text == "GК-6S")
                        return 7;
                    break;
                case '9':
                    if (text == "GК-9S")
                        return 8;
                    break;
                case '4':
                    if (text == "GК-4S")
                        return 10;
                    break;
            }
            // Unmatched mnemonics fall back to 1, the same index short ones get.
            return 1;
        }
    }
}

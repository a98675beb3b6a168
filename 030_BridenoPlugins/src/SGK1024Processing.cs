using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Класс, реализующий функции обработки СГК-1024
    /// </summary>
    public partial class SGK1024Processing
    {
        #region Динлы

        /// <summary>
        /// Длина спектра
        /// </summary>
        public const int SpectrLength = 128;

        /// <summary>
        /// Коэффициенты экспоненциальных уравнений для расчета измеренных распд уровней
        /// </summary>
        public float mAClbrACoef, mAClbrBCoef;

        /// <summary>
        /// Матрица калибровки спектра мягк
        /// </summary>
        public float[] mAClbrMatrix;

        /// <summary>
        /// Спектры калибровочные мягк и жест
        /// </summary>
        public float[] mAClbrLowSpector, mAClbrHighSpector;

        // Коэфицент S
        public float mACoefSpector;

        /// <summary>
        /// Спектр мягкого ГК
        /// </summary>
        public float[] FSoftSpector;

        /// <summary>
        /// Спектр жесткого ГК
        /// </summary>
        public float[] FFullSpector;

        /// <summary>
        /// Спектр мягкого ГК-СК
        /// </summary>
        public float[] FSoftSpector_SK;

        /// <summary>
        /// Спектр жесткого ГК-СК
        /// </summary>
        public float[] FFullSpector_SK;

        int m_SkCount;

        /// <summary>
        /// Количество спектров, просуммированных СК
        /// </summary>
        public int SkCount
        {
            get { return m_SkCount; }
            set { m_SkCount = value; }
        }

        /// <summary>
        /// Спектр мягкого ГК средний
        /// </summary>
        public float[] AccumSoft;

        /// <summary>
        /// Спектр жесткого ГК средний
        /// </summary>
        public float[] AccumFull;

        /// <summary>
        /// Количество спектров
        /// </summary>
        public int AccumCount = 0;
        #endregion

        #region Функции Dll
        /// <summary>
        /// Рассчет калиб коэф 
        /// </summary>
        [DllImport("CalSgkPb.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CalcClbKoefSgkPb")]
        static extern unsafe int CalcClbKoefSgkPb([MarshalAs(UnmanagedType.LPStr)]   string pFileName,
                                                                          Int32 nPriborNum,						// номер прибора в Ини файле
                                                                          ref float pAkoef,								// x = Ax*exp(-By)+Cx
                                                                          ref float pBkoef,
                                                                          float[] pMatrix,
                                                                          float[] pSoftSpectors,
                                                                          float[] pHighSpectors);

        [DllImport("CalSgkPb.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "LowSpectorPreparationPb")]
        static extern unsafe void LowSpectorPreparationPb(ushort[] pCalClLow,
                                                                            ushort[] pCalClHigh,
                                                                            ushort[] pCalClLow_Corr);

        [DllImport("CalSgkPb.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "SpectorsShiftPb")]
        static extern unsafe void SpectorsShiftPb(float[] pCalClLow,
                                              float[] pCalClHigh,
                                              float[] pCalClLow_In,
                                              float[] pCalClHigh_In);

        /// <summary>
        /// Рассчет 
        /// </summary>
        [DllImport("CalSgkPb.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CalcFramePb")]
        static extern unsafe void CalcFramePb(float[] pCalClHigh,
                                               float[] pCalMatrix,
                                               float mSpectrCoef,
                                               float mACalA,
                                               float mACalB,
                                               float[] pSGKParams);

        /// <summary>
        /// Возвращает код состояния
        /// </summary>
        [DllImport("CalSgkPb.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReturnCommandToToolPb")]
        static extern unsafe void ReturnCommandToToolPb(float[] pCalClLow,
                                                                float[] pCalClHigh,
                                                                float[] pCalClLowSum,
                                                                float[] pCalClHighSum,
                                                                ref float pSpectrCoef,
                                                                ref ushort nCmdPult);

        #endregion
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="ClbFile">Пакадровый файл с константами</param>
        /// <param name="PriborNum">Номер прибора в файле</param>
        public SGK1024Processing(string ClbFile, int PriborNum)
        {
            // -1 and 1 are initial values that Init overwrites when the calibration call succeeds.
            mAClbrACoef = -1;
            mAClbrBCoef = -1;
            // The sizes must match what the native routines read and write: 9 matrix values and
            // SpectrLength channels per spectrum.
            mAClbrMatrix = new float[9];
            mAClbrLowSpector = new float[SpectrLength];
            mAClbrHighSpector = new float[SpectrLength];
            mACoefSpector = 1;

            FSoftSpector = new float[SpectrLength];
            FFullSpector = new float[SpectrLength];
            FSoftSpector_SK = new float[SpectrLength];
            FFullSpector_SK = new float[SpectrLength];

            AccumSoft = new float[SpectrLength];
            AccumFull = new float[SpectrLength];
            // Init runs last so that every array already exists when the native call fills it. An
            // exception thrown here means no object is created.
            Init(ClbFile, PriborNum);
        }

        /// <summary>
        /// Метод, выполняющий расчет калибровочных констант
        /// </summary>
        /// <param name="ClbFile">Пакадровый файл с константами</param>
        /// <param name="PriborNum">Номер прибора в файле</param>
        protected virtual void Init(string ClbFile, int PriborNum)
        {
            // Both checks run first so that a missing file is reported with a readable message
            // before the native call is made.
            if (!File.Exists(ClbFile))
                throw
                   new Exception(@"Ошибка подготовки НКДС блока обработки СГК-1024. Не найден пакадровый файл " + ClbFile);
            // The library is looked for only next to the executable, in the folder of
            // Application.ExecutablePath.
            if (!File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + @"\CalSgkPb.dll"))
                throw
                    new Exception(@"Ошибка подготовки НКДС блока обработки СГК-1024. Не найдена библиотека обработки.");
            // A non-zero return from the native call means failure. The arrays are passed to be
            // filled: 9 matrix values and two spectra of SpectrLength channels.
            if (CalcClbKoefSgkPb(ClbFile, PriborNum,
                ref mAClbrACoef, ref mAClbrBCoef, mAClbrMatrix, mAClbrLowSpector, mAClbrHighSpector) != 0)
                throw
                    new Exception(@"Ошибка подготовки НКДС блока обработки СГК-1024. Невозможно выполнить расчет калиб.коэф.");
        }

        /// <summary>
        /// Метод, позволяющий установить спектры обработки
        /// </summary>
        /// <param name="soft">Мягкий спектр</param>
        /// <param name="full">Жесткий спектр</param>
        public void SetSpecrt(int[] soft, int[] full)
        {
            for (int i = 0; i < SpectrLength; i++)
            {
                // Both arrays must hold at least SpectrLength elements; only the first
                // SpectrLength are copied.
                FSoftSpector[i] = soft[i];
                FFullSpector[i] = full[i];
            }
        }

        /// <summary>
        /// Метод, позволяющий добавить данные текущий к сумме СК
        /// </summary>
        public void AddSKData()
        {
            for (int i = 0; i < SpectrLength; i++)
            {
                // The SK sums keep growing across calls until ResetSK clears them.
                FSoftSpector_SK[i] += FSoftSpector[i];
                FFullSpector_SK[i] += FFullSpector[i];
            }
            // SkCount is the number of spectra in the SK sums and returns to 0 only in ResetSK.
            SkCount = SkCount + 1;
        }

        /// <summary>
        /// Метод, позволяющий сбросить сумму СК
        /// </summary>
        public void ResetSK()
        {
            for (int i = 0; i < SpectrLength; i++)
            {
                FSoftSpector_SK[i] = 0;
                FFullSpector_SK[i] = 0;
            }
            SkCount = 0;
        }

        /// <summary>
        /// Метод, выполняющий сдвиг текущих спектров
        /// </summary>
        /// <param name="sh">На сколько каналов сдвигать</param>
        public void Shift(int sh)
        {
            // Channel i moves to i + sh; channels pushed past either end are dropped and the
            // vacated ones stay 0. Example: sh = 2 puts channel 0 into channel 2, leaves channels
            // 0 and 1 at 0 and discards channels 126 and 127.
            float[] temps = new float[SpectrLength];
            float[] tempc = new float[SpectrLength];
            for (int i = 0; i < SpectrLength; i++)
            {
                int s = i + sh;
                if (s < 0 || s >= SpectrLength)
                    continue;
                tempc[s] = FFullSpector[i];
                temps[s] = FSoftSpector[i];
            }
            // The spectrum fields are replaced with new arrays here, so any reference taken to
            // FSoftSpector or FFullSpector before the call still points at the old data.
            FSoftSpector = temps;
            FFullSpector = tempc;
        }

        /// <summary>
        /// Метод, выполняющий подготовку спектров к обработке
        /// </summary>
        public virtual void Preparation()
        {
            ushort[] tempC = new ushort[SpectrLength];
            ushort[] tempS = new ushort[SpectrLength];
            ushort[] tempH;
            for (int i = 0; i < SpectrLength; i++)
            {
                // The float-to-ushort cast drops the fraction, and any value outside 0..65535
                // cannot be represented, so this step expects whole non-negative counts as set by
                // SetSpecrt and run before Normalize.
                tempS[i] = (ushort)FSoftSpector[i];
                tempC[i] = (ushort)FFullSpector[i];
            }
            tempH = new ushort[SpectrLength];
            // The native routine reads the soft and hard spectra and writes its result into tempH,
            // which must already hold SpectrLength elements.
            LowSpectorPreparationPb(tempS, tempC, tempH);
            for (int i = 0; i < SpectrLength; i++)
            {
                // Only the hard spectrum takes the result; the soft spectrum keeps its values from
                // before this call.
                FFullSpector[i] = tempH[i];
            }
        }

        /// <summary>
        /// Метод, выполняющий нормировку спектров к 1 минуте
        /// </summary>
        /// <param name="time">Время в секундах</param>
        public void Normalize(double time)
        {
            for (int i = 0; i < SpectrLength; i++)
            {
                // Scales counts from a measurement of time seconds to one minute. Example: time =
                // 30 doubles every channel. A time of zero gives infinity or NaN.
                FFullSpector[i] = (FFullSpector[i] * 60 / (float)time);
                FSoftSpector[i] = (FSoftSpector[i] * 60 / (float)time);
            }
        }

        /// <summary>
        /// Метод, выполняющий формулу спектрометрического сдвига
        /// </summary>
        public virtual void Shift()
        {
            float[] tempH = new float[SpectrLength];
            float[] tempS = new float[SpectrLength];

            // Output goes to separate buffers and is copied back afterwards, so the native code
            // never reads and writes the same array.
            SpectorsShiftPb(FSoftSpector, FFullSpector,
                                     tempS, tempH);
            for (int i = 0; i < SpectrLength; i++)
            {
                FFullSpector[i] = tempH[i];
                FSoftSpector[i] = tempS[i];
            }
        }

        /// <summary>
        /// Метод, возвращающий калибровочный мягкий спектр, просуммированный по 8 каналов в 16 точек
        /// </summary>
        public float[] Test16Clb()
        {
            float[] res = new float[16];
            for (int i = 0; i < res.Length; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Channel groups: point 0 sums channels 0..7, point 15 sums channels 120..127,
                    // covering all 128 channels since 16 * 8 = 128.
                    res[i] += mAClbrLowSpector[i * 8 + j];
                }
            }
            return res;
        }

        /// <summary>
        /// Метод, возвращающий сумму мягкого спектра
        /// </summary>
        public float GetSumSoft()
        {
            float sum = 0;
            for (int i = 0; i < SpectrLength; i++)
            {
                sum += FSoftSpector[i];
            }
            return sum;
        }

        /// <summary>
        /// Метод, возвращающий сумму жесткого спектра
        /// </summary>
        public float GetSumFull()
        {
            float sum = 0;
            for (int i = 0; i < SpectrLength; i++)
            {
                sum += FFullSpector[i];
            }
            return sum;
        }

        /// <summary>
        /// Метод, возвращающий сумму калибровочного спектра
        /// </summary>
        public float GetSumClb()
        {
            float sum = 0;
            for (int i = 0; i < SpectrLength; i++)
            {
                sum += mAClbrHighSpector[i];
            }
            return sum;
        }

        /// <summary>
        /// Строка для отладки, из массива вещественных
        /// </summary>
        protected string GetArrayStr(Array a)
        {
            string text = "";
            for (int i = 0; i < a.Length; i++)
            {
                // Builds the text by string concatenation, one value followed by a space.
                text += a.GetValue(i).ToString() + " ";
            }
            return text;
        }

        /// <summary>
        /// Метод, выполняющий расчет становки
        /// </summary>
        public virtual SGK1024Params CalcFrame()
        {
            // Every parameter starts at -1, so a value the native routine leaves unwritten reaches
            // SGK1024Params as -1.
            float[] res = new float[8];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = -1;
            }
            // The spectrum coefficient is reset to 1 before each frame, so the value ReturnCommand
            // writes back through ref is not used by the calculation here.
            mACoefSpector = 1.0f;
            CalcFramePb(FFullSpector, mAClbrMatrix, mACoefSpector, mAClbrACoef, mAClbrBCoef, res);
            return new SGK1024Params(res);
        }

        /// <summary>
        /// Метод, возвращающий САК
        /// </summary>
        public virtual ushort ReturnCommand()
        {
            // Starts at 1; the native routine may overwrite it through ref, and otherwise 1 is
            // returned.
            ushort code = 1;
            // The averaged spectra are expected here, so CalcAccum should run after the AccumSpecs
            // calls and before this call.
            ReturnCommandToToolPb(mAClbrLowSpector, mAClbrHighSpector, AccumSoft, AccumFull, ref mACoefSpector, ref code);
            GetArrayStr(mAClbrLowSpector);
            GetArrayStr(mAClbrHighSpector);
            GetArrayStr(AccumSoft);
            GetArrayStr(AccumFull);
            return code;
        }

        /// <summary>
        /// Метод, выполняющий накопление спектров
        /// </summary>
        public void AccumSpecs()
        {
            for (int i = 0; i < SpectrLength; i++)
            {
                AccumSoft[i] += FSoftSpector[i];
                AccumFull[i] += FFullSpector[i];
            }
            // AccumCount counts calls, which CalcAccum uses as the divisor.
            AccumCount++;
        }

        /// <summary>
        /// Метод, который считает сумму спектров и делит их на число спектров
        /// </summary>
        public void CalcAccum()
        {
            for (int i = 0; i < SpectrLength; i++)
            {
                // Divides the running sums by the number of AccumSpecs calls. Example: three calls
                // summing to 90 in a channel give 30. If AccumCount is 0, the result is NaN or
                // infinity.
                AccumSoft[i] = AccumSoft[i] / AccumCount;
                AccumFull[i] = AccumFull[i] / AccumCount;
            }
            // The count is cleared but the arrays keep the averages, so a later AccumSpecs adds
            // onto the average instead of onto zero unless ResetAccum runs first.
            AccumCount = 0;
        }

        /// <summary>
        /// Метод, выполняющий сброс накопленных спектров 
        /// </summary>
        public void ResetAccum()
        {
            for (int i = 0; i < SpectrLength; i++)
            {
                AccumSoft[i] = 0;
                AccumFull[i] = 0;
            }
            AccumCount = 0;
        }
    }
}

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Holds the calibration and spectrum buffers for one spectrometer and passes them to the
    /// native CalSgkPb library. All buffers are public fields, so callers and the native calls
    /// share the same arrays.
    /// </summary>
    public class SGK1024Processing
    {
        /// <summary>
        /// Spectrum length in channels. Any buffer handed to the native routines through a raw
        /// pointer must be at least this long, because the pointer carries no length.
        /// </summary>
        public const int SpectrLength = 128;

        /// <summary>
        /// The A and B calibration coefficients are passed by pointer to CalcClbKoefSgkPb, which
        /// writes them as outputs.
        /// </summary>
        public float mAClbrACoef;
        public float mAClbrBCoef;
        /// <summary>
        /// Calibration outputs from CalcClbKoefSgkPb. They must be allocated before the call,
        /// because the native side writes through the pointer without knowing the size.
        /// </summary>
        public float[] mAClbrMatrix;
        public float[] mAClbrLowSpector;
        public float[] mAClbrHighSpector;
        public float mACoefSpector;
        /// <summary>
        /// The soft and full spectra of the current packet. The _SK pair holds the per-ним copies,
        /// which are kept separately from the totals.
        /// </summary>
        public float[] FSoftSpector;
        public float[] FFullSpector;
        public float[] FSoftSpector_SK;
        public float[] FFullSpector_SK;
        /// <summary>
        /// Backing field for the SkCount property.
        /// </summary>
        int skCount;
        /// <summary>
        /// Accumulated spectra and the number of spectra added to them. AccumCount is the divisor
        /// when an average is formed, so zero means nothing has been accumulated.
        /// </summary>
        public float[] AccumSoft;
        public float[] AccumFull;
        public int AccumCount;
        #region Калибровка
        /// <summary>
        /// The native routines use the Cdecl convention. If the convention does not match the
        /// export, the stack is corrupted after each call. The string is marshalled as an ANSI path
        /// by the default.
        /// </summary>
        [DllImport("CalSgkPb.dll", EntryPoint = "CalcClbKoefSgkPb", CallingConvention = CallingConvention.Cdecl)]
        unsafe extern static int CalcClbKoefSgkPb(string ClbFile, int PriborNum,
            float* ACoef, float* BCoef, float* ACoefMatrixX, float* ClbLowSpectrOut, float* ClbHighSpectrOut);
        /// <summary>
        /// The ushort pointers refer to raw channel counts, not to calibrated float spectra.
        /// </summary>
        [DllImport("CalSgkPb.dll", EntryPoint = "LowSpectorPreparationPb", CallingConvention = CallingConvention.Cdecl)]
        unsafe extern static void LowSpectorPreparationPb(ushort* LowData, ushort* HighData, ushort* TestData);
        /// <summary>
        /// Функция выполняет перемещение высоких и низких спектров вдоль энергетической оси
        /// </summary>
        [DllImport("CalSgkPb.dll", EntryPoint = "SpectorsShiftPb", CallingConvention = CallingConvention.Cdecl)]
        unsafe extern static void SpectorsShiftPb(float* Aclb, float* ZeroOut, float* LowDataOut, float* FullDataOut);
        /// <summary>
        /// TimeCorrect1, TPoint and TPwr are passed by value. FrameOut must be large enough for
        /// everything the routine writes.
        /// </summary>
        [DllImport("CalSgkPb.dll", EntryPoint = "CalcFramePb", CallingConvention = CallingConvention.Cdecl)]
        unsafe extern static void CalcFramePb(float* LowData1, float* FullData,
            float TimeCorrect1, float TPoint, float TPwr, float* FrameOut);
        /// <summary>
        /// CommandOut receives the command word for the tool through a pointer, so the caller owns
        /// and pins the storage.
        /// </summary>
        [DllImport("CalSgkPb.dll", EntryPoint = "ReturnCommandToToolPb", CallingConvention = CallingConvention.Cdecl)]
        unsafe extern static void ReturnCommandToToolPb(float* fZero, float* LowData,
            float* FullData, float* fData, float* fDataCalc, ushort* CommandOut);

        /// <summary>
        /// Managed counterparts of the native entry points take object arguments and ref values
        /// instead of raw pointers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int CalcClbKoef(object clbFile, int priborNum, ref float aCoef, ref float bCoef, object matrix, object lowSpectr, object highSpectr) => 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void LowSpectorPreparation(object lowData, object highData, object testData)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SpectorsShift(object aclb, object zeroOut, object lowDataOut, object fullDataOut)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CalcFrameNative(object lowData, object fullData, float timeCorrect, float tPoint, float tPwr, object frameOut)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ReturnCommandToTool(object zero, object lowData, object fullData, object data, ref float dataCalc, ref ushort commandOut)
        {
        }
        #endregion


        #region Общие функции
        /// <summary>
        /// Вычисляет интегральную скорость счета по спектру
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public float GetSumFull() => default;

        /// <summary>
        ///Вычисляет интегральную скорость счета по спектру КК
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public float GetSumSoft() => default;

        /// <summary>
        ///Вычисляет интегральную скорость счета по спектру АБК
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public float GetSumClb() => default;

        /// <summary>
        ///Конструктор данных для прибора СГК
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SGK1024Processing(string ClbFile, int PriborNum)
        {
        }

        /// <summary>
        ///Инициализация параметров прибора, вызывается конструктором
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Init(string ClbFile, int PriborNum)
        {
        }

        /// <summary>
        /// Количество ним
        /// </summary>
        public int SkCount
        {
            // Reads and writes the ним count.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => default;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        ///Заполняет спектры (В исходном состоянии) из распарсенной посылки по протоколу
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSpecrt(int[] soft, int[] full)
        {
        }

        /// <summary>
        ///Добавляет спектры по нимам в общий спектр
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddSKData()
        {
        }

        /// <summary>
        ///Обнуление данных по ним
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetSK()
        {
        }

        /// <summary>
        ///Добавляет в обработку количество отсчетов, равное количеству отсчетов в спектре.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Shift(int sh)
        {
        }

        /// <summary>
        /// Подготавливает сдвиг и выполняет нормировку данных по минуте
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Preparation()
        {
        }

        /// <summary>
        ///Плавно добавляет отсчеты в счетчик, если их нет, для скорости счета
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Normalize(double time)
        {
        }

        /// <summary>
        ///Сдвиг спектров с вычислением параметров аномалий. Выполняет расчет кадра по проткоколу 
        /// заполняет FullData
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Shift()
        {
        }

        /// <summary>
        ///Запись данных для просмотра переменных в отладчике
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public float[] Test16Clb() => default;

        /// <summary>
        ///Строковое представление содержимого массива
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetArrayStr(Array a) => default;

        /// <summary>
        ///Интерфейсные функции, возвращающие кадр в протоколе
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual SGK1024Params CalcFrame() => default;

        /// <summary>
        ///Возвращает команды в прибор
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual ushort ReturnCommand() => default;

        /// <summary>
        ///Аккумулировние спектров
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AccumSpecs()
        {
        }

        /// <summary>
        ///Вычисления кадра па накопленным спектрам. На входе аккумулированные спектры
        /// на выходе такой же стаый кадр
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CalcAccum()
        {
        }

        /// <summary>
        ///Сброс счетчика аккумуляции
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetAccum()
        {
        }
        #endregion
    }



    /// <summary>
    /// One computed frame. The raw integer and float arrays come with named fields for thorium,
    /// uranium, potassium and gamma activity, in both interval and mass forms.
    /// </summary>
    public class SGK1024Params
    {

        /// <summary>
        /// Raw frame values as they arrive. The named fields below are the interpreted form of
        /// these values.
        /// </summary>
        public int[] IntData;
        public float[] FData;
        public float инт_торий;
        public float инт_уран;
        public float инт_калий;
        public float инт_гам_акт;
        public float мас_торий;
        public float мас_уран;
        public float мас_калий;
        public float вост_гамм_акт;

        /// <summary>
        /// Empty frame with no values set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SGK1024Params()
        {
        }

        /// <summary>
        /// Builds a frame from an array of floats such as the FrameOut buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SGK1024Params(float[] p)
        {
        }
    }
}

using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    /// <summary>
    /// Наследник KaskadDllBase2 для плагина прибора 'Каскад-ЕКТ' 
    /// </summary>
    public class KaskadEKT : KaskadDllBase2
    {
        int CoefficientProceing; //Код обработки модулей
        float k1, k2, k3, k4;
        float[] k6; //Данные 10
        float[] k7; //Данные 2
        float[] k8; //Данные 10
        float[] k9; //Данные 2


        //Клёпка библиотечной функции для загрузки коефициентов прибора
        [DllImport("CalcEKT.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int CalcClbKoef(string clsFile, int num, //Path to clsfile + data & num of project (Путь к файлу clsfile + номер для Кода проекта)
                                                     int codeProcMd, //Код обработки модулей (0 - медленная обработка, остальные - быстрая)
                                                     ref float delta_temp, // Температура начала калиброки
                                                     ref float tEkt,   //Температура для коррекции Ekt
                                                      [In] [Out]
                                                      float[] Ekt_nn, //Калибровка Ect от температуры
                                                     ref float Mo,      //Калибровка по усилению
                                                                   [In] [Out]
                                        float[] c9,  //Данные для равномерности
                                        [In] [Out]
                                        float[] c10, //Данные для равномерности
                                        ref float  c1,//Данные для равномерности
                                                      [In] [Out]
                                         float[] c2 //Данные для равномерности
                                        );

        //Клёпка библиотечной функции для расчета скорректированных значений по DataRaw
        [DllImport("CalcEKT.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void CalcFrame( [In][Out]
                                                     ushort[] Raw,      // Данные прибора
                                                     float delta_temp0, // Температура начала калиброки
                                                     float tEkt,   // Температура для коррекции Ekt
                                                     float[] Ekt_nn, //Калибровка Ect от температуры
                                                     float Mo,      //Калибровка по усилению
                                                     float[] c9,  //Данные для равномерности
                                                     float[] c10, //Данные для равномерности
                                                     float  c1,//Данные для равномерности
                                                     float[] c2, //Данные для равномерности
                                                     float[] _out
                                                    );

        /// <summary>
        /// The same address is used by KaskadEL3L.
        /// </summary>
        public override int ToolAdress
        {
            // Every override keeps NoInlining, as the rest of the class does.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0xf114; }
        }

        /// <summary>
        /// Each raw frame handed to CalcDataFrame is expected to hold this many ushort words.
        /// </summary>
        protected override int DataRawSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 24; }
        }

        /// <summary>
        /// Префикс для файла заархивированнных данных 
        /// </summary>
        protected override string ChPrefix
        {
            // Prepended to the file names of archived data for this instrument.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "EKT_"; }
        }
        /// <summary>
        /// Расчет скорректированных значений по DataRaw
        /// </summary>
        /// <param name="dataRaw">Данные прибора</param>
        /// <returns>Возвращает скорректированные значения</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override float[] CalcDataFrame(ushort[] dataRaw)
        {
            // The native code fills 38 floats, one for each name returned by GetCalcFrameNames;
            // change the two together.
            float[] result = new float[38];
            // The k-fields go to CalcFrame in the same order LoadCoef passes them to CalcClbKoef
            // (k1, k2, k6, k3, k7, k8, k4, k9), so both calls must keep this order in step.
            CalcFrame(dataRaw,k1,k2,k6,k3,k7,k8,k4,k9,result);
            return result; 
        }

        /// <summary>
        ///  Загрузка коэффициентов прибора
        /// </summary>
        /// <param name="clsFile">Путь к файлу clsfile + данные и номер для кода проекта</param>
        /// <param name="num">номер для кода проекта</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int LoadCoef(string clsFile,int num) 
        {
            // Returns the native status code unchanged. CoefficientProceing is never assigned in
            // this class, so it passes 0, which the import's comment calls slow module processing.
            return CalcClbKoef(clsFile,num, CoefficientProceing,
                                                         ref k1,
                                                         ref k2,
                                                         k6,
                                                         ref k3,
                                                         k7,
                                                         k8,
                                                         ref k4,
                                                         k9
                                                         );
           
        }

        /// <summary>
        /// Выдача массива строк названий скорректированных параметров
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override string[] GetCalcFrameNames()
        {
            
            // Each name starts with its 1-based position, so "38Averk6_12" marks the last of the
            // 38 values CalcDataFrame returns.
            string[] _CalcFrameHeaders ={
                "01SDataMD", // частота медленная (целая часть)
                "02SDataMD_Dr", // частота медленная (дробная часть)
                "03SDataH", //частота быстрая
                "04deltaT", //температурная поправка к Гц,
                "05U12", "06V12","07W12",
                "08XU12","09XV12","10XW12",
                "11U24","12V24","13W24",
                "14XU24","15XV24","16XW24",
                "17UV12","18UW12","19VW12",
                "20XUV12","21XUW12","22XVW12",
                "23UV24","24UW24","25VW24",
                "26XUV24","27XUW24","28XVW24", 
                "29PU","30PX15",
                "31Kanal",
                "32AverMD",
                "33AverU12","34AverV12","35AverW12",
                "36Averk4_12","37Averk5_12","38Averk6_12"
            };

            return _CalcFrameHeaders;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public KaskadEKT()
        {
            // Array sizes must match what CalcClbKoef and CalcFrame read and write through these
            // buffers: 10, 2, 10 and 2 floats. They are allocated once here and refilled in place
            // by each LoadCoef.
            k6 = new float[10];
            k7 = new float[2];
            k8 = new float[10];
            k9 = new float[2];

        }

    }
}

/*
 * Converts one frame of raw readings from a five-probe induction tool into 14 processed values,
 * using calibration coefficients loaded once from the "5ИК-45" section of an INI file. The
 * constructor builds the parameter metadata, loads the coefficients into INI_IK45 and fills the
 * fixed conversion table IK_R_Const, and Calculate reads all three. ParamInfo and the list
 * Calculate returns share one order: five probe conductivity/resistivity pairs, then mud
 * conductivity and resistivity, the ПС value and temperature.
 */
using System.Collections.Generic;

namespace _5IK45Lib
{
    public class IK45Processor
    {
        public struct IK45ParamInfo
        {
            public string mnemonic;
            public string description;
            public string measure;
        }

        public struct TIK45_INI_Koef
        {
            public double[] Kg;
            public double[,] a;
            public double n0;
            public double m0;
        }

        /// <summary>
        /// Kg[0..4] scale the five probes, Kg[5] the mud channel and Kg[6] the temperature; rows
        /// 1..6 of a hold the offset and temperature terms, so the row index matches the 1-based
        /// probe loop.
        /// </summary>
        private TIK45_INI_Koef INI_IK45;
        /// <summary>
        /// Indexed [term, probe], with probe 1..5; Calculate reads only rows 1..3 and columns 1..5,
        /// so row and column 0 stay zero.
        /// </summary>
        private double[,] IK_R_Const;


        // Метаданные каждого параметра
        private List<IK45ParamInfo> FParamInfo;

        public List<IK45ParamInfo> ParamInfo { get { return FParamInfo; } }

        private void InitParamInfo()
        {
            // These three parallel arrays have 14 entries each, and index z must match the
            // position of the same value in Calculate's result list.
            string[] mnemonic = new string[] { "ИК03", "ИК03о", "ИК05", "ИК05о", "ИК07", "ИК07о", "ИК10", "ИК10о", "ИК14", "ИК14о", "РС", "РСо", "ПС", "Т" };
            string[] description = new string[] {
                    "Зонд 3И-0.30м. Удельная электрическая проводимость.мСм/м",
                    "Зонд 3И-0.30м. Удельное электрическое сопротивление пересчитанное по показаниям зонда.Омм",
                    "Зонд 3И-0.5м. Удельная электрическая проводимость.мСм/м",
                    "Зонд 3И-0.5м. Удельное электрическое сопротивление пересчитанное по показаниям зонда.Омм",
                    "Зонд 3И-0.7м. Удельная электрическая проводимость.мСм/м",
                    "Зонд 3И-0.7м. Удельное электрическое сопротивление пересчитанное по показаниям зонда.Омм",
                    "Зонд 3И-1.0м. Удельная электрическая проводимость.мСм/м",
                    "Зонд 3И-1.0м. Удельное электрическое сопротивление пересчитанное по показаниям зонда.Омм",
                    "Зонд 3И-1.41м. Удельная электрическая проводимость.мСм/м",
                    "Зонд 3И-1.41м. Удельное электрическое сопротивление пересчитанное по показаниям зонда.Омм",
                    "Резистивиметр. Проводимость промывочной жидкости См/м",
                    "Резистивиметр. Сопротивление промывочной жидкости Омм",
                    "ПС",
                    "Температура(прибора)"
                };
            string[] measure = new string[] { "мСм/м", "Омм", "мСм/м", "Омм", "мСм/м", "Омм", "мСм/м", "Омм", "мСм/м", "Омм", "См/м", "Омм", "мВ", "градус(Цельсия)" };

            for (int z = 0; z <= 13; z++)
            {
                IK45ParamInfo item = new IK45ParamInfo();
                item.mnemonic = mnemonic[z];
                item.measure = measure[z];
                item.description = description[z];
                FParamInfo.Add(item);
            }
        }

        private void InitIK_R_Const()
        {
            IK_R_Const = new double[4, 6];
            IK_R_Const[1, 1] = -2E-08;
            IK_R_Const[1, 2] = -3E-08;
            IK_R_Const[1, 3] = -4E-08;
            IK_R_Const[1, 4] = -4E-08;
            IK_R_Const[1, 5] = 4E-08;

            IK_R_Const[2, 1] = 0.0001;
            IK_R_Const[2, 2] = 0.0002;
            IK_R_Const[2, 3] = 0.0003;
            IK_R_Const[2, 4] = 0.0005;
            IK_R_Const[2, 5] = 0.0009;

            IK_R_Const[3, 1] = 0.0305;
            IK_R_Const[3, 2] = 0.044;
            IK_R_Const[3, 3] = 0.0633;
            IK_R_Const[3, 4] = 0.0912;
            IK_R_Const[3, 5] = 0.1347;
        }

        /// <summary>
        /// The extra row in a lets it be addressed by 1-based rows 1..6.
        /// </summary>
        private void Init5IK45Struct(ref TIK45_INI_Koef BUF)
        {
            BUF.Kg = new double[7];
            BUF.a = new double[6 + 1, 2 + 1];
        }

        // IKData - массив [0..12] показания от 5ИК
        // returns Массив [0..13] полученные обработанные значения
        public List<double> Calculate(double[] IKData)
        {
            double Ig, temp;
            // IKData[12] is the tool temperature reading, and Ig is the corrected temperature's
            // offset from 24: with Kg[6]=0.1, Tпр=300 and n0=100, Tц is 44 and Ig is 20.
            double Tпр = IKData[12];
            double delta_t = Tпр - INI_IK45.n0;

            double t = INI_IK45.Kg[6] * delta_t;
            double Tц = t + 24;       // шкала градуса Цельсия
            Ig = Tц - 24;

            List<double> result = new List<double>();

            // Probe i subtracts IKData[i+4] from IKData[i-1] (i=1 pairs 0 with 5, i=5 pairs 4 with
            // 9), so IKData needs at least 13 values. Conductivity is Kg[i-1]*difference - a[i,0]
            // - a[i,1]*Ig.
            for (long i = 1; i <= 5; i++)
            {
                double tt = INI_IK45.Kg[(int)(i - 1)];
                double g = IKData[(int)(i - 1)];
                double gg = IKData[(int)(i + 5) - 1];

                double ddd = g - gg;
                ddd = tt * ddd;
                ddd = ddd - INI_IK45.a[i, 0];


                g = INI_IK45.a[i, 1] * Ig;
                ddd = ddd - g;

                result.Add(ddd);

                // Resistivity is 1000/(ddd*(1 + c1*ddd² + c2*ddd + c3)). For probe 1 with ddd=10
                // the factor is 1.031498, giving about 96.95. A zero ddd gives an infinite double,
                // not an exception.
                g = ddd * ddd;
                g = IK_R_Const[1, i] * g;
                temp = IK_R_Const[2, i] * ddd;
                g = 1 + g;
                g = g + temp;
                g = g + IK_R_Const[3, i];
                g = g * ddd;
                ddd = 1000 / g;

                result.Add(ddd);
            }
            // расчет и запись данных в массив 
            t = INI_IK45.Kg[5] * 2.44;
            temp = IKData[10];
            double R = temp - INI_IK45.a[6, 0];
            temp = INI_IK45.a[6, 1] * Ig;
            R = R - temp;
            R = t * R;

            result.Add(R);

            R = 1 / R;

            result.Add(R);

            temp = IKData[11];
            t = temp - INI_IK45.m0;
            t = 2.44 * t;

            result.Add(t);

            result.Add(Tц);

            return result;
        }

        /// <summary>
        /// Sets every Kg and a cell to 1, then reads keys Kg1..Kg7 and a0..a2, b0..b2, c, d, f and
        /// g rows into a[1..6], passing 1 as the fallback. If the file or the section is missing,
        /// it returns false with the presets kept and m0 and n0 unchanged, which is zero for a new
        /// instance.
        /// </summary>
        private bool ReadI45_INI_Struct(string FileName, ref TIK45_INI_Koef BUF)
        {
            Init5IK45Struct(ref BUF);
            long k;
            gShlLib.gINIFileObject gINI = new gShlLib.gINIFileObjectClass();
            long i;

            string[] chck = new string[6] { "a", "b", "c", "d", "f", "g" };

            for (k = 1; k <= 7; k++)
            {
                BUF.Kg[k - 1] = 1;
            }
            for (i = 1; i <= 6; i++)
            {
                for (k = 0; k <= 2; k++)
                {
                    BUF.a[i, k] = 1;
                }
            }

            if (!System.IO.File.Exists(FileName))
            {
                // MsgBox shows a modal dialog, so the calling thread waits until the user closes
                // it.
                Microsoft.VisualBasic.Interaction.MsgBox("Файл калибровок не найден", Microsoft.VisualBasic.MsgBoxStyle.OkOnly, null);
                return false;
            }

            gINI.Open(FileName);
            if (!gINI.SectionExists("5ИК-45"))
            {
                gINI = null;
                return false;
            }

            for (k = 1; k <= 7; k++)
            {
                BUF.Kg[k - 1] = gINI.ReadFloat("5ИК-45", "Kg" + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(k), 1);
            }
            for (i = 1; i <= 6; i++)
            {
                for (k = 0; k <= 2; k++)
                {
                    BUF.a[i, k] = gINI.ReadFloat("5ИК-45", chck[i - 1] + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(k), 1);
                }
            }
            BUF.m0 = gINI.ReadFloat("5ИК-45", "m0", 1);
            BUF.n0 = gINI.ReadFloat("5ИК-45", "n0", 1);
            gINI = null;
            return true;
        }

        public IK45Processor(string FileName)
        {
            FParamInfo = new List<IK45ParamInfo>();
            InitParamInfo();
            // The constructor does not check the returned flag, so if loading fails the processor
            // keeps the preset coefficients.
            ReadI45_INI_Struct(FileName, ref INI_IK45);
            InitIK_R_Const();
        }
    }
}

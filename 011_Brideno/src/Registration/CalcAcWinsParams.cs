/*
 * Computes, for a grid of trial sound speeds, two corrected arrival times from the calibration
 * times, calibration distance, well diameter and emitter frequency held in the fields. Calc makes
 * four passes over parallel lists indexed like CList. It builds the speed grid, derives a path
 * length and a divisor value for each speed, divides them into raw times t1 and t2, and then
 * shifts those times by the calibration differences. The properties read and write the same
 * fields, so a change takes effect on the next Calc call.
 */
using System;
using System.Collections.Generic;

namespace Brideno.Registration
{
    public class CalcAcWinsParams
    {
        // Исходные параметры
        private double t1Etalon = 6.3;              // T1 (эталон), мкс
        private double t2Etalon = 6.8;              // T2 (эталон), мкс
        private double distanceEtalon = 0.038;      // Расстояние в эталоне, м
        private double wellDiameter = 0.142;        // D скважины, м
        private double frequency = 30;              // F излучателя, кГц

        public CalcAcWinsParamsRes[] Calc()
        {
            // Шаг 1: Определение CList
            var CList = new List<double>();
            // The grid runs 1900, 2050, … 7900 m/s; the next step, 8050, exceeds the bound, so
            // there are 41 entries.
            double C = 1900; // Начальная скорость (м/с)
            while (C <= 8000)
            {
                CList.Add(C);
                C += 150;
            }

            // Шаг 2: Расчет скоростей звука и длин волн
            var V1List = new List<double>();
            var V2List = new List<double>();
            var dw1List = new List<double>();
            var dw2List = new List<double>();

            for (int i = 0; i < CList.Count; i++)
            {
                double Vi = CList[i];

                // Формулы для рассчитываемой среды
                double V1 = 4 * Math.Pow(F * distanceEtalon / 2, 2);
                double V2 = Vi * Vi; // Формула 1

                // V1 equals (F·distance)², which is 1.14² = 1.2996 with the defaults and is the
                // same for every speed; both terms are scaled down by 1e9, so 1900 m/s gives V2 =
                // 0.00361.
                V1 /= 1e+9;
                V2 /= 1e+9;

                double Term = V1 + V2;
                // Abs keeps Sqrt from returning NaN if Term were negative.
                double LambdaX = Math.Sqrt(Math.Abs(Term));
                double dc = D_Well;
                double angle = Math.Asin(wellDiameter / dc); // Угол в радианах

                // Расчет длин волн с учётом разных условий
                if (Vi > CList[0])
                {
                    // Every grid speed after the first reaches this branch, and 1900 itself takes
                    // the else branch; each branch adds one value to both dw lists, keeping them
                    // index-aligned with CList.
                    double inverseV1 = 1 / V1;
                    double inverseVi = 1 / Math.Pow(Vi, 2);
                    dw1List.Add((1 / Math.Sqrt(inverseV1 - inverseVi) / (2.0 * Math.Cos(angle))) +
                                1 / Math.Sqrt(inverseV1 - inverseVi) / (2.0 * Math.Cos(angle)));
                    dw2List.Add((1 / Math.Sqrt(inverseV1 - inverseVi) / (2.0 * Math.Cos(angle))) +
                                1 / Math.Sqrt(inverseV1 - inverseVi) / (2.0 * Math.Cos(angle)));
                }
                else
                {
                    // Расчет вторых корней
                    double inverseVi = 1 / Math.Pow(Vi, 2);

                    double dw1 = 1 / Math.Sqrt(1 / V1 - inverseVi) / (2.0 * Math.Cos(angle)) + 1 / Math.Sqrt(1 / V1 - inverseVi) / (2.0 * Math.Cos(angle));
                    double dw2 = 1 / Math.Sqrt(1 / V1 - inverseVi) / (2.0 * Math.Cos(angle)) + 1 / Math.Sqrt(1 / V1 - inverseVi) / (2.0 * Math.Cos(angle));

                    dw1List.Add(dw1);
                    dw2List.Add(dw2);
                }

                // Расчет скоростей V1 и V2
                V1List.Add(LambdaX / (2 * Math.PI * F));
                // Both lists receive the same LambdaX/(2πF) value, which step 3 uses as the
                // divisor for t1 and t2.
                V2List.Add(LambdaX / (2 * Math.PI * F));
            }

            // Шаг 3: Определение t1 и t2 из всех CList
            var t1List = new List<double>();
            var t2List = new List<double>();

            for (int i = 0; i < CList.Count; i++)
            {
                // Расчет t1.П1 и t2.П1
                double t1_P1 = dw1List[i] / V1List[i];
                // These are doubles, so a zero divisor yields infinity or NaN rather than
                // throwing.
                double t2_P1 = dw2List[i] / V2List[i];

                t1List.Add(t1_P1);
                t2List.Add(t2_P1);
            }

            // Шаг 4: Определение dt1, dt2, k, Tzt, T1, T2, Tter
            var resultList = new CalcAcWinsParamsRes[CList.Count];

            for (int i = 0; i < CList.Count; i++)
            {
                double dt1 = t1List[i] - T1_Etalon;
                double dt2 = t2List[i] - T2_Etalon;
                // With the default calibration the divisor is 2·6.8 − 2·6.3 = 1.0, so k is simply
                // dt2 − dt1; equal calibration times make the divisor zero.
                double k = (dt2 - dt1) / ((T2_Etalon * 2) - (T1_Etalon * 2));
                var Ter = ((T2_Etalon * 2) - (T1_Etalon * 2)) - (k * T2_Etalon * 2);
                // Ter is forced to be zero or negative; for example, 1.0 − k·13.6 with k = 0.05
                // gives 0.32, which becomes −0.32.
                if (Ter > 0)
                    Ter *= -1;
                double dt1_P1 = dt1 - Ter;
                double dt2_P2 = dt2 - Ter;
                double dt1_P1_P2 = dt1_P1 / 2;
                double dt2_P2_P2 = dt2_P2 / 2;
                // This equals t1 + t2 minus half of dt1_P1, so both results below are the raw
                // times shifted by this common offset and by Ter.
                double Tzt = (((t1List[i] * 2) + (t2List[i] * 2)) / 2) - dt1_P1_P2;
                double T1_P2 = t1List[i] - Tzt + Ter;
                double T2_P2 = t2List[i] - Tzt + Ter;

                // The output index matches CList, so result i belongs to speed CList[i].
                resultList[i] = new CalcAcWinsParamsRes { Wave_T1 = T1_P2, Wave_T2 = T2_P2 };
            }

            return resultList;
        }

        //==============================================

        [GlobalizedCategory("Эталонировка", "Эталонировка")]
        [GDisplayName("T1, Эталон, мкс")]
        public double T1_Etalon
        {
            get { return t1Etalon; }
            set { t1Etalon = value; }
        }


        [GlobalizedCategory("Эталонировка", "Эталонировка")]
        [GDisplayName("T2, Эталон, мкс")]
        public double T2_Etalon
        {
            get { return t2Etalon; }
            set { t2Etalon = value; }
        }


        [GlobalizedCategory("Эталонировка", "Эталонировка")]
        [GDisplayName("D Эталон, м")]
        public double D_Etalon
        {
            get { return distanceEtalon; }
            set { distanceEtalon = value; }
        }


        [GlobalizedCategory("Скважина", "Скважина")]
        [GDisplayName("D скважины, м")]
        public double D_Well
        {
            get { return wellDiameter; }
            set { wellDiameter = value; }
        }

        /// <summary>
        /// F, in kHz, feeds both the V1 term and the 2πF divisor in step 2.
        /// </summary>
        [GlobalizedCategory("Прибор", "Прибор")]
        [GDisplayName("F излучателя, кГц")]
        public double F
        {
            get { return frequency; }
            set { frequency = value; }
        }


        //==============================================
        public class CalcAcWinsParamsRes
        {
            public double Wave_T1 { get; set; }               // Время прихода первой волны, мкс
            public double Wave_T2 { get; set; }               // Время прихода второй волны, мкс

        }
    }
}

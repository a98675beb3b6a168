/*
 * Scores how closely a window of the stored coefficient array (BackgroundArray) follows the
 * calibration map (BackgroundMap) for one element, and derives a peak position U1 for later
 * intensity sums. FindMax is the entry point: it rejects unsupported source types and weak
 * spectra, finds the best-correlated window twice (CalcCorelLigth, then SelectMaxByKoef), fits a
 * blended Gaussian model (SolveMatrix) and measures the L1 distance between the two results. From
 * that it computes U1, the correlation, a relative deviation and a score of 511 minus 127.5 times
 * (deviation − correlation + 1). Matrix_pos, U1 and the correl/spCor fields persist between calls,
 * so each call reads state left by the previous one, and GetIntSum reads the U1 that FindMax last
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    [TypeConverter(typeof(PropertySorter))]
    public partial class GKS_NPF_MaxFinder
    {
        GKS_NPF_MaxFinder _compareFinder;

        double _l;//границы пика
        double _r;
        double _sumL;//границы фона
        double _sumR;
        double _p;//ожидаемый пик
        GKS_NPF_ElementType _type;
        /// <summary>
        /// Only samples above this threshold count toward the total that InMinLevel compares with
        /// BackgroundSum.
        /// </summary>
        double Noise;//помеха
        double BackgroundSum;//фон

        double _minVal;//мин.значение
        GKS_NPF_Config.GksSourсeType _souceType;
        /// <summary>
        /// Peak position in channels, set by FindMax only after both of its zero checks pass;
        /// GetIntSum and CalcModel read it, and it starts at 0.
        /// </summary>
        double U1;//Положение
        /// <summary>
        /// Every correlation window is MatrixLength = 8 samples long; (MatrixLength - 1) / 2 is
        /// integer division, so the centre offset used in FindMax and CalcIntensity is 3.
        /// </summary>
        public const int MatrixSideSize = 4;
        public const int MatrixLength = MatrixSideSize * 2;
        double _minCorelKoef;//мин. коэф. корреляций
        /// <summary>
        /// Start index of the chosen window; CalcCorelLigth scans offsets 0..Matrix_pos and moves
        /// it to its best match, then SelectMaxByKoef overwrites it, and FindMax adds it into U1.
        /// </summary>
        int Matrix_pos;//смещение матрицы
        double _maxOtklon; //макс. ср. кв. отклонение

        [Browsable(false)]
        public GKS_NPF_MaxFinder CompareFinder { get; set; }


        [PropertyOrder(10), DisplayName("Граница поиска слева, кэВ"), TypeConverter(typeof(NormDoubleConverter))]
        public double L { get; set; }
        [PropertyOrder(20), DisplayName("Граница поиска справа, кэВ"), TypeConverter(typeof(NormDoubleConverter))]
        public double R { get; set; }
        [PropertyOrder(21), DisplayName("Граница суммы слева, кэВ"), TypeConverter(typeof(NormDoubleConverter))]
        public double SumL { get; set; } 
        [PropertyOrder(22), DisplayName("Граница суммы справа, кэВ"), TypeConverter(typeof(NormDoubleConverter))]
        public double SumR { get; set; } 
        [PropertyOrder(30), DisplayName("Ожидаемый пик, кэВ"), TypeConverter(typeof(NormDoubleConverter))]
        public double PeakE { get; set; } 

        [DisplayName("Элемент"), Browsable(false), PropertyOrder(50)]
        public GKS_NPF_ElementType ElementType { get; set; } 


        [PropertyOrder(60), DisplayName("Минимальное значение"), TypeConverter(typeof(NormDoubleConverter))]
        public double MinVal { get; set; }
        [PropertyOrder(70), DisplayName("Мин. коэф. корреляции"), TypeConverter(typeof(NormDoubleConverter))]
        public double MinCorelKoef { get; set; }
        [PropertyOrder(70), DisplayName("Макс. ср. кв. отклонение"), TypeConverter(typeof(NormDoubleConverter))]
        public double MaxOtklon { get; set; }

        /// <summary>
        /// The two arrays that both correlation scans compare window by window, map against
        /// coefficients.
        /// </summary>
        [PropertyOrder(80), DisplayName("Калибровочная матрица")]
        public double[] ClbMatrix { get { return BackgroundMap; } }
        [PropertyOrder(80), DisplayName("Калибровочные коэфициенты")]
        public float[] ClbKoefs { get { return BackgroundArray; } }

        [Browsable(false)]
        public GKS_NPF_Config.GksSourсeType SourсeType { get; set; }
        /// <summary>
        /// FindMax sets CurrentSum, CurrentCorrel and CurrentOtklon together at its end, so an
        /// early return leaves their previous values in place.
        /// </summary>
        [Browsable(false)]
        public double CurrentSum { get; set; }
        [Browsable(false)]
        public int CurrentMax { get; set; }
        [Browsable(false)]
        public double CurrentMaxVal { get;set;}

        [Browsable(false)]
        public string Name { get { return ElementType.ToString(); } }

        
        [Browsable(false)]
        public double CurrentCorrel { get; set; }
        [Browsable(false)]
        public double CurrentOtklon { get; set; }

        [Browsable(false)]
        public double MaxCompareKoef { get; set; }




        public GKS_NPF_MaxFinder()
        {
        }
        /// <summary>
        /// Fills the public search, sum and minimum properties; the underscore fields above are not
        /// touched.
        /// </summary>
        public GKS_NPF_MaxFinder(GKS_NPF_ElementType type, double l,double r,
            double sumL, double sumR, double p, double minVal)
        {
            ElementType = type;
            L = l;
            R = r;
            SumL = sumL;
            SumR = sumR;
            PeakE = p;
            MinVal = minVal;
        }
        #region Вспомогательные
        /// <summary>
        /// Both helpers round to b decimals with halves away from zero and then cast to int; with b
        /// = 0, 2.5 gives 3 and -2.5 gives -3, so the two give identical results.
        /// </summary>
        private int _toRoundBefore(double a, int b)//RoundDown
        {
            return (int)Math.Round(a, b, MidpointRounding.AwayFromZero);
        }
        private int _toRoundAfter(double a, int b)//RoundUp
        {
            return (int)Math.Round(a, b, MidpointRounding.AwayFromZero);
        }
        #endregion

        /// <summary>
        /// Sums channels from SumL/dE + U1 to SumR/dE + U1 inclusive, both ends rounded to the
        /// nearest channel; e.g. SumL 100, SumR 120, dE 10, U1 50 sums channels 60..62. U1 comes
        /// from the last successful FindMax, and the bounds are clamped to the array.
        /// </summary>
        public double GetIntSum(float[] sp, double dE)
        {//рассчитывает сумму интенсивности в указанном диапазоне энергий
            double val = 0;
            double l = SumL / dE + U1;
            double r = SumR / dE + U1;
            // When the rounded left bound lies past the rounded right bound, the loop does not run
            // and the sum is 0.
            for (int i = Math.Max(_toRoundAfter(l, 0), 0); i <= Math.Min(_toRoundBefore(r, 0), sp.Length - 1); i++)
                val += sp[i];
            return val;
        }

        public override string ToString()
        {
            return Name.ToString();
        }
        /// <summary>
        /// Returns -1 when the source type or either level check rejects the spectrum, 0 when a
        /// correlation step finds nothing, the distance truncates to 0 or the denominator is 0, and
        /// otherwise the rounded score.
        /// </summary>
        public int FindMax(float[] sp, double dE, double speed)
        { //idx = (E-A)/dE !A - пер. эн.канала
            //определяет положение пика (положение максимума), где Е=0, 

            int idx = -1;

            // Only the four listed modes go on to the search; any other source type returns -1 at
            // once.
            switch (SourсeType)//выбор режима пуска ИИД в зависимости от положения рукоятки
            {
                case GKS_NPF_Config.GksSourсeType.Compare:
                case GKS_NPF_Config.GksSourсeType.WorkLigth:
                case GKS_NPF_Config.GksSourсeType.Work:
                case GKS_NPF_Config.GksSourсeType.WorkLigth2:
                    break;
                default:
                    return idx;
            }

            // Both checks run before any window scan, so a spectrum too weak at speed, or in
            // total, costs no correlation work.
            if (!InMinVal(sp, speed))
                return idx;

            if (!InMinLevel(sp))
                return idx;

            // CalcCorelLigth runs first and scans up to the Matrix_pos left by the previous call's
            // SelectMaxByKoef; SelectMaxByKoef then replaces Matrix_pos for the U1 computed below.
            double[] _l = CalcCorelLigth();
            float[] _f = SelectMaxByKoef();
            // correl_matr is the field from CalcCorelLigth, and it stays null until some call has
            // found a positively correlated window.
            if (_f == null || correl_matr == null)
                return idx;
            // The speed is rounded to the nearest channel, so 10.5 becomes 11, and it becomes the
            // shift that CalcIntensity subtracts.
            double[] _s = SolveMatrix(_toRoundBefore(speed, 0), _f);
            double ress = SearchSubLigth(_l, _s);
            // The (int) cast already drops the fraction, so a distance of 0.8 gives 0, and the
            // rounding after it changes nothing.
            idx = _toRoundAfter((int)ress, 0);
            if (idx == 0)
                return 0;

            // num and del form an uncentred correlation: the coefficient window times the map
            // window, over the root of correl (the window's squared deviations) times the map's
            // sum of squares.
            double num = 0;
            for (int j = 0; j < MatrixLength; j++)
            {
                num += spCorMatr[j] * correl_matr[j];
            }
            double del = (Math.Sqrt(correl * SumOfSquares(correl_matr)));
            if (del == 0)
                return 0;
            double av_korr = num / del;  //Сommon matr. 
            // Example: distance 2.4, Matrix_pos 5 gives U1 = 2.4 + 5 + 3 = 10.4.
            U1 = (ress + Matrix_pos + ((MatrixLength - 1) / 2));
            // Subtracts the squared-deviation total (correl) from the window mean (spCor), and
            // divides the result by the ratio of spreads times 8 below.
            double delta = spCor - correl;
            double sq_mid = 0;
            double sq_mid_matr = 0;
            for (int cc = 0; cc < MatrixLength; cc++)
            {
                sq_mid += spCorMatr[cc] * spCorMatr[cc];
                sq_mid_matr += correl_matr[cc] * correl_matr[cc];
            }

            double av_otk = delta / ((Math.Sqrt((sq_mid - (spCor * spCor)) /
                (sq_mid_matr - (correl_matr.Average() * correl_matr.Average())))) * MatrixLength);
          
            // Example: deviation 0.2 and correlation 0.9 give (0.2 - 0.9 + 1) * 127.5 = 38.25, so
            // CurrentSum is 472.75 and 473 is returned; deviation 0 and correlation 1 give 511.
            CurrentSum = 511 - ((av_otk - av_korr + 1) * 127.5);
            CurrentCorrel = av_korr;
            CurrentOtklon = av_otk;
            return _toRoundAfter(CurrentSum, 0);
        }

        #region НПФ
        /// <summary>
        /// Counts the consecutive samples at or above MinVal, walking down from the rounded speed
        /// towards index 0, and passes when there are at least 8. Example: speed 10.4 needs
        /// sp[3..10] all at or above MinVal. The rounded speed must be an index inside sp, and a
        /// negative one yields false.
        /// </summary>
        bool InMinVal(float[] sp, double speed)
        { //Проверка на минимальное значение 
            int integ = 0;
            int _U = _toRoundAfter(speed, 0);

            // The walk stops at the first sample below MinVal, so a single low sample near the
            // start cuts the run short.
            for (int i = _U; i >= 0; i--)
            {
                if (sp[i] < MinVal)
                {
                    break;
                }
                integ++;

            }
            return (integ >= MatrixLength) ? true : false;
        }
        /// <summary>
        /// Adds every sample above Noise, removes the smallest such sample, and passes when
        /// BackgroundSum does not exceed the remainder. Example: Noise 1 and sp {5, 2, 8} sum to
        /// 15, minus 2 leaves 13. An empty array throws at sp[0].
        /// </summary>
        bool InMinLevel(float[] sp)
        { //Проверка на средний  
            double sum = 0;
            // temp starts at sp[0] and only moves to smaller samples above Noise, so if sp[0] is
            // at or below Noise, sp[0] itself is what gets subtracted.
            float temp = sp[0];
            for (int i = 0; i < sp.Length; i++)
            {
                if (sp[i] > Noise)
                {
                    sum += sp[i];
                }
                if (sp[i] < temp && sp[i] > Noise)
                {
                    temp = sp[i];
                }
            }
            sum -= temp;
            return (BackgroundSum <= sum) ? true : false;
        }

        #region CalcCorelLigth
        /// <summary>
        /// State of the best window found by CalcCorelLigth: correl is the sum of squared
        /// deviations of its coefficients, correl_matr its map values, spCor its mean and spCorMatr
        /// its coefficients. These values carry over into later calls.
        /// </summary>
        double correl;
        double[] correl_matr;
        double spCor;
        float[] spCorMatr;





        /// <summary>
        /// Builds the residual between the shifted window intensities and a model made from blended
        /// Gaussian shapes. The local correl_matr declared below shadows the field, so the field
        /// set by CalcCorelLigth is not changed here; only its first six entries are filled.
        /// </summary>
        double[] SolveMatrix(int event_U, float[] OutBackgr)
        {
            double[] val = new double[MatrixLength];
            double[] vector_r = // Интенсивность от  r - (n-1);
                CalcIntensity(event_U, OutBackgr);

            double[] matr_ub0 = GaussMatrix0();// Нулевой вид

            double[] matr_ub00 = GaussMatrix1();// Первая производная Гауссовой крыши

            double[] matr_ub000 = GaussMatrix2();// Вторая производная Гауссовой крыши
            double[] correl_matr = new double[MatrixLength];
            correl_matr[0] = SumOfSquares(matr_ub0);
            correl_matr[1] = SumOfFourthPowers(matr_ub0);

            correl_matr[2] = SumOfSquares(matr_ub00);
            correl_matr[3] = SumOfFourthPowers(matr_ub00);

            correl_matr[4] = SumOfSquares(matr_ub000);
            correl_matr[5] = SumOfFourthPowers(matr_ub000);



            double a2;
            // With sums of squares and fourth powers of the three shapes as c0..c5, a2 = sqrt(((1
            // + c5/c4) * ((c3/c2)^2 + (c1/c0)^2)) / 2 + c5/c4 - 3); a negative argument makes
            // Math.Sqrt return NaN, which then spreads through the residual.
            a2 = Math.Sqrt(((1 + correl_matr[5] / correl_matr[4]) *
                (correl_matr[3] * correl_matr[3] / (correl_matr[2] * correl_matr[2]) +
                correl_matr[1] * correl_matr[1] / (correl_matr[0] * correl_matr[0]))) /
                2 + (correl_matr[5] / correl_matr[4]) - 3);

            double a1;
            // a1 = sqrt((c5/c4 - a2^2 - 1) / (2 * c3/c2)) - 1, and it also becomes NaN when the
            // quotient is negative.
            a1 = SqrtMinusOne(
                ((correl_matr[5] / correl_matr[4]) - a2 * a2 - 1)/
                (2 * correl_matr[3] / correl_matr[2]));

            // Overwrites the base shape in place with g0 + a1*g1 + a2*g2/2, so matr_ub0 holds the
            // blended model from here on.
            for (int j = 0; j < MatrixLength; j++)
            {
                matr_ub0[j] = matr_ub0[j] + a1 * matr_ub00[j] +
                    a2 * matr_ub000[j] * 0.5;
            }
            for (int i = 0; i < MatrixLength; i++)
            {
                // CalcModel reads U1, so the residual depends on the peak position left by the
                // previous FindMax.
                val[i] = vector_r[i] - CalcModel(matr_ub0[i]);
            }


            return val;
        }
        /// <summary>
        /// Sum of absolute differences over the length of b_ligth; s_matr must be at least that
        /// long. Identical arrays give 0, which FindMax treats as no result.
        /// </summary>
        double SearchSubLigth(double[] b_ligth, double[] s_matr)
        {
            double N = 0;
            for (int i = 0; i < b_ligth.Length; i++)
            {
                N += Math.Abs(b_ligth[i] - s_matr[i]);
            }
            return N;
        }
        /// <summary>
        /// Scans window offsets 0..Matrix_pos and keeps the one with the highest positive Pearson
        /// correlation between map and coefficients. It returns the map values of that window, or
        /// zeros if none is positive, and records the window in Matrix_pos and the correl/spCor
        /// fields.
        /// </summary>
        double[] CalcCorelLigth()
        {
            double[] val = new double[MatrixLength];
            float[] max_sp = new float[MatrixLength];
            double[] max_matr = new double[MatrixLength];
            double max = 0;
            // start is fixed here, so moving Matrix_pos inside the loop does not change the scan
            // range; the offset is start - i, from 0 up to start.
            int start = Matrix_pos;
           
            for (int i = start; i >= 0; i--) 
            {
                double av_s = 0;
                double del = 0;
                for (int j = 0; j < MatrixLength; j++)
                {
                    max_matr[j] = BackgroundMap[j + start - i];
                    max_sp[j] = BackgroundArray[j + start - i];
                    av_s += BackgroundArray[j + start - i];
                }
                av_s = av_s / MatrixLength;
                
                double num = 0;
                double num_matr = 0;
                double num_sp = 0;
                double av_matr = 0;
                double av_sp = 0;


                for (int j = 0; j < MatrixLength; j++)
                {
                    av_matr += max_matr[j];
                    av_sp += max_sp[j];
                }

                av_matr = av_matr / MatrixLength;
                av_sp = av_sp / MatrixLength;

                for (int j = 0; j < MatrixLength; j++)
                {
                    num += (max_sp[j] - av_sp) * (max_matr[j] - av_matr);
                    num_matr += (max_matr[j] - av_matr) * (max_matr[j] - av_matr);
                    num_sp += (max_sp[j] - av_sp) * (max_sp[j] - av_sp);
                }


                del = (Math.Sqrt(num_sp * num_matr));
                // A window with zero spread ends the whole scan, returning whatever best window
                // had been found before it.
                if (del == 0)
                    return val;
                double av_del = num / del;

                // Windows with zero or negative correlation are skipped, so max only grows from 0
                // and ties keep the earlier offset.
                if (av_del <= 0)
                    continue;

                    if (av_del > max)
                    {
                        Matrix_pos = start - i;
                        max = av_del;
                        for (int n = 0; n < MatrixLength; n++)
                        {
                            val[n] = max_matr[n];
                        }
                        spCor = av_s;
                        spCorMatr = (float[])max_sp.Clone();
                        correl = num_sp;
                        correl_matr = (double[])max_matr.Clone();
                        
                    }
            }
            return val;

        }
        #endregion

        #region Сама функция расчёта корреляций
        /// <summary>
        /// Tries every 8-sample window, keeps those whose correlation with the map is at least
        /// 0.9999 and whose relative deviation is at most MaxOtklon, then takes the highest
        /// correlation. It sets Matrix_pos to that start and returns a copy of the coefficients
        /// there, or null when nothing qualifies.
        /// </summary>
        float[] SelectMaxByKoef()
        {//Вычисления максимумов по заданным условиям
            var LowKorels = new List<double>();
            var LowIdxs = new List<double>();
            var List = new List<double[]>();
            // Start positions run from 0 to Length - 9; with 20 samples, starts 0..11 are tried,
            // and 8 or fewer samples leave nothing to try, so the method returns null.
            int S_p = BackgroundArray.Length - MatrixLength;

            for (int i = 0; i < S_p; i++)
            { //i - положение матрицы (номер массива)
                double av_s = 0;
                double del = 0;
                for (int j = 0; j < MatrixLength; j++)
                    av_s += BackgroundArray[j + i]; // ср.знач спектра в диап.
                av_s = av_s / MatrixLength;

                double[] b_matrix = new double[MatrixLength]; 
                double[] k_matrix = new double[MatrixLength];

                for (int j = 0; j < MatrixLength; j++) // Найдем среднее в матрице
                {
                    b_matrix[j] = BackgroundMap[j + i];
                    k_matrix[j] = BackgroundArray[j + i];
                }


                double num = 0; //Ковариацию обеих 
                double num_b = 0;
                double num_k = 0;
                double av_b = 0;
                double av_k = 0;

                for (int j = 0; j < MatrixLength; j++)
                {
                    av_b += b_matrix[j];
                    av_k += k_matrix[j];
                }

                av_b = av_b / MatrixLength;
                av_k = av_k / MatrixLength;

                for (int j = 0; j < MatrixLength; j++)
                {
                    num += (k_matrix[j] - av_k) * (b_matrix[j] - av_b);
                    num_b += (b_matrix[j] - av_b) * (b_matrix[j] - av_b);
                    num_k += (k_matrix[j] - av_k) * (k_matrix[j] - av_k);
                }

                // A flat window in either array has no defined correlation and is passed over.
                if (num_k == 0 || num_b == 0)
                    continue;
                del = (Math.Sqrt(num_k * num_b)); //корень из произведения обе 

                // A window with exactly zero covariance ends the whole scan with null, discarding
                // any matches already collected.
                if (del == 0 || num == 0) return null;
                double av_del = num / del;


                if (av_del < 0.9999)
                    continue;

                double delta = av_s - av_b; //Вычисл. относ.ошибки ; max_matrix - ср.матр
                double sq_mid = 0;
                double sq_mid_matr = 0;

                for (int cc = 0; cc < MatrixLength; cc++)
                {
                    sq_mid += k_matrix[cc] * k_matrix[cc];
                    sq_mid_matr += b_matrix[cc] * b_matrix[cc];
                }

                // Difference of the two means over 8 times the square root of the ratio of (sum of
                // squares minus squared mean) for the coefficients to the same for the map.
                double av_otk = delta / ((Math.Sqrt((sq_mid - (av_s * av_s)) /
                    (sq_mid_matr - (av_b * av_b)))) * MatrixLength);
                if (av_otk <= MaxOtklon)
                {
                    LowKorels.Add(av_del); //Записываем найденные корреляции
                    LowIdxs.Add(i); //Записываем положения(i) хороших корреляций
                }
            }

            if (LowKorels.Count == 0) //если значения нет 
                return null;
            List.Clear();
            List.Add(LowKorels.ToArray()); //Пускаем дальше 
            List.Add(LowIdxs.ToArray()); //Пускаем дальше(Индекс максимума)
            // A strict greater-than comparison means that among equal correlations the earliest
            // start position wins.
            int Count = List[0].Length - 1; //выбираем большую корреляцию
            double _MaxValue = List[0][0];
            int _MaxPos = (int)List[1][0];

            for (int i = 0; i <= Count; i++) //Берём макс. значение Pos
            {
                if (List[0][i] > _MaxValue)
                {
                    _MaxValue = List[0][i];
                    _MaxPos = (int)List[1][i];
                }
            }
            Matrix_pos = _MaxPos; // b - положение самой матрицы
            var ret = new float[MatrixLength];

            for (int j = 0; j < MatrixLength; j++)
            {
                ret[j] = BackgroundArray[_MaxPos + j]; //Вытаскиваем окошко из спектр
            }

            return ret;

        }

        #region Ф-ции для расчёта матриц методом наименьших квадратов
        /// <summary>
        /// SolveMatrix uses these even-power sums of the Gaussian shapes to derive the blend
        /// weights a1 and a2.
        /// </summary>
        double SumOfSquares(double[] a)
        {
            double tempnm = 0;
            for (int i = 0; i < a.Length; i++)
            {
                tempnm = tempnm + a[i] * a[i];
            }
            return tempnm;
        }

        double SumOfFourthPowers(double[] a)
        {
            double tempnm = 0;
            for (int i = 0; i < a.Length; i++)
            {
                tempnm = tempnm + a[i] * a[i] * a[i] * a[i];
            }
            return tempnm;
        }

        #endregion
        #region Общая интенсивность
        /// <summary>
        /// Shifts each nonzero coefficient by the rounded speed and the centre offset 3, then
        /// truncates toward zero. Example: 20.7 with event_U 10 gives 13.7, stored as 13. A zero
        /// coefficient stays 0 without the offset. OutBackgr must have at least 8 entries.
        /// </summary>
        double[] CalcIntensity(int event_U, float[] OutBackgr)
        {
            double[] _v = new double[MatrixLength];
            for (int i = 0; i < MatrixLength; i++)
            {
                if (OutBackgr[i] == 0)
                    _v[i] = 0;
                else
                    _v[i] = (int)(OutBackgr[i] - event_U +
                        ((MatrixLength - 1) / 2));//v - Деление Пика на 2

            }
            return _v;
        }
        #endregion

        /// <summary>
        /// Math.Sqrt returns NaN for a negative argument, so the result is NaN there, not -1.
        /// </summary>
        double SqrtMinusOne(double a)
        {
            return Math.Sqrt(a) - 1;
        }
        #region Матрицы Гауссовых
        #region 0-я производная гауссовой
        /// <summary>
        /// x runs from -2.5 to 0.02 in steps of 0.36 over the 8 entries; with sigma 1 each value is
        /// exp(-x^2/2), rising from about 0.044 towards 1.
        /// </summary>
        double[] GaussMatrix0()
        {
            double[] result = new double[MatrixLength];
            double[] x = new double[MatrixLength];
            for (int i = 0; i < result.Length; i++)
            {
                x[i] = -2.5 + 0.36 * i;
            }
            double sigma = 1;
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Math.Exp(-(x[i] * x[i]) / (2 * sigma * sigma));
            }
            return result;


        }
        /// <summary>
        /// Float copy of the base shape, each value narrowed from double.
        /// </summary>
        float[] GaussSpectrum0()
        {
            double[] doubleSpectrum = GaussMatrix0();
            float[] spectrum = new float[doubleSpectrum.Length];
            for (int i = 0; i < spectrum.Length; i++)
            {
                spectrum[i] = (float)doubleSpectrum[i];
            }
            return spectrum;
        }
        #endregion
        #region 1-я производная гауссовой
        /// <summary>
        /// Same x grid; each value is -(x/2) * exp(-x^2/2), positive for the negative x values and
        /// slightly negative at x = 0.02.
        /// </summary>
        double[] GaussMatrix1()
        {
            double[] result = new double[MatrixLength];
            double[] x = new double[MatrixLength];
            for (int i = 0; i < result.Length; i++)
            {
                x[i] = -2.5 + 0.36 * i;
            }
            double sigma = 1;
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = -((x[i]) / (2 * sigma * sigma)) *
                    Math.Exp(-(x[i] * x[i]) / (2 * sigma * sigma));
            }
            return result;
        }
        float[] GaussSpectrum1()
        {
            double[] doubleSpectrum = GaussMatrix1();
            float[] spectrum = new float[doubleSpectrum.Length];
            for (int i = 0; i < spectrum.Length; i++)
            {
                spectrum[i] = (float)doubleSpectrum[i];
            }
            return spectrum;
        }
        #endregion
        #region 2-я производная гауссовой
        /// <summary>
        /// Same x grid; each value is (x^2/4 - 1/2) * exp(-x^2/2), which changes sign where x^2 =
        /// 2.
        /// </summary>
        double[] GaussMatrix2()
        {
            double[] result = new double[MatrixLength];
            double[] x = new double[MatrixLength];
            for (int i = 0; i < result.Length; i++)
            {
                x[i] = -2.5 + 0.36 * i;
            }
            double sigma = 1;
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = ((x[i] * x[i]) / (4 * sigma * sigma * sigma * sigma) -
                    (1 / (2 * sigma * sigma))) *
                    Math.Exp(-(x[i] * x[i]) / (2 * sigma * sigma));
            }
            return result;
        }
        float[] GaussSpectrum2()
        {
            double[] doubleSpectrum = GaussMatrix2();
            float[] spectrum = new float[doubleSpectrum.Length];
            for (int i = 0; i < spectrum.Length; i++)
            {
                spectrum[i] = (float)doubleSpectrum[i];
            }
            return spectrum;
        }
        #endregion

        /// <summary>
        /// Returns a^(U1 + a) * e^U1; with U1 = 0 it is a^a, e.g. 1 for a = 1. A negative a with a
        /// non-integer exponent makes Math.Pow return NaN.
        /// </summary>
        double CalcModel(double a)
        {
            return Math.Pow(a, U1 + a) * Math.Exp(U1);
        }
        #endregion
        #endregion
        #endregion
    }
}

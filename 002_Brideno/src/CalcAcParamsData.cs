/*
 * Derives timing and amplitude markers from one acoustic waveform trace stored as float samples.
 * The full constructor stores the trace and builds a tenfold linearly interpolated copy with
 * Interpol. It then converts the block time from microseconds to a sample index and runs
 * CalcParamsPorog, so every field that method reads must already be set. CalcMax finds peaks in
 * the raw samples and refines them with a parabola, while the threshold and zero-crossing scans
 * run on the interpolated copy and divide their indices by interpolKoef to get back to sample
 * units. The properties ending in MS map those sample-unit results to microseconds through the
 * Acoustic object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno
{
    public class CalcAcParamsData
    {
        public const string AcousticCursorTName = "AcousticCursorTName";
        public const string AcousticCursorAPName = "AcousticCursorAPName";
        public const string AcousticCursorAKName = "AcousticCursorAKName";

        /// <summary>
        /// Set only by the full constructor; while it is null, every microsecond property reads 0.
        /// </summary>
        private Registration.Acoustic Ac { get; set; }
        /// <summary>
        /// Maps BlockTime back to microseconds, for example WaveStartMks 100, Delta 2 and BlockTime
        /// 25 give 150.
        /// </summary>
        public int BlockTimeMks => (int)MksByTime(BlockTime);

        /// <summary>
        /// Середина Н тона в единицах изменения времени. Для получения времени в микросекундах используй BlockTimeMks
        /// </summary>
        public int BlockTime
        {
            get
            {
                return blockTime;
            }

            set
            {
                if (value == blockTime) return;
                blockTime = value;
            }
        }

        /// <summary>
        /// -1 marks a block time that has not been computed; both constructors write it again.
        /// </summary>
        int blockTime = -1 ;

        /// <summary>
        /// Начало в единицах изменения времени.
        /// </summary>
        public int Start
        {
            get
            {
                return start;
            }

            set
            {
                if (value == start)
                    return;
                start = value;
            }
        }

        int start;

        /// <summary>
        /// Конец в единицах изменения времени.
        /// </summary>
        public int End
        {
            get
            {
                return end;
            }

            set
            {
                if (value == end) return;
                end = value;
            }
        }

        int end;

        public float[] Data
        {
            get
            {
                return data;
            }

            set
            {
                if (data == value) return;
                data = value;
            }
        }

        float[] data;

        public float[] DataInterpol
        {
            get
            {
                return dataInterpol;
            }

            set
            {
                if (dataInterpol == value)
                    return;
                dataInterpol = value;
            }
        }

        float[] dataInterpol;

        public int MaxAcp
        {
            get
            {
                return maxAcp;
            }

            set
            {
                maxAcp = value;
            }
        }

        int maxAcp;

        /// <summary>
        /// True when the constructor received a non-negative blockTimeMks; CalcParamsPorog then
        /// starts its threshold search at BlockTime instead of Start.
        /// </summary>
        private bool Ready { get; set; }

        /// <summary>
        /// Number of interpolated points per raw sample, so interpolated index j stands for sample
        /// time j / interpolKoef, for example index 253 is 25.3.
        /// </summary>
        private int interpolKoef;
        private double ap;
        private double apSimple;
        private double ak;
        private double akSimple;
        private double time;
        double timeP;

        double timeA;
        private double timeL;

        public CalcAcParamsData()
        {
            blockTime = -1;
            interpolKoef = 10;
        }

        /// <summary>
        /// Linear map from sample units to microseconds that also accepts fractional times from the
        /// parabola and interpolation steps.
        /// </summary>
        double MksByTime(double t)
        {
            if (Ac == null) return 0;
            return Ac.WaveStartMks + t * (double)Ac.Delta;
        }

        public CalcAcParamsData(Registration.Acoustic ac, float[] data, int start, int end, int maxAcp, int porog,
            int blockTimeMks)
        {
            blockTime = -1;
            interpolKoef = 10;
            Ac = ac;
            // Max here and Min for Start keep Start <= End whatever order the caller passes the
            // pair in.
            End = Math.Max(start, end);
            Data = data;
            // Must follow Data because Interpol reads it, and CalcParamsPorog scans the result.
            DataInterpol = Interpol(Data, interpolKoef);
            MaxAcp = maxAcp;
            Ready = blockTimeMks >= 0;
            // Computed even for a negative blockTimeMks, but then Ready is false and
            // CalcParamsPorog ignores it; for example 150 µs with WaveStartMks 100 and Delta 2
            // gives index 25, and the int cast truncates any fraction.
            BlockTime = (int)((blockTimeMks - ac.WaveStartMks) / ac.Delta);
            Start = Math.Min(start, end);
            // Runs last because it reads Ac, Data, DataInterpol, Start, End, BlockTime and Ready;
            // CalcParams is not run here.
            CalcParamsPorog(porog);
        }

        public bool CalcOK
        {
            get
            {
                // T and AP stay 0 when CalcParamsPorog finds no point above the threshold or no
                // negative point after it.
                if (T == 0)
                    return false;
                if (AP == 0)
                    return false;
                return Start != End;
            }
        }

        public double AP
        {
            get
            {
                return ap;
            }

            set
            {
                if (value == ap) return;
                ap = value;
            }
        }

        public double AP_Simple
        {
            get
            {
                return apSimple;
            }

            set
            {
                if (value == apSimple) return;
                apSimple = value;
            }
        }

        public double AK
        {
            get
            {
                return ak;
            }

            set
            {
                if (value == ak) return;
                ak = value;
            }
        }

        public double AK_Simple
        {
            get
            {
                return akSimple;
            }

            set
            {
                if (value == akSimple)
                    return;
                akSimple = value;
            }
        }

        /// <summary>
        /// Время Н или Nтона в единицах времени выборки. Для получения времени в микросекундах используй TMS
        /// </summary>
        public double T
        {
            get
            {
                return time;
            }

            set
            {
                if (value == time)
                    return;
                time = value;
            }
        }

        public double TMS => MksByTime(T);

        public double TP
        {
            get
            {
                return timeP;
            }

            set
            {
                if (value == timeP) return;
                timeP = value;
            }
        }

        public double TPMS => MksByTime(TP);

        public double TA
        {
            get
            {
                return timeA;
            }

            set
            {
                if (value == timeA) return;
                timeA = value;
            }
        }

        public double TAMS
        {
            get { return MksByTime(TA); }
        }

        public double TL
        {
            get
            {
                return timeL;
            }

            set
            {
                if (value == timeL) return;
                timeL = value;
            }
        }

        public bool IsExeedMaxAcp
        {
            // Compares the refined amplitudes, not the raw AK_Simple and AP_Simple values.
            get { return AP >= MaxAcp || AK >= MaxAcp; }

        }

        public double TLMS
        {
            get { return MksByTime(TL); }
        }

        /// <summary>
        /// Returns the peak of Data between sample indices start and end inclusive, refined by a
        /// parabola; t receives its possibly fractional position and simpleMax the largest raw
        /// sample. If no index in the range is usable, max stays double.MinValue and t keeps its
        /// incoming value.
        /// </summary>
        public double CalcMax(int start, int end, ref double t, ref double simpleMax)
        {
            double max = double.MinValue;
            int xMax = 0;

            for (int i = start; i <= end; i++)
            {
                if (i < 0) continue;
                // Indices outside 0..Length-2 are skipped, so the last sample is never a candidate
                // and a peak always has a right neighbour for the fit.
                if (i >= Data.Length - 1) continue;
                float current = Data[i];

                if (current > max)
                {
                    max = current;
                    t = i;
                    xMax = i;
                }
            }

            // Taken before refinement, so it always holds an actual sample value.
            simpleMax = max;
            var points = new List<double[]>();
            // A peak at index 0 or 1 returns the raw maximum without fitting, which also keeps
            // xMax - 1 inside the array.
            if (!(t > 1) || t >= Data.Length - 1)
                return max;

            for (int i = xMax - 1; i <= xMax + 1; i++)
                points.Add(new double[] {i, Data[i]});

            var polynomialDegree = 2;
            var c = Registration.CalcMetrConsts.Calc_lev2_ABC(points);

            double a = 0;
            double b = 0;
            double d = 0;
            // The code treats c[2] as the x² coefficient, c[1] as linear and c[0] as constant; if
            // no valid result comes back, all three stay 0, every y is 0, and the method returns 0
            // with t = xMax - 1.
            if (c != null && c.Length == polynomialDegree + 1)
            {
                a = c[2];
                b = c[1];
                d = c[0];
            }

            max = double.MinValue;
            // Samples the parabola on [xMax-1, xMax+1) in 0.01 steps instead of solving for the
            // vertex. For example, points (4,1), (5,3), (6,2) give y = -1.5x² + 15.5x - 37, so t
            // ends near 5.17 and max near 3.04.
            for (double x = xMax - 1; x < xMax + 1; x += 0.01)
            {
                double y = a * x * x + b * x + d;

                if (y > max)
                {
                    max = y;
                    t = x;
                }
            }

            return max;
        }

        /// <summary>
        /// Separate pass that the constructor does not call: it sets T from upward zero crossings
        /// of the interpolated data within Start..End and TA from the raw peak, leaving AP and AK
        /// untouched.
        /// </summary>
        public void CalcParams()
        {
            double max = 0;
            double simpleMax = 0;
            for (int i = Start * interpolKoef; i <= End * interpolKoef; i++)
            {
                if (i < 0)
                    continue;
                if (i >= DataInterpol.Length - 1)
                    continue;

                int prev = i;
                int next = i + 1;
                float prevF = DataInterpol[prev];
                float nextF = DataInterpol[next];
                // The negated test also matches NaN; later matches overwrite T, so it ends at the
                // last crossing, for example -0.2 at 253 then 0.1 at 254 gives T = 25.3.
                if (!(prevF >= 0) && nextF >= 0)
                    T = (double) i / interpolKoef;
            }

            // Only the peak position is kept; the refined value is discarded.
            CalcMax(Start, End, ref max, ref simpleMax);
            TA = max;
        }


        /// <summary>
        /// Sets AK and TA from the whole range, then finds the first interpolated point above porog
        /// and the first negative point after it. That negative point gives T and closes the window
        /// for AP and TP, and TL is the last point below porog before the AP peak.
        /// </summary>
        public void CalcParamsPorog(int porog)
        {
            double max = 0;
            double simpleMax = 0;

            AK = CalcMax(Start, End, ref max, ref simpleMax);
            AK_Simple = simpleMax;
            TA = max;

            int i;
            int startI = -1;
            int endI = -1;

            if (Ready)
            {
                i = BlockTime;
            }
            else
            {
                i = Start;
            }

            // The search runs to the end of the array and is not limited by End.
            for (int j = i * interpolKoef; j <= DataInterpol.Length; j++)
            {
                if (j < 0 || j >= DataInterpol.Length - 1)
                    continue;
                // Written as a negation so NaN also counts as above the threshold.
                if (!(DataInterpol[j] <= porog))
                {
                    startI = j;
                    break;
                }
            }

            // startI stays -1 when nothing exceeds porog; a hit at index 0 also stops here, and T,
            // AP, TP and TL keep their previous values.
            if (startI <= 0)
                return;

            for (int k = startI; k <= DataInterpol.Length; k++)
            {
                if (k < 0 || k >= DataInterpol.Length - 1)
                    continue;
                if (DataInterpol[k] < 0)
                {
                    T = (double) k / interpolKoef;
                    endI = k;
                    // Integer division turns interpolated indices back into whole samples, for
                    // example startI 253 and endI 281 give samples 25..28; max receives TP.
                    AP = CalcMax(startI / interpolKoef, endI / interpolKoef, ref max, ref simpleMax);
                    AP_Simple = simpleMax;
                    TP = max;
                    break;
                }
            }

            // max is TP when a negative point was found, otherwise still TA; the walk goes
            // backwards from it, never checks index 0, and leaves TL unchanged if no value is
            // below porog.
            for (int l = (int)(max * interpolKoef); l > 0; l--)
            {
                if (l >= DataInterpol.Length - 1)
                    continue;
                if (DataInterpol[l] < porog)
                {
                    TL = (double)l / interpolKoef;
                    break;
                }
            }
        }

        /// <summary>
        /// Fills koef points per segment between neighbours, for example d = {0, 10} with koef 10
        /// gives 0 through 9 in slots 0..9. The last koef slots get no value and stay 0, and an
        /// empty input gives an empty array.
        /// </summary>
        public static float[] Interpol(float[] d, int koef)
        {
            float[] result = new float[d.Length * koef];
            for (int i = 0; i < d.Length - 1; i++)
            {
                float current = d[i];
                float next = d[i + 1];
                int i2 = i * koef;
                for (int k = 0; k < koef; k++)
                    result[i2 + k] = current + (next - current) * k / koef;
            }

            return result;
        }
    }
}

/*
 * Fits calibration formulas to tabulated measurements by least squares. CalcConsts reads
 * whitespace-separated text rows into two- or three-value samples. Two-value tables go to
 * calcPolynomialConsts, which yields a proportional fit plus polynomial fits with 2, 3 and 4
 * coefficients. Three-value tables go to CalcConsts3D, which fits y = A·x + B·x·t + C·t + D. Each
 * polynomial solve runs bildMatrix (normal equations), then buildMatrixGauss, gauss (forward
 * elimination with column pivoting) and backSubstitution, and parseConstsEntry turns the resulting
 * formula text into a MetrConstsEntry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Brideno.Registration
{
    public class CalcMetrConsts
    {
        /// <summary>
        /// Least-squares line through [x, y] rows, returned as [intercept, slope] (indexed by power
        /// of x), or null when the system is singular, as with an empty table or a single point.
        /// Example: (0,1),(1,3),(2,5) give Σ1=3, Σx=3, Σx²=5, Σy=9, Σxy=13, so 3a+3b=9 and 3a+5b=13
        /// yield [1, 2].
        /// </summary>
        public static double[] Calc_Lin_AB(List<double[]> table)
        {
            double[,] datArr = new double[2, table.Count];
            for (int i = 0; i < table.Count; i++)
            {
                datArr[0, i] = table[i][0];
                datArr[1, i] = table[i][1];
            }
            return buildMatrixGauss(bildMatrix(datArr, 2), 2, 2 + 1);
        }
        /// <summary>
        /// Same as Calc_Lin_AB with three coefficients: returns [c0, c1, c2] for y = c0 + c1·x +
        /// c2·x², or null on a zero pivot.
        /// </summary>
        public static double[] Calc_lev2_ABC(List<double[]> table)
        {
            double[,] datArr = new double[2, table.Count];
            for (int i = 0; i < table.Count; i++)
            {
                datArr[0, i] = table[i][0];
                datArr[1, i] = table[i][1];
            }
            return buildMatrixGauss(bildMatrix(datArr, 3), 3, 3 + 1);
        }
        /// <summary>
        /// Here len is the column count including the right-hand side and levels is the row count,
        /// the reverse of the parameter names in buildMatrixGauss. Works in place: afterwards each
        /// pivot is 1 with zeros below it.
        /// </summary>
        private static bool gauss(ref double[,] a, ref int[] columns, int len, int levels)
        {
            // Прямой ход.
            for (int rowI = 0; rowI < levels; rowI++)
            {
                // Pivot search runs along row rowI over columns rowI..len-2, so the
                // right-hand-side column is never picked; the strict comparison keeps the earliest
                // of equal magnitudes.
                double maxElem = a[rowI, rowI];
                int index = rowI;
                for (int j = rowI + 1; j < len - 1; j++)
                {
                    if (Math.Abs(maxElem) < Math.Abs(a[rowI, j]))
                    {
                        maxElem = a[rowI, j];
                        index = j;
                    }
                }
                // Only an exact zero is treated as singular; a tiny pivot still proceeds.
                if (maxElem == 0)
                {
                    return false;
                }
                // A column swap reorders the unknowns, so it is applied to every row and recorded
                // in columns for backSubstitution to map results back.
                if (index != rowI)
                {
                    for (int j = 0; j < levels; j++)
                    {
                        double tmp = a[j, rowI];
                        a[j, rowI] = a[j, index];
                        a[j, index] = tmp;
                    }
                    int temp = columns[rowI];
                    columns[rowI] = columns[index];
                    columns[index] = temp;
                }
                // Dividing the whole row, right-hand side included, makes the pivot exactly 1,
                // which the elimination below and backSubstitution rely on.
                for (int j = 0; j < len; j++)
                    a[rowI, j] /= maxElem;
                for (int j = rowI + 1; j < levels; j++)
                {
                    double rowMultiple = a[j, rowI];
                    for (int k = 0; k < len; k++)
                    {
                        a[j, k] -= a[rowI, k] * rowMultiple;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// len is the number of unknowns and levels is len + 1 matrix columns. raa starts as the
        /// identity permutation. Trace for the Calc_Lin_AB example: [3,3,9] normalizes to [1,1,3],
        /// row 1 becomes [0,2,4] and then [0,1,2].
        /// </summary>
        private static double[] buildMatrixGauss(double[,] a, int len, int levels)
        {
            int[] raa = new int[levels - 1];
            for (int i = 0; i < raa.Length; ++i)
            {
                raa[i] = i;
            }
            if (gauss(ref a, ref raa, levels, len))
            {
                return backSubstitution(ref a, raa, levels, len);
            }
            return null;
        }
        /// <summary>
        /// Clears the entries above each unit pivot from the bottom row up, leaving the
        /// right-hand-side column as the solution. Continuing the example, row [0,1,2] turns
        /// [1,1,3] into [1,0,1], so x[0]=1 and x[1]=2.
        /// </summary>
        private static double[] backSubstitution(ref double[,] a, int[] cols, int levels, int len)
        {
            double[] x = new double[len];
            for (int i = len - 1; i >= 0; i--)
                for (int j = i - 1; j >= 0; j--)
                {
                    double rowMultiple = a[j, i];
                    for (int k = 0; k < levels; k++)
                    {
                        a[j, k] -= a[i, k] * rowMultiple;
                    }
                }
            for (int i = 0; i < len; i++)
            {
                // cols[i] is the unknown that ended up in column i after pivoting, so results land
                // in power order regardless of swaps.
                x[cols[i]] = a[i, levels - 1];
            }
            return x;
        }
        /// <summary>
        /// Builds the normal equations for a polynomial with len coefficients: entry [row, col] is
        /// Σ x^(row+col) and the last column is Σ y·x^row. datArr.Length / 2 is the sample count
        /// because the first dimension is 2; Math.Pow(0, 0) is 1, so samples at x = 0 still count
        /// in the constant term.
        /// </summary>
        private static double[,] bildMatrix(double[,] datArr, int len)
        {
            double[,] Matrix = new double[len, len + 1];
            for (int row = 0; row < len; row++)
            {
                for (int col = 0; col < len; col++)
                {
                    Matrix[row, col] = 0;
                }
            }
            for (int row = 0; row < len; row++)
            {
                for (int col = 0; col < len; col++)
                {
                    double sum = 0;
                    for (int i = 0; i < datArr.Length / 2; i++)
                    {
                        sum = sum + System.Math.Pow(datArr[0, i], row) * System.Math.Pow(datArr[0, i], col);
                    }
                    Matrix[row, col] = sum;
                }
                double sum1 = 0;
                for (int i = 0; i < datArr.Length / 2; i++)
                {
                    sum1 = sum1 + datArr[1, i] * System.Math.Pow(datArr[0, i], row);
                }
                Matrix[row, len] = sum1;
            }
            return Matrix;
        }
        /// <summary>
        /// Works on deep copies, so the caller's rows keep their values. Splits rows into runs in
        /// which column 2 never falls below the previous row's value and overwrites column 1 in
        /// each run with that run's mean. Example: column 2 = 1,2,3,2,3 and column 1 =
        /// 10,12,14,20,22 give 12,12,12,21,21. An empty table throws from Average, and every row
        /// needs at least three elements.
        /// </summary>
        private static List<double[]> removeIncrease(List<double[]> table)
        {
            List<double[]> ret = new List<double[]>();
            for (int i = 0; i < table.Count; i++)
            {
                double[] itm = new double[table[i].Length];
                table[i].CopyTo(itm, 0);
                ret.Add(itm);
            }
            // Despite its name, maxTemp holds the previous row's column-2 value, not a running
            // maximum.
            double maxTemp = 0;
            int startIndex = 0;
            List<double> avgBat = new List<double>();
            for (int i = 0; i < ret.Count; i++)
            {
                double currentTemp = ret[i][2];
                if (i > 0)
                { // check temp is returned to increase.
                    if (currentTemp < maxTemp)
                    {
                        // find middle bat volt and update bat volt.
                        double up = avgBat.Average();
                        for (int j = startIndex; j < i; j++)
                        {
                            ret[j][1] = up;
                            avgBat.Clear();
                            startIndex = i;
                        }
                    }
                }
                avgBat.Add(ret[i][1]);
                maxTemp = currentTemp;
            }
            // The final run is never closed by a drop inside the loop, so it is averaged here.
            double endAvg = avgBat.Average();
            for (int j = startIndex; j < ret.Count; j++)
            {
                ret[j][1] = endAvg;
            }
            return ret;
        }
        /// <summary>
        /// Rows are [x, t, y]. Each distinct t gets its own line y = a(t) + b(t)·x. Lines across t
        /// then give a(t) = lin1[0] + lin1[1]·t and b(t) = lin2[0] + lin2[1]·t, and expanding
        /// yields A..D. Returns [A, B, C, D, residual].
        /// </summary>
        public static double[] CalcConsts3D(List<double[]> data, bool avgTemp = false)
        {
            List<double[]> tableData = data;
            // After removeIncrease each run shares one column-1 value, so each run becomes a
            // single group below.
            if (avgTemp)
            {
                tableData = removeIncrease(data);
            }
            Dictionary<double, List<double[]>> dic = new Dictionary<double, List<double[]>>();
            foreach (double[] d in tableData)
            {
                if (d.Length == 3)
                {
                    // Grouping is by exact double equality, so t values differing only in the last
                    // digit form separate groups.
                    var key = d[1];
                    if (!dic.ContainsKey(key))
                    {
                        dic.Add(key, new List<double[]>());
                    }
                    dic[key].Add(new double[] { d[0], d[2] });
                }
            }
            List<double[]> cft1 = new List<double[]>();
            List<double[]> cft2 = new List<double[]>();
            foreach (var d in dic.Keys)
            {
                var cft = Calc_Lin_AB(dic[d]);
                // Groups whose line is singular (one point, or all x equal) are skipped rather
                // than failing the whole fit.
                if (cft != null)
                {
                    cft1.Add(new double[] { d, cft[0] });
                    cft2.Add(new double[] { d, cft[1] });
                }
            }
            double[] lin2 = Calc_Lin_AB(cft2);
            double[] lin1 = Calc_Lin_AB(cft1);
            // At least two usable groups with different t are needed for the second-level lines.
            if (lin2 == null || lin1 == null)
            {
                throw new Exception("Failed Calc Consts");
            }
            double A = lin2[0];
            double B = lin2[1];
            double C = lin1[1];
            double D = lin1[0];
            List<double> sum = new List<double>();
            // The residual is taken over the rows passed in, whose column 1 removeIncrease left
            // unchanged. It is the square root of the sum of squares, not of the mean, so it grows
            // with the row count.
            foreach (var d in data)
            {
                if (d.Length == 3)
                {
                    double temp = d[1];
                    double calcTemp = A * d[0] + B * d[0] * temp + C * temp + D;
                    double gap = Math.Pow(calcTemp - d[2], 2);
                    sum.Add(gap);
                }
            }
            return new double[] { A, B, C, D, Math.Sqrt(sum.Sum()) };
        }
        /// <summary>
        /// Splits a on ';': the first segment must hold exactly one '=' and its right side becomes
        /// Expression, the middle segments are lowercased and joined for
        /// CurveConstants.FromStringList, and a last segment of the form key=value sets Fault. b is
        /// passed to the CurveConstants and CurveClb constructors, and c is read as a
        /// space-separated table into a calibration stored with Enabled false.
        /// </summary>
        private static MetrConstsEntry parseConstsEntry(string a, string b, string c)
        {
            string[] parts;
            parts = a.Trim().Split(new char[] { ';' });
            if (parts.Length == 0)
            {
                return null;
            }
            string expression;
            expression = parts[0].ToLower();
            string lower;
            lower = "";
            // Starting at 1 and stopping before the last part excludes the expression and fault
            // segments.
            for (int i = 1; i < parts.Length - 1; ++i)
            {
                lower = lower + parts[i].ToLower() + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(150);
            }
            MetrConstsEntry result;
            result = new MetrConstsEntry();
            string[] faultParts;
            faultParts = parts[parts.Length - 1].Split(new char[] { '=' });
            double fault = 0;
            if (faultParts.Length == 2)
            {
                // A failed parse leaves fault at 0, since TryParse sets its out value to 0.
                double.TryParse(StringExtentions.NormalizeDecimal(faultParts[1]), out fault);
                result.Fault = fault;
            }
            string[] array;
            array = expression.Split(new char[] { '=' });
            if (array.Length != 2)
            {
                // Callers dereference the result directly, so a null here surfaces as an exception
                // wrapped by CalcConsts.
                return null;
            }
            result.Expression = array[1].Trim();
            result.CurveConstants = new CurveConstants(b);
            result.CurveConstants.Collection = CurveConstants.FromStringList(lower).Collection;
            CurveClb calibration;
            calibration = new CurveClb(b, 0);
            calibration.EntriesFromTable(c, ' ');
            calibration.Enabled = false;
            result.CurveConstants.Calibration = new CurveClb(false);
            // The calibration built from c replaces the one assigned just above.
            result.CurveConstants.Calibration = calibration;
            return result;
        }
        /// <summary>
        /// Rows are split on '\r' only; the Trim removes the '\n' left by "\r\n" endings.
        /// </summary>
        public static List<MetrConstsEntry> CalcConsts(string table, bool avgTemp = false)
        {
            var result = new List<MetrConstsEntry>();
            try
            {
                // is3D stays set once any row has three tokens, so two-value rows are accepted
                // only before the first such row.
                bool is3D = false;
                List<double[]> inputValues = new List<double[]>();
                foreach (var row in table.Split(new char[] { '\r' }))
                {
                    var items = row.Trim(new char[] { ' ', '\n' }).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // The decision uses the raw token count, so "5 abc 7" switches to 3D even
                    // though only two values parse and the row itself is dropped.
                    if (items.Length == 3)
                    {
                        is3D = true;
                    }
                    List<double> itemLst = new List<double>();
                    foreach (var item in items)
                    {
                        double curValue = 0;
                        // Tokens that fail to parse are silently dropped.
                        if (double.TryParse(StringExtentions.NormalizeDecimal(item.Trim()), out curValue))
                        {
                            itemLst.Add(curValue);
                        }
                    }
                    if (itemLst.Count == 2 && !is3D)
                    {
                        inputValues.Add(itemLst.ToArray());
                    }
                    if (itemLst.Count == 3 && is3D)
                    {
                        inputValues.Add(itemLst.ToArray());
                    }
                }
                // calc
                if (!is3D)
                {
                    // The raw table text becomes the source, that is, the calibration table of
                    // each entry, with an empty metConsts.
                    result = CalcMetrConsts.calcPolynomialConsts(inputValues, table, "");
                }
                else
                {
                    var abcdRslt = CalcMetrConsts.CalcConsts3D(inputValues, avgTemp);
                    // create metrology constants
                    var ret = CalcMetrConsts.parseConstsEntry(string.Format(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23228), abcdRslt[0], abcdRslt[1], abcdRslt[2], abcdRslt[3], abcdRslt[4]), "", table);
                    // Only 3D results are marked D3D.
                    ret.D3D = true;
                    result.Add(ret);
                }
            }
            catch (Exception exc)
            {
                // Any failure, including a null entry, is rethrown with a prefixed message and the
                // original kept as the inner exception.
                throw new Exception(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23342) + exc.Message, exc);
            }
            return result;
        }

        /// <summary>
        /// The coefficient is k = √(average of (y/x)²), a root-mean-square ratio rather than a
        /// least-squares slope. Example: (1,1),(1,3) give squares 1 and 9, average 5, so k ≈ 2.236.
        /// </summary>
        private static MetrConstsEntry calcProportionalConsts(List<double[]> table, string source, string metConsts)
        {
            Stat res = new Stat();
            double curFault = 0;
            for (int i = 0; i < table.Count; ++i)
            {
                var val = table[i][1] / table[i][0];
                // Only NaN from 0/0 is skipped; x = 0 with y ≠ 0 gives infinity, which is added.
                if (!double.IsNaN(val))
                {
                    res.Add(val * val);
                }
            }
            string formula = uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23136);
            string row1 = uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23152) + Math.Sqrt(res.Avg).ToString() + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(1374);
            // This first entry exists only so Calculate can be run; its fault is still 0.
            var newConstclb = CalcMetrConsts.parseConstsEntry(formula + row1 + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23162) + curFault.ToString(), metConsts, source);
            Stat rests = new Stat();
            for (int i = 0; i < table.Count; ++i)
            {
                var calced = newConstclb.Calculate(table[i][0]);
                var actual = table[i][1];
                rests.Add(Math.Pow(calced - actual, 2));
            }
            curFault = Math.Sqrt(rests.Sum);
            // Rebuilt with the same text except the fault, now √Σ(calculated − actual)².
            newConstclb = CalcMetrConsts.parseConstsEntry(formula + row1 + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23162) + curFault.ToString(), metConsts, source);
            return newConstclb;
        }
        /// <summary>
        /// Returns the proportional entry first, then the polynomial entries in increasing degree;
        /// a singular system just omits that degree.
        /// </summary>
        private static List<MetrConstsEntry> calcPolynomialConsts(List<double[]> table, string source, string metConsts)
        {
            var rslt = new List<MetrConstsEntry>();
            rslt.Add(calcProportionalConsts(table, source, metConsts));
            double[,] datArr = new double[2, table.Count];
            for (int i = 0; i < table.Count; i++)
            {
                datArr[0, i] = table[i][0];
                datArr[1, i] = table[i][1];
            }
            // degree is the coefficient count: 2, 3 and 4 give linear, quadratic and cubic fits.
            for (int degree = 2; degree < 5; degree++)
            {
                var mtr = CalcMetrConsts.buildMatrixGauss(
                                                CalcMetrConsts.bildMatrix(datArr, degree), degree, degree + 1);
                if (mtr != null)
                {
                    // Only the first mtr.Length names are used, at most four of the six.
                    string[] units = new string[] { uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19526), uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19532), uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23176), uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19550), uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19556), uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19650) };
                    string formula = uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23182);
                    string row1 = "";
                    for (int i = 0; i < mtr.Length; ++i)
                    {
                        // mtr is indexed by power, so units[i] labels the coefficient of power
                        // degr. For example, with three coefficients i=0 pairs units[0] with
                        // mtr[2] and i=2 pairs units[2] with the constant mtr[0].
                        int degr = mtr.Length - i - 1;
                        formula += units[i];
                        if (degr > 0)
                        {
                            formula += uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23190);
                        }
                        if (degr > 1)
                        {
                            formula += uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19780) + degr.ToString();
                        }
                        if (degr != 0)
                        {
                            formula += uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(19786);
                        }
                        row1 += units[i] + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23198) + mtr[degr].ToString() + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(1374);
                    }
                    formula += uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(1374);
                    // As in calcProportionalConsts, this first entry is built to evaluate the fit,
                    // then rebuilt with the computed fault.
                    var newConstclb = CalcMetrConsts.parseConstsEntry(formula + row1 + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23208), metConsts, source);
                    Stat res = new Stat();
                    for (int i = 0; i < table.Count; ++i)
                    {
                        var calced = newConstclb.Calculate(table[i][0]);
                        var actual = table[i][1];
                        res.Add(Math.Pow(calced - actual, 2));
                    }
                    var curFault = Math.Sqrt(res.Sum);
                    newConstclb = CalcMetrConsts.parseConstsEntry(formula + row1 + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(23162) + curFault.ToString(), metConsts, source);
                    rslt.Add(newConstclb);
                }
            }
            return rslt;
        }
    }
}

/*
 * Reads binary log files chosen by the user and writes text summaries next to them, and holds a
 * few numeric helpers. ExportGrayMinMax and ExportRegDataLog each open the chosen file and read it
 * sequentially until its end. They build text in StringBuilders, write it beside the input and
 * close the stream in a finally block. IsTime tests a fixed byte pattern at one offset, and
 * LoadFileIntoBuffer runs it over a large buffer read from a fixed path. EvaluateCalibrationCurve
 * computes a polynomial in locals, and SolveLinearSystem does in-place elimination with column
 * pivoting on a matrix and a permutation array.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Brideno;
using System.Text;
using System.Runtime.CompilerServices;

#pragma warning disable

namespace Registration3
{
    public abstract partial class TestActions
    {
        /// <summary>
        /// Reads 256-byte records that follow a 256-byte header and logs each record's 59 min
        /// values, its counter and its 59 max values. It adds each value divided by that record's
        /// counter into gMin and gMax, then prints those sums divided by the record count; slot 0
        /// of every array is never filled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExportGrayMinMax()
        {
            OpenFileDialog opf = new OpenFileDialog();
            if (opf.ShowDialog() != DialogResult.OK)
                return;

            var f = (FileStream)File.OpenRead(opf.FileName);

            try
            {
                // Slots 1 to 59 collect the per-record ratios over all records.
                decimal[] gMin = new decimal[60];
                decimal[] gMax = new decimal[60];
                StringBuilder buff = new StringBuilder();

                int i, j, n;

                BinaryReader br = new BinaryReader(f);
                ushort counter; ushort y;

                //jumpt to the position of the RegMinMax data structure...
                f.Seek(256, SeekOrigin.Current);

                // cc counts records and divides the sums at the end; with no record after the
                // header it stays zero and that division throws DivideByZeroException.
                decimal cc = default(decimal);

                while (f.Position < f.Length)
                {
                    cc += decimal.One;

                    // Copying each record into its own stream keeps field offsets relative to the
                    // record start and advances the file by exactly 256 bytes per record.
                    var br2 = new BinaryReader(new MemoryStream((byte[])br.ReadBytes(256)));

                    // Skips bytes 0 and 1, so the min values occupy bytes 2 to 119.
                    br2.ReadUInt16();

                    ushort[] minGrayBuffer = new ushort[60];
                    buff.Append(Resources2.Strings.FqYXV7RdmY(47764));

                    for (i = 1; i < 60; i++)
                    {
                        y = br2.ReadUInt16();
                        minGrayBuffer[i] = y;
                        buff.AppendFormat(Resources2.Strings.FqYXV7RdmY(47774), y);
                    }

                    // These three skips cover bytes 120 to 125, which puts the counter at byte
                    // 126.
                    br2.ReadUInt16();
                    br2.ReadUInt16();
                    br2.ReadUInt16();

                    counter = br2.ReadUInt16();

                    // Skips bytes 128 and 129, so the max values occupy bytes 130 to 247.
                    br2.ReadUInt16();

                    ushort[] maxGrayBuffer = new ushort[60];

                    buff.AppendLine();
                    buff.Append(Resources2.Strings.FqYXV7RdmY(47788));

                    for (i = 1; i < 60; i++)
                    {
                        // Adds only when the min at index 1 is nonzero; for example a min of 300
                        // with a counter of 4 adds 75.
                        if (minGrayBuffer[1] > 0)
                            gMin[i] += minGrayBuffer[i] / ((decimal)counter);
                    }

                    // Max values are logged and accumulated the same way, gated on index 1, which
                    // is filled on the first pass.
                    for (j = 1; j < 60; j++)
                    {
                        y = br2.ReadUInt16();
                        maxGrayBuffer[j] = y;

                        if (maxGrayBuffer[1] > 0)
                            gMax[j] += maxGrayBuffer[j] / ((decimal)counter);

                        buff.AppendFormat(Resources2.Strings.FqYXV7RdmY(47774), y);
                    }

                    buff.AppendLine(Resources2.Strings.FqYXV7RdmY(47798) + counter.ToString());
                    buff.AppendLine();
                    buff.AppendLine();
                }

                buff.AppendLine();
                buff.AppendLine();

                buff.Append(Resources2.Strings.FqYXV7RdmY(47818));
                for (n = 1; n < 60; n++)
                {
                    // Each printed average is a summed ratio over the record count, for example
                    // ratios 75 and 80 over two records give 77.5 before formatting.
                    buff.AppendFormat(Resources2.Strings.FqYXV7RdmY(47836), (gMin[n] / cc).ToString(Resources2.Strings.FqYXV7RdmY(2336)));
                }

                buff.AppendLine();

                buff.Append(Resources2.Strings.FqYXV7RdmY(47850));
                for (n = 1; n < 60; n++)
                {
                    buff.AppendFormat(Resources2.Strings.FqYXV7RdmY(47836), (gMax[n] / cc).ToString(Resources2.Strings.FqYXV7RdmY(2336)));
                }

                // Output is named after the input plus .txt and replaces any existing file.
                File.WriteAllText(opf.FileName + ".txt", buff.ToString());
            }
            finally //file may need to be close
            {
                if (f != null)
                    f.Close();
            }
        }

        /// <summary>
        /// Reads RegData records through BridenoDriver.ReadRegData until the stream ends and writes
        /// two text files. The values in B from index 34 onward are listed only for a record whose
        /// Counter is below the previous one. Because last_Counter starts at 0, the first record
        /// lists none unless its Counter is negative.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExportRegDataLog()
        {
            OpenFileDialog opf = new OpenFileDialog();
            if (opf.ShowDialog() != DialogResult.OK)
                return;

            var f = (FileStream)File.OpenRead(opf.FileName);

            try
            {
                StringBuilder buff2 = new StringBuilder();
                StringBuilder buff = new StringBuilder();
                int i;
                int last_Counter = 0;

                Brideno.RegData rd;

                while (f.Position < f.Length)
                {
                    rd = (Brideno.RegData)BridenoDriver.ReadRegData(f);

                    // buff2 gets one counter;time line per record for the second output file.
                    buff2.AppendLine(rd.Counter + ";" + rd.Time.ToLongTimeString());

                    buff.AppendLine(Resources2.Strings.FqYXV7RdmY(47868) + rd.Time.ToLongTimeString());
                    buff.Append(Resources2.Strings.FqYXV7RdmY(47882));

                    if (rd.Counter < last_Counter)
                    {
                        for (i = 0; i < 256; i++)
                        {
                            buff.AppendFormat(Resources2.Strings.FqYXV7RdmY(47774), (ushort)rd.B[i + 34]);
                        }
                    }

                    buff.AppendLine();
                    buff.AppendLine();

                    last_Counter = rd.Counter;
                }

                File.WriteAllText(opf.FileName + ".txt", buff.ToString());
                File.WriteAllText(opf.FileName + Resources2.Strings.FqYXV7RdmY(47892), buff2.ToString());
            }
            finally //file may need to be close
            {
                if (f != null)
                    f.Close();
            }
        }

        /// <summary>
        /// Computes delta_log_gMax = (A·X² + B·X + F)·E + (G·X³ + H·X² + I·X + J) with X = 3 and E
        /// = 12.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void EvaluateCalibrationCurve()
        {
            double X = 3;
            double E = 12;

            double C = 0.00412824749946594;
            double D = 41.4399604797363;
            double E0 = -14.2289333343505;
            // delta log gMax for E = 0
            double A = 0.000205781412660144;
            double B = -0.0040359296835959;
            double F = 1.00633895397186;
            //delta log gMax fro E~3
            double G = 0.00000750560457163374;
            double H = -0.00148270174395293;
            double I = -0.0255444850772619;
            double J = 0.0493406020104885;

            // With these constants the first factor is about 0.99608, times 12 gives 11.95300, and
            // the cubic adds about -0.04043, giving roughly 11.91256.
            double delta_log_gMax = (A * X * X + B * X + F) * (E) + (G * X * X * X + H * X * X + I * X + J);
        }

        /// <summary>
        /// Returns true when the bytes at sh, sh+1, sh+4 and sh+5 match the fixed values below. The
        /// discarded reads still index the array, so any sh where sh + 8 falls past the end throws
        /// IndexOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTime(byte[] buf,
                                  int sh)
        {
            byte sfp = buf[sh];
            byte module = buf[sh + 1];
            _ = buf[sh + 2];
            _ = buf[sh + 3];
            byte hours = buf[sh + 4];
            byte mins = buf[sh + 5];
            _ = buf[sh + 6];
            _ = buf[sh + 7];
            _ = buf[sh + 8];

            if (sfp == 0x14 && /*20 SFP */
                module == 0x10 && /*16 analyz module*/
                hours == 0x12 && /*18h*/
                mins == 0x00) /*mins*/
                return true;

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LoadFileIntoBuffer()
        {
            int sh = 0;
            // 0x00200000 times 100 is 209,715,200 bytes.
            var buff = new byte[0x00200000 * 100];

            var f = File.Open(@"j:\newone", FileMode.Open);

            try
            {
                // A single Read may return fewer bytes than requested, and any unread part of buff
                // stays zero.
                f.Read(buff, 0, buff.Length);//requires 200mbs...
            }
            finally
            {
                if (f != null)
                    f.Dispose();
            }

            // Calls IsTime at every offset where sh + 8 stays inside the buffer.
            for (int i = 0; i < buff.Length - 8; i++)
                IsTime(buff, sh++);
        }

        /// <summary>
        /// Forward-eliminates matrix in place. For each row it picks the largest-magnitude entry
        /// among columns row to columns - 2, swaps that column onto the diagonal and scales the row
        /// so the pivot is 1. It then clears that column in the rows below, so the last column is
        /// never a pivot and can carry a right-hand side. It returns false on the first zero pivot,
        /// leaving the matrix partly reduced.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SolveLinearSystem(ref double[,] matrix, ref int[] pivot, int columns, int rows)
        {
            int row, col, k, pivotCol, swap;
            double pivotValue, temp, factor;

            for (row = 0; row < rows; row++)
            {
                pivotCol = row;
                pivotValue = matrix[row, row];

                for (col = row + 1; col < columns - 1; col++)
                {
                    if (Math.Abs(pivotValue) < Math.Abs(matrix[row, col]))
                    {
                        pivotValue = matrix[row, col];
                        pivotCol = col;
                    }
                }

                if (pivotValue == 0d)
                    return false;

                if (row != pivotCol)
                {
                    for (k = 0; k < rows; k++)
                    {
                        temp = matrix[k, row];
                        matrix[k, row] = matrix[k, pivotCol];
                        matrix[k, pivotCol] = temp;
                    }

                    // Mirroring the column swap in pivot keeps pivot[c] naming the original column
                    // now stored at column c.
                    swap = pivot[row];
                    pivot[row] = pivot[pivotCol];
                    pivot[pivotCol] = swap;
                }

                // Every column is divided, the last included, so for example a row 2, 4 | 6
                // becomes 1, 2 | 3.
                for (col = 0; col < columns; col++)
                    matrix[row, col] /= pivotValue;

                for (k = row + 1; k < rows; k++)
                {
                    // factor is read before the inner loop because that loop sets matrix[k, row]
                    // to zero.
                    factor = matrix[k, row];

                    for (col = 0; col < columns; col++)
                        matrix[k, col] -= matrix[row, col] * factor;
                }
            }

            return true;
        }
    }
}

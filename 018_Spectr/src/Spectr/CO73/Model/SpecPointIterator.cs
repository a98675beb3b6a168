/*
 * Wraps two-dimensional numeric data behind one iterator interface. DoubleIterator holds a jagged
 * array of doubles with identity scaling. SpecPointIterator holds SpecData rows, each with its own
 * step and offset. TimePointIterator reuses all of SpecPointIterator's members over TimeData rows.
 * Callers read and write cells by row and column, take row or column slices with GetYArray and the
 * matching positions with GetXArray, and get an independent copy from GetFullCopy. The
 * constructors taking a jagged array, SpecData array or TimeData array keep that array itself, so
 * indexer writes reach the caller's data.
 */
namespace Spectr.CO73.Model
{
    /// <summary>
    /// Plain rectangular table of doubles; X is the column index and the scale is identity.
    /// </summary>
    public class DoubleIterator : IProcessIterator
    {
        int rowCount;
        int colCount;
        /// <summary>
        /// Each inner array is one row indexed by column; the indexer does no range check, so an
        /// out-of-range row or column throws IndexOutOfRangeException.
        /// </summary>
        double[][] Data = null;
        public DoubleIterator(double[][] data)
        {
            Data = data;
            // Column count is taken from the first row; rows are assumed equal length.
            rowCount = data.GetUpperBound(0) + 1;
            colCount = data[0].GetUpperBound(0) + 1;
        }
        /// <summary>
        /// Allocates each row as its own zero-filled array of cols doubles.
        /// </summary>
        public DoubleIterator(int rows, int cols)
        {
            rowCount = rows;
            colCount = cols;
            Data = new double[rows][];
            for (int i = 0; i < rows; i++)
            {
                Data[i] = new double[cols];
            }
        }

        /// <summary>
        /// The rectangular array is copied cell by cell into new rows, so later changes to the
        /// source are not seen; for example a [2,3] array gives 2 rows and 3 columns.
        /// </summary>
        public DoubleIterator(double[,] data) : this(data.GetUpperBound(0) + 1, data.GetUpperBound(1) + 1)
        {
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    Data[i][j] = data[i, j];
                }
            }
        }
        /// <summary>
        /// A vertical array becomes one row; otherwise it becomes one column.
        /// </summary>
        public DoubleIterator(double[] data, bool vert = false) : this((vert) ? 1 : data.Length, (vert) ? data.Length : 1)
        {
            // For example a five-element array gives 1 row by 5 columns when vert is true, and 5
            // rows by 1 column otherwise.
            if(vert)
            {
                for (int j = 0; j < colCount; j++)
                    Data[0][j] = data[j];
            }
            else
            {
                for (int i = 0; i < rowCount; i++)
                    Data[i][0] = data[i];

            }
        }

        public double this[int row, int col]
        {
            get { return Data[row][col]; }
            set { Data[row][col] = value; }
        }

        public int ColCount { get { return colCount; } }

        public int RowCount { get { return rowCount; } }

        public object GetRawData { get { return Data; } }

        /// <summary>
        /// X is always the column index; row and flag are ignored, and SetX and SetScale do
        /// nothing, so positions cannot be changed.
        /// </summary>
        public double GetX(int row, int col, bool X = false) { return col; }

        public void SetX(int row, int col, double X, bool Xfl = false) { }

        /// <summary>
        /// An identity scale, a = 1 and b = 0, agrees with EToC and CToE returning their argument.
        /// </summary>
        public void GetScale(int row, out double a, out double b)
        {
            a = 1;
            b = 0;
        }
        public double EToC(int row, double E) { return E; }
        public double CToE(int row, double C) { return C; }

        public void SetScale(int row, double dx, double x0) { }

        /// <summary>
        /// New row arrays are allocated and values copied, so the copy shares no storage with this
        /// table.
        /// </summary>
        public IProcessIterator GetFullCopy()
        {
            DoubleIterator Dst = new DoubleIterator(rowCount, colCount);
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                    Dst[i, j] = this[i, j];
            }
            return Dst;
        }

        /// <summary>
        /// idx is not used: vert false gives column indices 0..colCount-1, vert true gives row
        /// indices 0..rowCount-1.
        /// </summary>
        public double[] GetXArray(int idx, bool vert = false)
        {
            if (!vert)
            {
                var Res = new double[colCount];
                for (int i = 0; i < colCount; i++)
                {
                    Res[i] = i;
                }
                return Res;
            } else
            {
                var Res = new double[rowCount];
                for (int i = 0; i < rowCount; i++)
                {
                    Res[i] = i;
                }
                return Res;
            }
        }

        /// <summary>
        /// vert false reads row idx across all columns; vert true reads column idx down all rows,
        /// for example column 1 of a 2x3 table gives [t[0,1], t[1,1]].
        /// </summary>
        public double[] GetYArray(int idx, bool vert = false)
        {
            if (!vert)
            {
                var Res = new double[colCount];
                for (int i = 0; i < colCount; i++)
                {
                    Res[i] = this[idx, i];
                }
                return Res;
            } else
            {
                var Res = new double[rowCount];
                for (int i = 0; i < rowCount; i++)
                {
                    Res[i] = this[i, idx];
                }
                return Res;
            }
        }
    }
    /// <summary>
    /// Rows of spectra with a per-row linear energy scale; X can be returned as a channel or as
    /// energy.
    /// </summary>
    public class SpecPointIterator : IProcessIterator
    {
        protected int rowCount;
        protected int colCount;
        /// <summary>
        /// In a TimePointIterator this array holds TimeData rows.
        /// </summary>
        protected SpecData[] Data = null;

        /// <summary>
        /// An empty iterator with null Data: the counts read 0, but indexing or any scale call
        /// throws NullReferenceException.
        /// </summary>
        public SpecPointIterator()
        {
            Data = null; rowCount = colCount = 0;
        }

        public SpecPointIterator(SpecData[] data)
        {
            Data = data;
            rowCount = data.GetUpperBound(0) + 1;
            // Column count comes from the first spectrum; all rows are assumed the same length.
            colCount = data[0].Data.GetUpperBound(0) + 1;
        }
        /// <summary>
        /// Each row gets a new SpecData with a zeroed count array; its energy scale is set
        /// afterwards through SetScale.
        /// </summary>
        public SpecPointIterator(int rows, int cols)
        {
            rowCount = rows;
            colCount = cols;
            Data = new SpecData[rows];
            for (int i = 0; i < rows; i++)
            {
                Data[i] = new SpecData();
                Data[i].Data = new double[cols];
            }
        }

        public double this[int row, int col]
        {
            get { return Data[row][col]; }
            set { Data[row][col] = value; }
        }

        public int ColCount { get { return colCount; } }

        public int RowCount { get { return rowCount; } }

        public object GetRawData { get { return Data; } }

        /// <summary>
        /// With Xfl the column is converted to energy through the row's own scale; otherwise the
        /// column index is returned.
        /// </summary>
        public double GetX(int row, int col, bool Xfl = false) { return (Xfl) ? Data[row].CToE(col) : col; }

        /// <summary>
        /// Does nothing; a row's X values change only through SetScale.
        /// </summary>
        public void SetX(int row, int col, double X, bool Xfl = false) { }

        /// <summary>
        /// a is the row's step and b its offset, in the same order SetScale takes them.
        /// </summary>
        public void GetScale(int row, out double a, out double b)
        {
            a = Data[row].ScaleStep;
            b = Data[row].Scale0;
        }
        public double EToC(int row, double E) { return Data[row].EToC(E); }
        public double CToE(int row, double C) { return Data[row].CToE(C); }

        public void SetScale(int row, double dx, double x0)
        {
            Data[row].Scale0 = x0;
            Data[row].ScaleStep = dx;
        }

        public IProcessIterator GetFullCopy()
        {
            // Counts and energy scales are copied; the copy keeps the row type.
            SpecPointIterator Dst = (this is TimePointIterator) ? new TimePointIterator(rowCount, colCount) : new SpecPointIterator(rowCount, colCount);
            for (int i = 0; i < rowCount; i++)
            {
                Dst.SetScale(i, Data[i].ScaleStep, Data[i].Scale0);
                for (int j = 0; j < colCount; j++)
                    Dst[i, j] = this[i, j];
            }
            return Dst;
        }

        /// <summary>
        /// vert false gives the energy of each channel of row idx through CToE; vert true gives
        /// plain row indices, not energies.
        /// </summary>
        public double[] GetXArray(int idx, bool vert = false)
        {
            if (!vert)
            {
                var Res = new double[colCount];
                for (int i = 0; i < colCount; i++)
                {
                    Res[i] = CToE(idx, i);
                }
                return Res;
            } else
            {
                var Res = new double[rowCount];
                for (int i = 0; i < rowCount; i++)
                {
                    Res[i] = i;
                }
                return Res;
            }
        }

        public double[] GetYArray(int idx, bool vert = false)
        {
            if(!vert)
            {
                var Res = new double[colCount];
                for (int i = 0; i < colCount; i++)
                {
                    Res[i] = this[idx, i];
                }
                return Res;
            }
            else
            {
                var Res = new double[rowCount];
                for(int i = 0; i < rowCount; i++)
                {
                    Res[i] = this[i, idx];
                }
                return Res;
            }
        }
    }

    /// <summary>
    /// Same layout as SpecPointIterator but filled with TimeData rows.
    /// </summary>
    public class TimePointIterator : SpecPointIterator
    {
        /// <summary>
        /// Runs the parameterless base constructor first, then keeps the given array by reference
        /// and takes the column count from its first row.
        /// </summary>
        public TimePointIterator(TimeData[] data)
        {
            Data = data;
            rowCount = data.GetUpperBound(0) + 1;
            colCount = data[0].Data.GetUpperBound(0) + 1;
        }
        /// <summary>
        /// Rows are TimeData so that GetFullCopy on a TimePointIterator, which builds the copy with
        /// this constructor, yields TimeData rows as well.
        /// </summary>
        public TimePointIterator(int rows, int cols)
        {
            rowCount = rows;
            colCount = cols;
            Data = new TimeData[rows];
            for (int i = 0; i < rows; i++)
            {
                Data[i] = new TimeData();
                Data[i].Data = new double[cols];
            }
        }
    }
}

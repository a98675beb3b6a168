/*
 * Holds a calibration table of source and physical value pairs and turns a source reading into a
 * physical value by linear interpolation between table points. The table is filled by a
 * constructor with blank entries or by parsing text in EntriesFromTable and FromStringList.
 * ToReportTable, ToMetrTable and ToStringList write it back out as text. GetMetrConstants passes
 * the ToMetrTable text to CalcMetrConsts.CalcConsts. CalculateValue picks the nearest points
 * around the reading; outside the table's range it either extrapolates from the edge point and its
 * nearest neighbour or returns the edge value, as InterpalateExtremPoints says.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace Brideno.Registration
{
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public class CurveClb : SourceDataTypeFilterablePropertyBase
	{
		#region *** Static things ***
		/// <summary>
		/// Prefix for the messages of exceptions thrown by CalculateValue and CalcInterpalated.
		/// </summary>
		static string ClbError;

		static CurveClb()
		{
			ClbError = "Clb error: ";
		}
        #endregion

        #region Расчёт набора метрологических коэффициентов для таблицы калибровки
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CurveConstants GetMetrConstants(string expr)
        {
            // The constants are recalculated from the current table on every call. The first entry
            // whose expression equals expr, ignoring case and surrounding spaces, wins; null means
            // no match.
            foreach (MetrConstsEntry e in CalcMetrConsts.CalcConsts(ToMetrTable(), false))
            {
                if (e.Expression.ToLower().Trim() == expr.ToLower().Trim())
                {
                    return e.CurveConstants;
                }
            }
            return null;
        }
        #endregion

        #region Формирование таблицы отчёта калибровки
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ToReportTable()
        {
            StringBuilder sb = new StringBuilder();
            // A header row, then a blank line, then the data rows.
            sb.AppendFormat("{0}\t{1}\t{2}\t{3}\r\n", "Значение контроллера", " Значение эталона", "Отклонения", "пункт");
            sb.AppendLine();
            for(int q=0;q<CalibrationInfo.Length;q++)
            {
                ClbEntry e = CalibrationInfo[q];
                // An entry with no per-reading values, or with a deviation count that differs from
                // its reading count, gets one row of its single values. Otherwise it gets one row
                // per reading, and only the first of those rows carries the point number: point 2
                // with three readings gives rows numbered "2", "", "".
                if (e.SourseValues.Count <= 0 || e.AverageDeviations.Count != e.SourseValues.Count)
                {
                    sb.AppendFormat("{0}\t{1}\t{2}\t{3}\r\n", e.SourseValue, e.PhisValue, e.AverageDeviation, q + 1);
                    continue;
                }
                for (int p = 0; p < e.SourseValues.Count; p++)
                {
                    sb.AppendFormat("{0}\t{1}\t{2}\t{3}\r\n", e.SourseValues[p].ToString("0.#####"), e.PhisValue, e.AverageDeviations[p].ToString("0.#####"), p == 0 ? (q + 1).ToString() : "");
                }
            }
            return sb.ToString();
        }
        #endregion

        #region Формирование таблицы метрологических параметров для отчёта
        /// <summary>
        /// Формирование таблицы метрологических параметров для отчёта
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string ToMetrTable()
		{
                string res = "";
                for (int q = 0; q < CalibrationInfo.Length; q++)
                {
                    ClbEntry e = CalibrationInfo[q];
                    // Invariant culture always writes '.' as the decimal mark, so the ','
                    // separators stay unambiguous: entries (1, 10) and (2.5, 20) give
                    // "1,10,,2.5,20,,".
                    string s = e.SourseValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + e.PhisValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // Each pair ends with ",,", so the string also ends with it. Numbers use the
                    // invariant culture's format.
                    res += s + ",,";
                }
                return res;
        }
        #endregion

        #region Разбор данных таблицы калибровки
        public void EntriesFromTable(string table, char sep)
		{
			List<ClbEntry> list = new List<ClbEntry>();
			// Splitting on '\r' and then trimming '\n' accepts both "\r\n" and "\r" line ends.
			// Text that breaks lines with '\n' alone stays one line and is dropped.
			string[] lines = table.Split('\r');
			for (int q = 0; q < lines.Length; q++)
			{
				string[] items = lines[q].Trim(new char[] { ' ', '\n' }).Split(sep);
				// Bad lines are skipped silently. With sep ' ', "1  2" splits into three items
				// because of the double space, so it is lost.
				if (items.Length != 2)
					continue;
				double val;
				if (!double.TryParse(items[0].NormalizeDecimal(), out val))
					continue;
				double ph;
				if (!double.TryParse(items[1].NormalizeDecimal(), out ph))
					continue;
				ClbEntry e = new ClbEntry();
				e.PhisValue = ph;
				e.SourseValue = val;
				list.Add(e);
			}
			// The whole table is replaced, so earlier entries are gone. Text with no valid lines
			// leaves an empty table.
			_CalibrationInfo = list.ToArray();
		}
        #endregion
        /// <summary>
        /// The table as text, one "source physical" pair a line, the form FromStringList reads back.
        /// </summary>
        public string ToStringList()
        {
            // Values use the current culture, and lines are joined with "\r\n", which
            // EntriesFromTable splits on '\r'.
            return string.Join("\r\n", CalibrationInfo.Select(e => e.SourseValue.ToString() + " " + e.PhisValue.ToString()));
        }

        public static CurveClb FromStringList(string name, string text)
        {
            // Starts with zero steps because the parse replaces the table anyway. Null text gives
            // an empty table.
            var clb = new CurveClb(name, 0);
            clb.EntriesFromTable(text ?? "", ' ');
            return clb;
        }
        #region +++ Constructors +++
        /// <summary>
        /// Enabled, dated now, unnamed, extrapolating at the edges, with an empty table.
        /// DataSourceType and DataChannel keep their defaults.
        /// </summary>
        public CurveClb()
		{
			_Enabled = true;
			_Date = DateTime.Now;
			_Name = "";
			_InterpalateExtremPoints = true;
			_CalibrationInfo = new ClbEntry[] { };
		}
		/// <summary>
		/// Same defaults as the parameterless constructor; the final assignment makes enabled win.
		/// </summary>
		public CurveClb(bool enabled)
		{
			_Enabled = true;
			_Date = DateTime.Now;
			_Name = "";
			_InterpalateExtremPoints = true;
			_CalibrationInfo = new ClbEntry[] { };
			_Enabled = enabled;
		}
		public CurveClb(string name, int stepCount)
		{
			_Enabled = true;
			_Date = DateTime.Now;
			_Name = "";
			_InterpalateExtremPoints = true;
			_CalibrationInfo = new ClbEntry[] { };
			Name = name;
			// Creates stepCount blank entries. A negative stepCount throws when the array is
			// created.
			CalibrationInfo = new ClbEntry[stepCount];
			for (int q = 0; q < CalibrationInfo.Length; q++)
			{
				CalibrationInfo[q] = new ClbEntry();
			}
		}
        #endregion
        #region +++ Enabled +++
        [Browsable(false)]
        [GDisplayName("Включена")]
        public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }
		private bool _Enabled;
		#endregion
		#region +++ Date +++
        [GDisplayName("Date", "Дата калибровки", null)]
        public DateTime Date { get { return _Date; } set { _Date = value; } }
		private DateTime _Date;
		#endregion
		#region Name
		[Description("Имя кривой на планшете которая будет калиброваться ")]
		[GDisplayName("Name", "Имя кривой", null)]
		public string Name{get{return _Name;}set{_Name = value;}}
		private string _Name;
		#endregion

		#region DataSourceType
		[TypeConverter(typeof(EnumTypeConverter))]
		[GDisplayName("Data Source Type", "Тип источника данных", null)]
		public ClbDataSourceType DataSourceType{ get{ return mDataSourceType; } set{ mDataSourceType = value; } }
		private ClbDataSourceType mDataSourceType;
		#endregion
		#region DataChannel
		[GDisplayName("Data source name", "Имя источника данных", null)]
		[ClbPropertyFilter(ClbDataSourceType.AdditionalExpression, ClbDataSourceType.DataChannel)]
		[Description("Название канала данных или параметра в допонительных формулах кривой")]
		public string DataChannel{get{return mDataChannel;}set{mDataChannel = value;}}
		string mDataChannel;
		#endregion

		#region +++ InterpalateExtremPoints +++
		[Browsable(false)]
		[GDisplayName("Интерполировать крайние точки")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool InterpalateExtremPoints { get { return _InterpalateExtremPoints; } set { _InterpalateExtremPoints = value; } }
		private bool _InterpalateExtremPoints;
		#endregion
		#region CalibrationInfo
        [GDisplayName("Calibration data", "Данные калибровки", null)]
        [TypeConverter(typeof(CurveClbCollectionTypeConverter))]
		public ClbEntry[] CalibrationInfo{get{return _CalibrationInfo;}set{_CalibrationInfo = value;}}
		private ClbEntry[] _CalibrationInfo;
		#endregion
		#region CalculateValue method
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public double CalculateValue(double val)
		{
			// Interpolation needs two points, so a table with fewer entries always throws.
			if (CalibrationInfo.Length < 2)
				throw new Exception(ClbError + ":CalibrationInfo.Length<2");

			// left becomes the nearest point strictly below val, and right the nearest point at or
			// above it. A strict '<' keeps the first of equally near points, so the array need not
			// be sorted.
			ClbEntry left=null;
			ClbEntry right=null;
			double dist = double.MaxValue;
			foreach (ClbEntry e in CalibrationInfo)
			{
				double distance = e.SourseValue - val;
				if (distance <0 && Math.Abs(distance) < dist)
				{
					dist = Math.Abs(distance);
					left=e;
				}
			}
			dist = double.MaxValue;
			foreach (ClbEntry e in CalibrationInfo)
			{
				double distance = e.SourseValue - val;
				if (distance >=0 && distance < dist)
				{
					dist = distance;
					right = e;
					
				}
			}

			// With at least two entries this only happens for a NaN or infinite val, where no
			// comparison succeeds.
			if ((right == null) && (left == null))
				throw new Exception(ClbError + ": value not found");

			// val lies above every point. The top point is paired with its nearest neighbour: for
			// (0,0), (10,100), (20,150) and val 25 it uses (20,150) and (10,100) and returns 175.
			if ((right == null))
			{
				if(!InterpalateExtremPoints)
					return left.PhisValue;

				ClbEntry  l = this.FindNearest(left);
				right = left;
				left = l;
			}
			// val lies below every point or equals the lowest one. In the equal case both branches
			// give that point's physical value.
			if (left == null)
			{
				if (!InterpalateExtremPoints)
					return right.PhisValue;

				ClbEntry l = this.FindNearest(right);
				left = right;
				right = l;
			}

			// The arguments come in the opposite order to the parameter names. Two-point linear
			// interpolation is symmetric, so the result is the same.
			return CalcInterpalated(val, right, left);

		}

		#endregion
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private ClbEntry FindNearest(ClbEntry ent)
		{
			// Entries are compared by reference, so another entry with the same source value can
			// be picked. Its zero distance then makes CalcInterpalated throw.
			double dist = double.MaxValue;
			ClbEntry res = null;
			foreach (ClbEntry e in CalibrationInfo)
			{
				if (e != ent)
				{
					double d = Math.Abs(e.SourseValue - ent.SourseValue);
					if (d < dist)
					{
						dist = d;
						res = e;
					}
				}
			}
			return res;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private double CalcInterpalated(double val, ClbEntry left, ClbEntry right)
		{
			// Equal source values would divide by zero. Equal physical values are rejected too, so
			// a flat segment throws.
			if ((right.SourseValue == left.SourseValue) || (right.PhisValue == left.PhisValue))
			{
				throw new Exception(ClbError + ": Invalid data");
			}
			double res;
			// For (0,0), (10,100) and val 4: 0 + 4 * 100 / 10 = 40.
			res = left.PhisValue + (val - left.SourseValue) * (right.PhisValue - left.PhisValue) / (right.SourseValue - left.SourseValue);
			return res;
		}
		#region Stuff
		public override string ToString()
		{
			return Name;
		}
		#endregion
	}

}

/*
 * Holds a plotted curve's settings and reads its values by depth, either from the recording
 * session or, for an ImportedCurve, from the static ImportedCurve.Data table. Those values are
 * turned into table text in a fixed order: a StatusView match comes first, then a number rounded
 * to the chosen decimal places, then an optional quality label. CalcDeviation scans the whole
 * session against ValueLimitation to give the percentage of values in range. Settings can be
 * loaded from a newline-separated key=value string and exported as a LAS description, a GDT
 * writer, a localized description or plain text. The constants object is created lazily, renamed
 * to follow Name, and also holds the calibration table.
 */
using Brideno.Parser;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;


namespace Brideno.Registration
{
	[Serializable]
	[ComVisible(true)]
	[GlobalizedObject("Brideno.Properties.Planshet")]
	public class LineCurve : Curve, ILineCurve
	{
		/// <summary>
		/// One parser instance shared by every GetStatusText call on this curve; each condition is
		/// evaluated with only the variable "x" bound.
		/// </summary>
		private ExpressionParser StatusParser = new ExpressionParser();
		private bool _VisibleInRegByTime = true;
		private string _CalibrationFile = "";
		private bool _CalibratonEnabled = true;
		private List<double> _LastValues = new List<double>();
		private string _ChannlesInfo;
		private QualityDrawSettings _QualityDraw = new QualityDrawSettings();
		private int? _DecimalPieces;
		private int _LineWidth = 2;
		private int _RepFactor;
		private bool _FixedScale;
		private ScaleType _CurveScale;
		private bool _ExactlyPainting;
		private bool _DrawTextValues;
		private decimal _DrawTextValuesOffset;
		private bool _ShowInWindow;
		private int _SmoothingPointsCount;
		private int _SmoothingPointsRemoveCount;
		private bool _SaveCurveToLas = true;
		private int _CalcQueue;
		private string _Expression = "";
		private string[] _AdditionalExpressions = new string[0];
		/// <summary>
		/// Stays null until the Constants getter first runs, which creates it under the current
		/// curve name.
		/// </summary>
		private CurveConstants _Constants;
		private string _SaveChanel = "";
		private string _StatusView = "";
		private ValueLimitation _ValueLimitation;
		private ReferInfo _ReferInfo = new ReferInfo();

		/// <summary>
		/// The color goes through the overridden LineColor setter. ValueLimitation gets a fresh
		/// instance so CalcDeviation never meets a null; while both of its limits are 0,
		/// CalcDeviation returns null.
		/// </summary>
		public LineCurve()
		{
			this.LineColor = Color.Black;
			this.ValueLimitation = new ValueLimitation();
		}

		/// <summary>
		/// Walks from depth to nextDepth inclusive in steps of s.Step and returns the time of the
		/// first depth that has a record. If the whole span is empty, it falls back to the current
		/// clock time, so the caller cannot tell a missing record from a real one.
		/// </summary>
		[DebuggerNonUserCode]
		public DateTime GetTime(RecSession s, long depth, long nextDepth)
		{
			for (long num = depth; num <= nextDepth; num += s.Step)
			{
				OneStepRecord oneStepRecord = s.GetData(num);
				if (oneStepRecord != null)
				{
					return oneStepRecord.Time;
				}
			}
			return DateTime.Now;
		}

		/// <summary>
		/// Imported curves keep their data outside the session, so they take a separate lookup
		/// path. Every other curve is read from the session by its Name.
		/// </summary>
		[DebuggerNonUserCode]
		public double? GetValue(RecSession s, long depth)
		{
			if (this is ImportedCurve)
			{
				ImportedCurve importedCurve = this as ImportedCurve;
				// The depth is snapped to the session grid before the lookup, so a depth between
				// two steps still finds the stored sample. A missing curve entry or a missing
				// depth gives null rather than an exception.
				long key = s.RoundToStep(depth);
				if (ImportedCurve.Data.ContainsKey(importedCurve) && ImportedCurve.Data[importedCurve].ContainsKey(key))
				{
					return ImportedCurve.Data[importedCurve][key];
				}
				return null;
			}
			return s.GetValue(this.Name, depth);
		}

		/// <summary>
		/// Builds the text shown for a value in tables. A matching StatusView entry replaces the
		/// number entirely. onlyNumber suppresses only the quality label that is prefixed at the
		/// end.
		/// </summary>
		[DebuggerNonUserCode]
		public string GetTableValueText(double val, bool onlyNumber = false)
		{
			// An empty StatusView skips parsing altogether. A non-empty one that matches nothing
			// returns "" from GetStatusText, and the code then falls through to number formatting.
			if (this.StatusView.Length > 0)
			{
				string statusText = this.GetStatusText(val);
				if (statusText.Length > 0)
				{
					return statusText;
				}
			}
			// The program-wide setting applies unless this curve sets its own DecimalPieces.
			int decimals = Reg3Config.Instance.DecimapPieces;
			int? decimalPieces = this.DecimalPieces;
			if (decimalPieces.HasValue)
			{
				decimals = decimalPieces.Value;
			}
			// Math.Round only accepts 0 to 15 digits, so other values skip rounding; 0 digits
			// skips it too.
			if (decimals > 0 && decimals <= 15)
			{
				val = Math.Round(val, decimals);
			}
			double absVal = Math.Abs(val);
			// Exponential notation is used above roughly 1e9 or for non-zero values too small to
			// show at the chosen precision. With 3 decimals the lower bound is 0.001. NaN fails
			// the <= test and also takes the exponential branch.
			double maxPlainValue = 9.99999999999e+08;
			double minPlainValue = 1.0 / Math.Pow(10.0, decimals);
			string text = "";
			// Example with decimals 2: 1.5e9 gives "1.50E+009", while 12.345 is rounded to 12.35
			// and printed with the format "0.00". With decimals 0 there is no rounding, so 0.5 is
			// below the lower bound of 1 and prints as "5E-001".
			if (!(absVal <= maxPlainValue) || (absVal > 0.0 && absVal < minPlainValue))
			{
				text = val.ToString("E" + decimals.ToString());
			}
			else
			{
				string format = "0.";
				for (int i = 0; i < decimals; i++)
				{
					format += "0";
				}
				text = val.ToString(format);
			}
			// With quality display on, the name of the matching quality range is shown and the
			// number follows in parentheses, e.g. "Name (12.35)".
			if (!onlyNumber && this.QualityDraw.Enabled && this.QualityDraw.ShowStatus)
			{
				QualityValueItem matchItem = this.QualityDraw.Items.GetMatchItem(val);
				if (matchItem != null)
				{
					if (text.Length > 0)
					{
						text = matchItem.Name + " (" + text + ")";
					}
					else
					{
						text = matchItem.Name;
					}
				}
			}
			return text;
		}

		/// <summary>
		/// Returns the whole percentage of this curve's recorded samples that lie inside
		/// ValueLimitation, limits inclusive. Records that lack this curve are not counted at all.
		/// </summary>
		[DebuggerNonUserCode]
		public int? CalcDeviation(RecSession s)
		{
			// Both limits at 0 means no limitation has been set, so there is nothing to measure.
			if (this.ValueLimitation.MaxValue == 0.0 && this.ValueLimitation.MinValue == 0.0)
			{
				return null;
			}
			double total = 0.0;
			double inRange = 0.0;
			// Steps one index at a time from MinIndex up to, but not including, MaxIndex.
			for (long index = s.MinIndex; index < s.MaxIndex; index++)
			{
				OneStepRecord oneStepRecord = s.GetData(index);
				if (oneStepRecord != null && oneStepRecord.CurvesData.ContainsKey(this.Name))
				{
					total += 1.0;
					double curveValue = oneStepRecord.CurvesData[this.Name];
					if (curveValue >= this.ValueLimitation.MinValue && curveValue <= this.ValueLimitation.MaxValue)
					{
						inRange += 1.0;
					}
				}
			}
			// No samples at all gives null instead of dividing by zero.
			if (total == 0.0)
			{
				return null;
			}
			// The cast truncates: 7 of 9 samples in range is 77.78, which becomes 77.
			return (int)(100.0 * inRange / total);
		}

		private string ConvertExpression(string s)
		{
			return s;
		}

		/// <summary>
		/// Applies one lowercased key/value pair. Unknown keys are ignored. A numeric value that
		/// does not parse leaves its property unchanged.
		/// </summary>
		private void ApplyWSParam(string prm, string val)
		{
			decimal parsed = 0m;
			if (prm == "consts")
			{
				// Constants arrive separated by ';'. Each one is normalized and rejoined one per
				// line, the form CurveConstants.FromStringList reads. Empty pieces between
				// separators are dropped.
				string[] array = val.Split(new char[]
				{
					';'
				}, StringSplitOptions.RemoveEmptyEntries);
				string text = "";
				for (int i = 0; i < array.Length; i++)
				{
					text = text + StringExtentions.NormalizeDecimal(array[i].Trim()) + "\n";
				}
				this.Constants = CurveConstants.FromStringList(text);
			}
			else if (prm == "expr")
			{
				this.Expression = this.ConvertExpression(val);
			}
			else if (prm == "c_start")
			{
				// Values go through NormalizeDecimal before decimal.TryParse, which parses with
				// the current culture.
				if (decimal.TryParse(StringExtentions.NormalizeDecimal(val), out parsed))
				{
					this.CountStart = parsed;
				}
			}
			else if (prm == "c_cost")
			{
				if (decimal.TryParse(StringExtentions.NormalizeDecimal(val), out parsed))
				{
					this.ValueCost = parsed;
				}
			}
			else if (prm == "rec_point")
			{
				if (decimal.TryParse(StringExtentions.NormalizeDecimal(val), out parsed))
				{
					this.RecordPoint = parsed;
				}
			}
		}

		/// <summary>
		/// Each line is trimmed of CR and spaces and then lowercased as a whole, so expressions and
		/// constants also arrive in lower case.
		/// </summary>
		[DebuggerNonUserCode]
		public void LoadParamsFromWSString(string wsParams)
		{
			string[] array = wsParams.Split(new char[]
			{
				'\n'
			});
			for (int i = 0; i < array.Length; i++)
			{
				// The split stops at the first '=', so a value may itself contain '='. Empty parts
				// are removed, so a line like "expr=" yields one part and is skipped.
				string[] keyValue = array[i].Trim(new char[]
				{
					'\r',
					' '
				}).ToLower().Split(new char[]
				{
					'='
				}, 2, StringSplitOptions.RemoveEmptyEntries);
				if (keyValue.Length == 2)
				{
					this.ApplyWSParam(keyValue[0].Trim(), keyValue[1].Trim());
				}
			}
		}

		[Browsable(false)]
		public bool VisibleInRegByTime
		{
			[DebuggerNonUserCode]
			get
			{
				return this._VisibleInRegByTime;
			}
			[DebuggerNonUserCode]
			set
			{
				if (this._VisibleInRegByTime != value)
				{
					this._VisibleInRegByTime = value;
				}
			}
		}

		[TxtFormatter(Name = "TYPE")]
		[Browsable(false)]
		public override string MethodTypeName
		{
			[DebuggerNonUserCode]
			get
			{
				return base.MethodTypeName;
			}
		}

		/// <summary>
		/// Produces "RecordPoint;Expression;constants". When calibration is enabled, each
		/// calibration point is appended as "source&lt;-&gt;physical;". For example, RecordPoint
		/// 1.25 with one point (0, 10) ends in "1.3;...;0&lt;-&gt;10;", because "0.#" rounds to one
		/// decimal.
		/// </summary>
		[DebuggerNonUserCode]
		public string GetLasDescription()
		{
			string text = this.RecordPoint.ToString("0.#") + ";" + this.Expression + ";" + this.Constants.ToOneString();
			if (this.Calibration != null)
			{
				bool enabled = this.Calibration.Enabled;
				if (enabled)
				{
					if (this.Calibration.CalibrationInfo != null)
					{
						for (int i = 0; i < this.Calibration.CalibrationInfo.Length; i++)
						{
							ClbEntry clbEntry = this.Calibration.CalibrationInfo[i];
							text = string.Concat(new string[]
							{
								text,
								clbEntry.SourseValue.ToString("0.#"),
								"<->",
								clbEntry.PhisValue.ToString("0.#"),
								";"
							});
						}
					}
				}
			}
			return text;
		}


		[Browsable(false)]
		public string CalibrationFile
		{
			[DebuggerNonUserCode]
			get
			{
				return this._CalibrationFile;
			}
			[DebuggerNonUserCode]
			set
			{
				if (this._CalibrationFile != value)
				{
					this._CalibrationFile = value;
				}
			}
		}


		[Browsable(false)]
		[XmlIgnore]
		public bool CalibratonEnabled
		{
			[DebuggerNonUserCode]
			get
			{
				return this._CalibratonEnabled;
			}
			[DebuggerNonUserCode]
			set
			{
				if (this._CalibratonEnabled != value)
				{
					this._CalibratonEnabled = value;
				}
			}
		}


		[XmlIgnore]
		[Browsable(false)]
		public List<double> LastValues
		{
			[DebuggerNonUserCode]
			get
			{
				return this._LastValues;
			}
			[DebuggerNonUserCode]
			set
			{
				this._LastValues = value;
			}
		}


		[Browsable(false)]
		[XmlIgnore]
		public string ChannlesInfo
		{
			[DebuggerNonUserCode]
			get
			{
				return this._ChannlesInfo;
			}
			[DebuggerNonUserCode]
			set
			{
				if (this._ChannlesInfo != value)
				{
					this._ChannlesInfo = value;
				}
			}
		}


		[PropertyWindowEditor]
		[GDisplayName("QualityDrawSettings", "Параметры отображение качества", "Keyfiyyətli ekran seçimləri")]
		public virtual QualityDrawSettings QualityDraw
		{
			[DebuggerNonUserCode]
			get
			{
				return this._QualityDraw;
			}
			[DebuggerNonUserCode]
			set
			{
				if (this._QualityDraw != value)
				{
					this._QualityDraw = value;
				}
			}
		}


		/// <summary>
		/// The display name also seeds the mnemonic used in LAS and LIS files.
		/// </summary>
		[TxtFormatter(Name = "NAME")]
		[Description("Имя, которое будет отображатся на экране. В LAS и LIS файлах кривая будет называться в соотв. с Мнемоникой")]
		public override string Name
		{
			[DebuggerNonUserCode]
			get
			{
				return base.Name;
			}
			[DebuggerNonUserCode]
			set
			{
				base.Name = value;
				// The mnemonic is copied only while it is still empty. A later rename therefore
				// leaves an existing mnemonic alone, and an empty name never clears it.
				if (value != "")
				{
					if (this.Mnemonic.Length == 0 || this.Mnemonic == "")
					{
						this.Mnemonic = value;
					}
				}
			}
		}


		[GDisplayName("Line Color", "Цвет кривой", "Əyri rəng")]
		[XmlIgnore]
		public override Color LineColor
		{
			[DebuggerNonUserCode]
			get
			{
				return base.LineColor;
			}
			[DebuggerNonUserCode]
			set
			{
				if (value != base.LineColor)
				{
					base.LineColor = value;
				}
			}
		}


		[Description("Если не указано, применяется значение из настроек программы")]
		[GDisplayName("Decimal Pieces", "Число знаков после запятой", "Onluq yerlərin sayı")]
		[PropertyOrder(499)]
		public int? DecimalPieces
		{
			[DebuggerNonUserCode]
			get
			{
				return this._DecimalPieces;
			}
			[DebuggerNonUserCode]
			set
			{
				this._DecimalPieces = value;
			}
		}


		[PropertyOrder(500)]
		[GDisplayName("LineWidth", "Толщина линии", "Xəttin qalınlığı")]
		public int LineWidth
		{
			[DebuggerNonUserCode]
			get
			{
				return this._LineWidth;
			}
			[DebuggerNonUserCode]
			set
			{
				// Only widths from 1 to 29 are accepted; anything else is silently ignored and the
				// old width kept.
				if (this._LineWidth != value && value > 0 && value < 30)
				{
					this._LineWidth = value;
				}
			}
		}


		[PropertyOrder(800)]
		[GDisplayName("RepFactor", "Кратность", null)]
		public int RepFactor
		{
			[DebuggerNonUserCode]
			get
			{
				return this._RepFactor;
			}
			[DebuggerNonUserCode]
			set
			{
				if (this._RepFactor != value)
				{
					this._RepFactor = value;
				}
			}
		}


		[Description("Если включено, кривая не будет рисоваться при выходе значения за пределы масштаба дорожки")]
		[PropertyOrder(851)]
		[GDisplayName("FixedScale", "Фиксированный масштаб", "Sabit miqyasda")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool FixedScale
		{
			[DebuggerNonUserCode]
			get
			{
				return this._FixedScale;
			}
			[DebuggerNonUserCode]
			set
			{
				if (this._FixedScale != value)
				{
					this._FixedScale = value;
				}
			}
		}

		[TypeConverter(typeof(EnumTypeConverter))]
		[PropertyOrder(850)]
		[GDisplayName("Curve Scale", "Масштаб кривой", "Əyri tərəzi")]
		[Description("Определяет тип масштаба кривой. Для изменении вида сетки дорожки измените соотв. свойство дорожки")]
		public ScaleType CurveScale
		{
			get
			{
				return this._CurveScale;
			}
			set
			{
				this._CurveScale = value;
			}
		}

		[GDisplayName("ExactlyPainting", "Точное отображение", "Düzgün ekran")]
		[Description("Определяет способ отображения кривой при большом масштабе. Если включено, будет отображатся максимум и минимум значений, иначе - первое значение")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		[PropertyOrder(860)]
		public bool ExactlyPainting
		{
			get
			{
				return this._ExactlyPainting;
			}
			set
			{
				this._ExactlyPainting = value;
			}
		}

		[GDisplayName("Draw Text Values", "Рисовать текстовые значения", "Mətn dəyərlərini çəkin")]
		[PropertyOrder(861)]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public virtual bool DrawTextValues
		{
			get
			{
				return this._DrawTextValues;
			}
			set
			{
				this._DrawTextValues = value;
			}
		}

		[TypeConverter(typeof(NormDecimalConverter))]
		[PropertyOrder(862)]
		[GDisplayName("Draw Text Values Offset", "Позиция текстовых значений, см", "Mətn Dəyər Vəziyyəti")]
		public virtual decimal DrawTextValuesOffset
		{
			get
			{
				return this._DrawTextValuesOffset;
			}
			set
			{
				this._DrawTextValuesOffset = value;
			}
		}

		[GDisplayName("Show In Big Depth Window", "Отображать в окне 'Крупные значения'", "Böyük Dəyərlər pəncərəsində göstərin")]
		[PropertyOrder(865)]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public virtual bool ShowInWindow
		{
			get
			{
				return this._ShowInWindow;
			}
			set
			{
				this._ShowInWindow = value;
			}
		}

		[Description("Если значение больше 1, кривая будет принимать среднее значение за указанное количество ШК")]
		[PropertyOrder(870)]
		[GDisplayName("Smoothing Points Count", "Количество точек усреднения", "Orta nöqtələrin sayı")]
		public virtual int SmoothingPointsCount
		{
			get
			{
				return this._SmoothingPointsCount;
			}
			set
			{
				this._SmoothingPointsCount = value;
			}
		}

		[PropertyOrder(871)]
		[Description("Параметр фильтрации при усреднении значений. При значении 1 отбрасывается одно максимальное и одно минимальное значение")]
		[GDisplayName("Smoothing Points Remove Count", "Количество точек отбрасывания", "Düşmə nöqtələrinin sayı")]
		public virtual int SmoothingPointsRemoveCount
		{
			get
			{
				return this._SmoothingPointsRemoveCount;
			}
			set
			{
				this._SmoothingPointsRemoveCount = value;
			}
		}

		[GDisplayName("Save Curve To Las", "Сохранять кривую в LAS", "LAS - da əyri saxla")]
		[PropertyOrder(880)]
		[Description("Определяет будет ли кривая сохранена в LAS файл")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public virtual bool SaveCurveToLas
		{
			get
			{
				return this._SaveCurveToLas;
			}
			set
			{
				this._SaveCurveToLas = value;
			}
		}

		[GDisplayName("Calc Queue", "Очередь вычисления", "Hesablama növbəsi")]
		[PropertyOrder(890)]
		public virtual int CalcQueue
		{
			get
			{
				return this._CalcQueue;
			}
			set
			{
				this._CalcQueue = value;
			}
		}

		[PropertyOrder(900)]
		[DynamicPropertyFilter("Admin", "True")]
		[Description("Основная формула, определяющая значение кривой. Используйте каналы данных, константы, всомогательные формулы и ранее вычисленные кривые")]
		[TxtFormatter(Name = "EXPR")]
		[GDisplayName("Expression", "Формула", "Düstur")]
		public virtual string Expression
		{
			get
			{
				return this._Expression;
			}
			set
			{
				// Every assignment, including ConvertFromString and the "expr" parameter, stores
				// the normalized form of the text.
				this._Expression = StringExtentions.NormalizeDecimal(value, false);
			}
		}

		[PropertyOrder(1000)]
		[TxtFormatter(Name = "ADD_EXPR")]
		[TypeConverter(typeof(AdditionalExpressionsConverter))]
		[GDisplayName("Additional Expressions", "Вспомогательные формулы", "Köməkçi düsturlar")]
		[Description("Набор вспомогательных формул, результаты расчёта которых будут использованы в основной формуле кривой")]
		public virtual string[] AdditionalExpressions
		{
			get
			{
				return this._AdditionalExpressions;
			}
			set
			{
				// Normalizes the elements of the caller's array in place and then stores that same
				// array; null elements are left as they are.
				for (int i = 0; i < value.Length; i++)
				{
					if (value[i] != null)
					{
						value[i] = StringExtentions.NormalizeDecimal(value[i]);
					}
				}
				this._AdditionalExpressions = value;
			}
		}

		[TxtFormatter(DoNotExpandCollection = true, Name = "CNT")]
		[Description("Текущие константы, которые будут использоватся при расчёте кривой")]
		[GDisplayName("Constants", "Константы", "Sabitlər")]
		[PropertyOrder(1200)]
		public virtual CurveConstants Constants
		{
			// Reading never returns null. Each read also renames the constants to the current
			// curve name, so a rename takes effect on the next access.
			get
			{
				if (this._Constants == null)
				{
					this._Constants = new CurveConstants(this.Name);
				}
				if (this._Constants.Name != this.Name)
				{
					this._Constants.Name = this.Name;
				}
				return this._Constants;
			}
			set
			{
				this._Constants = value;
			}
		}

		[Description("Если включена, после вычисления, к значению кривой будет применена калибровочная таблица")]
		[PropertyOrder(1260)]
		[XmlIgnore]
		[TypeConverter(typeof(CurveClbConverter))]
		[GDisplayName("Calibration Table", "Калибровочная таблица", "Kalibrləmə masası")]
		public virtual CurveClb Calibration
		{
			// The calibration table lives inside Constants, so assigning a new Constants object
			// also replaces the calibration.
			get
			{
				return this.Constants.Calibration;
			}
			set
			{
				this.Constants.Calibration = value;
			}
		}

		[GDisplayName("SaveChanel", "Канал для сохранения", "Kanal saxla")]
		[PropertyOrder(1300)]
		[Description("После вычисления, значение кривой будет записано в этот канал, и доступно при расчётах других кривых")]
		[TxtFormatter]
		public virtual string SaveChanel
		{
			get
			{
				return this._SaveChanel;
			}
			set
			{
				this._SaveChanel = value;
			}
		}

		[GDisplayName("Status View", "Отображение статуса  в шапке вместо числа", "Vəziyyəti nömrənin yerinə başlıqda göstərin")]
		[PropertyOrder(1500)]
		[Description("Пример: (x=1) <-> Включено; (x=2) <-> Отключено")]
		public virtual string StatusView
		{
			get
			{
				return this._StatusView;
			}
			set
			{
				this._StatusView = value;
			}
		}

		[GDisplayName("Контроль значений")]
		public virtual ValueLimitation ValueLimitation
		{
			get
			{
				return this._ValueLimitation;
			}
			set
			{
				this._ValueLimitation = value;
			}
		}

		[GDisplayName("Additional", "Дополнительно", null)]
		[PropertyOrder(5000)]
		[ReferSource(RefersPath = "Refer\\Curves\\")]
		public virtual ReferInfo ReferInfo
		{
			get
			{
				return this._ReferInfo;
			}
			set
			{
				this._ReferInfo = value;
			}
		}

        /// <summary>
        /// The curve has a source-type refer ("тип источника"), which the fast curve editors show
        /// in a column of their own.
        /// </summary>
        [Browsable(false)]
        public bool HasIstRefer => ReferInfo?.GetData("тип источника") != null;

        /// <summary>
        /// Double views of the decimal settings, for consumers that need double values.
        /// </summary>
        [Browsable(false)]
        public double Count_Start { get { return (double)this.CountStart; } }

        [Browsable(false)]
        public double Value_Cost { get { return (double)this.ValueCost; } }

        [Browsable(false)]
        public double Record_Point { get { return (double)this.RecordPoint; } }

        [Browsable(false)]
        public string Consts { get { return this.Constants.ToStringList(); } }

        /// <summary>
        /// Joins the additional expressions one per line, each followed by a newline, so a
        /// non-empty result ends with "\n".
        /// </summary>
        [Browsable(false)]
        public string Formula_Vs
        {
            get
            {
                string text = "";
                if (this.AdditionalExpressions != null)
                {
                    for (int i = 0; i < this.AdditionalExpressions.Length; i++)
                    {
                        string str = this.AdditionalExpressions[i];
                        text = text + str + "\n";
                    }
                }
                return text;
            }
        }

        /// <summary>
        /// Lists each refer entry as "Name:Data" on its own line; assignments are ignored.
        /// </summary>
        [Browsable(false)]
        public string Refers {
            get
            {
                var sb = new StringBuilder();
                foreach (var item in ReferInfo.Data)
                {
                    sb.AppendLine($"{item.Name}:{item.Data}");
                }
                return sb.ToString();
            }
            set
            {
            }
        }

        /// <summary>
        /// Extends the base writer with the unit and with extra fields for color, scale start,
        /// scale cost, width, track and RepFactor.
        /// </summary>
        [DebuggerNonUserCode]
		public override GDTWriter GetGdtWriter(string fileName)
		{
			GDTWriter gdtwriter = base.GetGdtWriter(fileName);
			gdtwriter.Params.Measure = this.Unit;
			Color lineColor = this.LineColor;
			// Packs the color with red in the low byte, then green, then blue: pure red (255,0,0)
			// gives 255, and pure blue (0,0,255) gives 16711680.
			int colorRgb = lineColor.R + (lineColor.G << 8) + (lineColor.B << 16);
			gdtwriter.Addit.Add("3156", colorRgb.ToString());
			gdtwriter.Addit.Add("C_START", this.CountStart.ToString("0.#"));
			gdtwriter.Addit.Add("C_COST", this.ValueCost.ToString("0.#"));
			gdtwriter.Addit.Add("C_CETIN", "3");
			gdtwriter.Addit.Add("WIDTH", "0,6");
			gdtwriter.Addit.Add("ROAD", this.Road.ToString());
			gdtwriter.Addit.Add("BOI", this.RepFactor.ToString());
			return gdtwriter;
		}

		[DebuggerNonUserCode]
		public override bool CanConvertFromString()
		{
			return true;
		}

		/// <summary>
		/// The curve's string form is its expression alone, so the round trip through
		/// ConvertFromString keeps only the formula.
		/// </summary>
		[DebuggerNonUserCode]
		public override string ConvertToString()
		{
			return this.Expression;
		}

		[DebuggerNonUserCode]
		public override void ConvertFromString(string str)
		{
			this.Expression = str;
		}

		/// <summary>
		/// Computes the value printed at ruler tick labelNum from CountStart and ValueCost.
		/// </summary>
		[DebuggerNonUserCode]
		public override string GetRulerLabelText(int labelNum, int labelCount)
		{
			string result = "";
			double labelValue;
			// On a logarithmic scale every pair of ticks is one decade and only even ticks are
			// labeled. With CountStart 0 and ValueCost 1, labels 0, 2 and 4 read 1, 10 and 100,
			// and odd labels are empty.
			if (this.CurveScale == ScaleType.Logarithmic)
			{
				labelValue = (double)(this.CountStart + labelNum / 2 * this.ValueCost);
				labelValue = Math.Pow(10.0, labelValue);
				if (labelNum % 2 != 0)
				{
					return "";
				}
			}
			else
			{
				// Linear example: CountStart 0 and ValueCost 25 give 75 at tick 3.
				labelValue = (double)(this.CountStart + labelNum * this.ValueCost);
			}
			labelValue = Math.Round(labelValue, 2);
			result = labelValue.ToString();
			// Long texts switch to short exponential form: 1234567 becomes "1.2E+006".
			if (result.Length > 6)
			{
				result = labelValue.ToString("0.#E+000");
			}
			return result;
		}

		/// <summary>
		/// Matches val against StatusView entries written as "condition &lt;-&gt; name" and
		/// separated by ';', returning the first matching name or "".
		/// </summary>
		[DebuggerNonUserCode]
		public string GetStatusText(double val)
		{
			string[] array = this.StatusView.Split(new char[]
			{
				';'
			});
			for (int i = 0; i < array.Length; i++)
			{
				string statusItem = array[i];
				string[] parts = statusItem.Split(new string[]
				{
					"<->"
				}, StringSplitOptions.RemoveEmptyEntries);
				// Items without exactly two non-empty sides of "<->" are skipped.
				if (parts.Length == 2)
				{
					string condition = parts[0].Trim(new char[]
					{
						' ',
						'\r',
						'\n'
					}).ToLower();
					string statusName = parts[1].Trim(new char[]
					{
						' ',
						'\r',
						'\n'
					});
					Dictionary<string, double> dictionary = new Dictionary<string, double>();
					dictionary.Add("x", val);
					double conditionResult = 0.0;
					try
					{
						// A condition containing '?' acts as a catch-all: it matches any non-NaN
						// value. For NaN it returns "" at once, so later items are never tried.
						if (condition.Contains('?'))
						{
							if (!double.IsNaN(val))
							{
								return statusName;
							}
							return "";
						}
						// An entry matches only when the parser returns exactly 1.0. For "(x=1)
						// <-> On; (x=2) <-> Off" and val 2, the first condition gives 0, the
						// second gives 1, and the result is "Off".
						conditionResult = this.StatusParser.Parse(condition, dictionary);
					}
					catch (Exception ex)
					{
						// A parse failure is recorded on the curve and counted as no match,
						// because conditionResult is still 0.
						this.AddError("StatusViewParser Error: " + ex.Message);
					}
					if (conditionResult == 1.0)
					{
						return statusName;
					}
				}
			}
			return "";
		}


		public override bool NeddHDCToDraw
		{
			[DebuggerNonUserCode]
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Builds a multi-line, localized summary covering the formulas, smoothing, constants,
		/// calibration, save channel, record point and track.
		/// </summary>
		[DebuggerNonUserCode]
		public override string GetDescription()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(StringExtentions.Loc("Expression", "Формула: ", "Düstur: ") + this.Expression);

			if (this.AdditionalExpressions.Length != 0)
			{
				stringBuilder.AppendLine(StringExtentions.Loc("Variables", "Вспомогательные формулы:", "Köməkçi düsturlar:"));
				for (int i = 0; i < this.AdditionalExpressions.Length; i++)
				{
					string value = this.AdditionalExpressions[i];
					stringBuilder.AppendLine(value);
				}
			}
			if (this.SmoothingPointsCount > 1)
			{
				string value = StringExtentions.Loc("ChangesByAveraging", "Изменяется усреднением по ", "Orta ilə dəyişir:");
				int smoothingPoints = this.SmoothingPointsCount;
				stringBuilder.AppendLine(value + smoothingPoints.ToString() + StringExtentions.Loc("DotOfRecording", " точкам записи.", null));
			}
			// The calibration header appears if either constants or an enabled calibration exists.
			// Its source falls back to a fixed label when ConstantSourse is empty.
			bool hasConstants = this.Constants != null && this.Constants.Collection.Count > 0;
			bool hasCalibration = this.Calibration != null && this.Calibration.Enabled;
			if (hasConstants || hasCalibration)
			{
				stringBuilder.Append(StringExtentions.Loc("CalibrationTable", "Калибровочная таблица: ", "Kalibrləmə cədvəli:"));
				string tableSource = "Константа";
				if (this.ConstantSourse != null && this.ConstantSourse.Length > 0)
				{
					tableSource = this.ConstantSourse;
				}
				stringBuilder.AppendLine(tableSource);
			}
			if (hasConstants)
			{
				stringBuilder.AppendLine(StringExtentions.Loc("Constants", "Константы:", "Sabitlər:"));
				foreach (Constant c in this.Constants.Collection)
				{
					stringBuilder.AppendLine(c.Expression);
				}
			}
			if (hasCalibration)
			{
				string calibrationDate = this.Calibration.Date.ToShortDateString() + "," + this.Calibration.Date.ToShortTimeString();
				string pointsCount = StringExtentions.Loc("PointsCount", "Точек: ", "Nöqtələr: ") + this.Calibration.CalibrationInfo.Length.ToString();
				stringBuilder.AppendLine(StringExtentions.Loc("CalibrationDate", "Дата калибровки: ", null) + calibrationDate + ", " + pointsCount);
				// The counter is tested after each line is appended, so at most 22 points are
				// listed. Once the 22nd is written, "..." follows, even if no points remain.
				int maxShown = 20;
				int shown = 0;
				ClbEntry[] calibrationInfo = this.Calibration.CalibrationInfo;
				for (int j = 0; j < calibrationInfo.Length; j++)
				{
					ClbEntry clbEntry = calibrationInfo[j];
					stringBuilder.AppendLine(clbEntry.SourseValue.ToString("0.#") + " <-> " + clbEntry.PhisValue.ToString("0.#"));
					if (shown++ > maxShown)
					{
						stringBuilder.AppendLine("...");
						break;
					}
				}
			}
			if (this.SaveChanel.Length > 0)
			{
				stringBuilder.AppendLine(StringExtentions.Loc("SaveChanel", "Канал для сохранения: ", "Kanal saxla: ") + this.SaveChanel);
			}
			stringBuilder.AppendLine(StringExtentions.Loc("RecordPoint", "Точка записи: ", "Qeyd nöqtəsi: ") + this.RecordPoint.ToString("0.##") + " м");
			stringBuilder.AppendLine(StringExtentions.Loc("Road", "Дорожка: ", "Yol: ") + this.Road.ToString());
            return stringBuilder.ToString();
		}

		/// <summary>
		/// A compact plain-text dump of name, record point, expression, additional expressions and
		/// constants.
		/// </summary>
		[DebuggerNonUserCode]
		public string ToText()
		{
			string text = string.Format("Name: {0}\nRecordPoint: {1}\nExpression: {2}\n", this.Name, this.RecordPoint, this.Expression);
			if (this.AdditionalExpressions.Length != 0)
			{
				// Aggregate without a seed throws on an empty sequence; the Length and Count
				// checks guard against that, and items are joined with ';'.
				text = text + "AdditionalExpressions: " + this.AdditionalExpressions.Aggregate((total, next) => total + ";" + next) + "\n";
			}
			if (this.Constants.Collection.Count > 0)
			{
				text = text + "Constants: " + this.Constants.Collection.Select(c => c.Name + "=" + c.Value.ToString()).Aggregate((total, next) => total + ";" + next) + "\n";
			}
			return text;
		}
	}
}

/*
 * Holds the settings for building a report from a template: a template name plus string fields
 * that describe one recorded interval. Each field is a plain read/write property tagged with a
 * display name, a category and usually an order number, for a component-model consumer such as a
 * property grid; the class-level TypeConverter points it at PropertySorter. No property checks or
 * converts its value, so every setter stores what it is given, null included. The constructor
 * fills in defaults, most of them from StringTable by numeric key. ToString returns the template
 * name, so anything that shows these objects as text shows the template.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brideno.Registration.KIP
{
	/// <summary>
	/// The PropertyOrder numbers on the properties run 10, 20, 25, 30 and then on by tens to 160,
	/// so a new property can take an unused number between two existing ones.
	/// </summary>
	[TypeConverter(typeof(PropertySorter))]
	public class ReportParam : GlobalizedObject
	{
		/// <summary>
		/// Backing field for TemplateName, which ToString also returns; the constructor sets its
		/// default from StringTable.
		/// </summary>
		private string templateName;

		private string regDate;

		/// <summary>
		/// The only non-string field; the constructor gives it 19, and its setter accepts any int,
		/// zero and negatives included.
		/// </summary>
		private int intervalInfoStrNum;

		private string intervalCounter;

		private string diapStart;

		private string diapEnd;

		private string direction;

		private string step;

		private string startDate;

		private string startTime;

		private string endTime;

		private string speed;

		private string deviceName;

		private string deviceNumber;

		private string description;

		private string depthDiapason;

		private string deviceNameAndNumber;

		private string clbDate;

		/// <summary>
		/// The FileSearсh attribute carries Path "Report", Ext ".xls" and ShowExt false; this class
		/// only declares those values and never reads them.
		/// </summary>
		[GDisplayName("Шаблон")]
		[PropertyOrder(10)]
		[Category("Общие")]
		[FileSearсh(Path = "Report", ShowExt = false, Ext = ".xls")]
		public string TemplateName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return templateName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				templateName = value;
			}
		}

		/// <summary>
		/// RegDate is the only property with no PropertyOrder attribute, and it shares the "Общие"
		/// category with TemplateName; it starts as an empty string rather than a StringTable text.
		/// </summary>
		[GDisplayName("Дата регистрации")]
		[Category("Общие")]
		public string RegDate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return regDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				regDate = value;
			}
		}

		/// <summary>
		/// Its display name marks it as the number of the first row of the interval; being an int,
		/// it is the one property not held as text.
		/// </summary>
		[GDisplayName("Номер первой строки интервала")]
		[PropertyOrder(20)]
		[Category("Интервал")]
		public int IntervalInfoStrNum
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return intervalInfoStrNum;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				intervalInfoStrNum = value;
			}
		}

		/// <summary>
		/// Although labelled as a file number, the value is kept as a string, so no numeric check
		/// happens here.
		/// </summary>
		[GDisplayName("Номер файла")]
		[PropertyOrder(25)]
		[Category("Интервал")]
		public string IntervalCounter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return intervalCounter;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				intervalCounter = value;
			}
		}

		[PropertyOrder(30)]
		[Category("Интервал")]
		[GDisplayName("Начало диапазона")]
		public string DiapStart
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return diapStart;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				diapStart = value;
			}
		}

		[PropertyOrder(40)]
		[GDisplayName("Конец диапазона")]
		[Category("Интервал")]
		public string DiapEnd
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return diapEnd;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				diapEnd = value;
			}
		}

		[PropertyOrder(50)]
		[GDisplayName("Направление")]
		[Category("Интервал")]
		public string Direction
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return direction;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				direction = value;
			}
		}

		[GDisplayName("Шаг квантования")]
		[PropertyOrder(60)]
		[Category("Интервал")]
		public string Step
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return step;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				step = value;
			}
		}

		[Category("Интервал")]
		[PropertyOrder(70)]
		[GDisplayName("Дата начала")]
		public string StartDate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return startDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				startDate = value;
			}
		}

		[Category("Интервал")]
		[PropertyOrder(80)]
		[GDisplayName("Время начала")]
		public string StartTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return startTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				startTime = value;
			}
		}

		[Category("Интервал")]
		[PropertyOrder(90)]
		[GDisplayName("Время окончания")]
		public string EndTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return endTime;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				endTime = value;
			}
		}

		[Category("Интервал")]
		[GDisplayName("Скорость")]
		[PropertyOrder(100)]
		public string Speed
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return speed;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				speed = value;
			}
		}

		[GDisplayName("Название прибора")]
		[Category("Интервал")]
		[PropertyOrder(110)]
		public string DeviceName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return deviceName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				deviceName = value;
			}
		}

		[PropertyOrder(120)]
		[GDisplayName("Номер прибора")]
		[Category("Интервал")]
		public string DeviceNumber
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return deviceNumber;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				deviceNumber = value;
			}
		}

		[GDisplayName("Примечание")]
		[PropertyOrder(130)]
		[Category("Интервал")]
		public string Description
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return description;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				description = value;
			}
		}

		/// <summary>
		/// DepthDiapason, DeviceNameAndNumber and ClbDate start as empty strings instead of
		/// StringTable texts, unlike the interval fields before them.
		/// </summary>
		[Category("Интервал")]
		[GDisplayName("Диапазон глубин")]
		[PropertyOrder(140)]
		public string DepthDiapason
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return depthDiapason;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				depthDiapason = value;
			}
		}

		[PropertyOrder(150)]
		[GDisplayName("Имя прибора и номер")]
		[Category("Интервал")]
		public string DeviceNameAndNumber
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return deviceNameAndNumber;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				deviceNameAndNumber = value;
			}
		}

		[PropertyOrder(160)]
		[Category("Интервал")]
		[GDisplayName("Дата калибровки")]
		public string ClbDate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return clbDate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				clbDate = value;
			}
		}

		/// <summary>
		/// If TemplateName has been set to null, ToString returns null too.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
		{
			return TemplateName;
		}

		/// <summary>
		/// Every field gets a value here, so a new instance never holds a null string until a
		/// setter stores one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ReportParam()
		{
			// The keys passed to StringTable.Get choose the default texts; the text each key
			// yields is decided by StringTable, not by this class.
			templateName = StringTable.Get(6344);
			// Four fields start as empty strings rather than StringTable texts: regDate here, then
			// depthDiapason, deviceNameAndNumber and clbDate at the end.
			regDate = "";
			// The default first row is 19; TemplateName and the other settings do not adjust it.
			intervalInfoStrNum = 19;
			intervalCounter = StringTable.Get(19342);
			diapStart = StringTable.Get(19348);
			diapEnd = StringTable.Get(19478);
			direction = StringTable.Get(19366);
			step = StringTable.Get(19372);
			startDate = StringTable.Get(19466);
			startTime = StringTable.Get(19360);
			endTime = StringTable.Get(19472);
			speed = StringTable.Get(19400);
			deviceName = StringTable.Get(32256);
			deviceNumber = StringTable.Get(19412);
			description = StringTable.Get(19418);
			depthDiapason = "";
			deviceNameAndNumber = "";
			clbDate = "";
		}
	}
}
